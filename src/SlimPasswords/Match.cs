/*
 * Finds every way to spell a command as an in-order, case-insensitive subsequence of a name and
 * scores the best one. FindMatches starts a tree at each position of the first command character,
 * and FindSubMatches recursively links later positions for each following character.
 * CalculateStrength then walks the tree and adds per-character bonuses along the best path.
 */
using System;
using System.Collections.Generic;

namespace AlneNex.SlimPasswords
{
    internal class Match
    {
        int m_index;
        List<Match> m_nextMatches = new List<Match>();

        public Match(int index)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", "The index cannot be less than zero.");

            m_index = index;
        }

        public int Index => m_index;

        public IList<Match> NextMatches => m_nextMatches;

        /// <summary>
        /// Expects a non-empty command. A start position is kept only if the rest of the command
        /// can be completed after it, so the returned list can be empty but is never null.
        /// </summary>
        public static IList<Match> FindMatches(string name, string command)
        {
            List<Match> results = new List<Match>();

            int i = -1;
            string newCommand = command.Substring(1);
            Match newMatch;
            while ((i = name.IndexOf(command[0].ToString(), i + 1, StringComparison.CurrentCultureIgnoreCase)) != -1)
            {
                newMatch = new Match(i);
                if (FindSubMatches(newMatch, name, newCommand))
                    results.Add(newMatch);
            }

            return results;
        }

        /// <summary>
        /// A branch is attached only when it reaches the end of the command, so every leaf of the
        /// tree completes the whole command.
        /// </summary>
        private static bool FindSubMatches(Match previousMatch, string name, string command)
        {
            if (command.Length == 0)
                return true;

            bool found = false;

            int i = previousMatch.Index;
            string newCommand = command.Substring(1);
            Match newMatch;
            while ((i = name.IndexOf(command[0].ToString(), i + 1, StringComparison.CurrentCultureIgnoreCase)) != -1)
            {
                newMatch = new Match(i);
                if (FindSubMatches(newMatch, name, newCommand))
                {
                    previousMatch.NextMatches.Add(newMatch);
                    found = true;
                }
            }

            return found;
        }

        public int CalculateStrength(string name)
        {
            if (name.Length <= m_index)
                throw new ArgumentException("The name is smaller than the matching index.", "name");

            // Passes -1 as the previous index so that a first match at index 0 counts as adjacent
            // and gets the +4 bonus.
            return CalculateStrength(name, -1);
        }

        /// <summary>
        /// Scores 1 per character, plus 4 if it directly follows the previous match, or else 3 if
        /// it comes after a non-letter, non-digit character, plus 1 if it is uppercase, then adds
        /// the best child path; for "My Site" with "ms", M scores 1+4+1=6 and S scores 1+3+1=5, for
        /// a total of 11.
        /// </summary>
        int CalculateStrength(string name, int previousIndex)
        {
            int strength = 1;
            if (m_index == (previousIndex + 1))
            {
                strength += 4;
            }
            else if (m_index > 0)
            {
                if (!char.IsLetterOrDigit(name[m_index - 1]))
                    strength += 3;
            }

            if (char.IsUpper(name[m_index]))
                ++strength;

            int maxNextStrength = 0;
            int nextStrength;
            foreach (Match m in m_nextMatches)
            {
                nextStrength = m.CalculateStrength(name, m_index);
                if (nextStrength > maxNextStrength)
                    maxNextStrength = nextStrength;
            }

            return strength + maxNextStrength;
        }
    }
}
