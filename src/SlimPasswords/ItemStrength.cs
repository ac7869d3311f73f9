/*
 * Ranks a launchable item against a typed command by combining the best fuzzy match of the command
 * within the item's name with a bonus for repeating the item's last command. UpdateStrength must
 * run for each new command before Strength, BestMatch or sorting are read, because CompareTo only
 * compares the stored scores.
 */
using System;
using System.Collections.Generic;

namespace AlneNex.SlimPasswords
{
    internal class ItemStrength : IComparable<ItemStrength>
    {
        LaunchableItem m_item;
        Match m_bestMatch;
        int m_strength;

        public ItemStrength(LaunchableItem item)
        {
            m_item = item;
        }

        public LaunchableItem Item => m_item;

        public Match BestMatch => m_bestMatch;

        public int Strength => m_strength;

        /// <summary>
        /// Resets the score first, so an inactive item or a name with no match scores 0 and has no
        /// BestMatch.
        /// </summary>
        public int UpdateStrength(string command)
        {
            m_strength = 0;
            m_bestMatch = null;

            if (!m_item.Active)
                return 0;

            IList<Match> results = Match.FindMatches(m_item.Name, command);
            if (results != null)
            {
                int strength;
                foreach (Match m in results)
                {
                    strength = m.CalculateStrength(m_item.Name);
                    if (strength > m_strength)
                    {
                        m_strength = strength;
                        m_bestMatch = m;
                    }
                }
            }

            // The repeat bonus is the square of the command length, and it is doubled on an exact
            // repeat; with command "ms" and LastCommand "ms", it adds 4 + 4 = 8.
            if (m_item.LastCommand.StartsWith(command, StringComparison.CurrentCultureIgnoreCase))
            {
                m_strength += command.Length * command.Length;
                if (command.Length == m_item.LastCommand.Length)
                    m_strength += (command.Length * command.Length);
            }

            return m_strength;
        }

        /// <summary>
        /// Returns the reverse of the natural order, so sorting a list puts the strongest items
        /// first.
        /// </summary>
        public int CompareTo(ItemStrength other)
        {
            if (m_strength < other.m_strength)
                return 1;
            if (m_strength > other.m_strength)
                return -1;
            return 0;
        }
    }
}
