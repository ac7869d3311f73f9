/*
 * Checks the search screen's filtering, the limits on how many results it lists, and the Match and
 * ItemStrength scoring behind the ordering. Stores come from Ui.NewStore, and the screens run
 * inside an ApplicationForm.
 */
using System.Linq;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

namespace AlneNex.SlimPasswords.Tests
{
  public class SearchTests
  {
    /// <summary>
    /// Rows that are not PasswordView are shown by type name so placeholder rows can be asserted.
    /// </summary>
    private static string[] Titles(TemplatedList list)
    {
      return list.Items.Select(v => v is PasswordView ? ((PasswordView)v).Item.Title : v.GetType().Name).ToArray();
    }

    [Fact]
    public void TypingSearchesOnceTheLetterCountIsReached()
    {
      Program.ActiveStore = Ui.NewStore("pw", "Bank", "Zebra", "Mail", "Zoo");
      Program.Settings.AutoUpdateCharCount = 3;
      using (ApplicationForm form = new ApplicationForm())
      {
        SearchPasswordScreen screen = new SearchPasswordScreen();
        form.ShowScreen(screen);
        TextBox search = Ui.Find<TextBox>(screen, "searchTextBox");
        TemplatedList list = Ui.Find<TemplatedList>(screen, "foundList");
        Assert.Equal(new[] { "Bank", "Mail", "Zebra", "Zoo" }, Titles(list));

        // Two letters are below the count of 3, so the list is not filtered yet; the third letter
        // filters it.
        search.Text = "ze";
        Assert.Equal(4, list.Items.Count);
        search.Text = "zeb";
        Assert.Equal(new[] { "Zebra" }, Titles(list));

        // No match leaves a single FieldItemView row.
        search.Text = "qqq";
        Assert.Equal(new[] { "FieldItemView" }, Titles(list));

        // With no store, an options round trip refreshes the list to a single placeholder row, and
        // tapping it changes the form's title.
        Program.ActiveStore = null;
        Ui.ClickMenu(screen, "More...", "Options");
        form.HideScreen(DialogResult.OK);
        Assert.IsType<NoPasswordStoreView>(list.Items.Single());
        Ui.Tap(list, list.Items[0]);
        Assert.Equal("slimPASSWORDS", form.Text);
      }
    }

    [Fact]
    public void ListShowsTwentyThenHoldsBackAfterADropAndAlwaysAfterForty()
    {
      // The first 24 spell "strong" with adjacent letters, the other 21 with letters apart, which
      // scores lower.
      string[] titles = Enumerable.Range(0, 45).Select(i => (i < 24 ? "strong " : "s-t-r-o-n-g ") + i.ToString("00")).ToArray();
      Program.ActiveStore = Ui.NewStore("pw", titles);
      using (ApplicationForm form = new ApplicationForm())
      {
        SearchPasswordScreen screen = new SearchPasswordScreen();
        form.ShowScreen(screen);
        TemplatedList list = Ui.Find<TemplatedList>(screen, "foundList");
        // With no search text, 40 rows are listed and a ShowMoreView holds the other 5.
        Assert.Equal(41, list.Items.Count);
        Assert.Equal(5, ((ShowMoreView)list.Items[40]).RemainingItems.Count());

        Ui.Find<TextBox>(screen, "searchTextBox").Text = "strong";
        Ui.Click(Ui.Find<TemplatedButton>(screen, "searchButton"));
        // The 24 adjacent-letter matches are listed and the 21 lower scores are held back behind
        // ShowMoreView.
        Assert.Equal(25, list.Items.Count);
        ShowMoreView more = (ShowMoreView)list.Items[24];
        Assert.Equal(21, more.RemainingItems.Count());

        // Tapping ShowMoreView replaces it with every held-back entry.
        Ui.Tap(list, more);
        Assert.Equal(45, list.Items.Count);
        Assert.All(list.Items, v => Assert.IsType<PasswordView>(v));
      }
    }

    [Fact]
    public void MatchesScoreAdjacentLettersWordStartsAndCapitals()
    {
      // Both letters are adjacent as in the next case, giving 10, and the capital A accounts for
      // the last point.
      Assert.Equal(11, Match.FindMatches("Ab", "ab").Single().CalculateStrength("Ab"));
      // "x y": the x starts the name, which counts as adjacent (1 + 4); the y follows a space (1 + 3).
      Assert.Equal(9, Match.FindMatches("x y", "xy").Single().CalculateStrength("x y"));
      // "xaxb": neither the a nor the b is adjacent or at a word start.
      Assert.Equal(2, Match.FindMatches("xaxb", "ab").Single().CalculateStrength("xaxb"));
      // Query letters found only in the wrong order give no match.
      Assert.Empty(Match.FindMatches("abc", "ca"));
    }

    [Fact]
    public void StrengthAddsTheLastCommandBonusAndSkipsInactiveItems()
    {
      PasswordStore store = new PasswordStore();
      PasswordItem item = new PasswordItem(store) { Title = "mail" };
      ItemStrength strength = new ItemStrength(item);
      int plain = strength.UpdateStrength("ma");

      // A last command that the query starts adds 4, an equal one adds 8.
      item.LastCommand = "mai";
      Assert.Equal(plain + 4, strength.UpdateStrength("ma"));
      item.LastCommand = "ma";
      Assert.Equal(plain + 8, strength.UpdateStrength("ma"));

      // An inactive item scores 0 and has no best match.
      item.Active = false;
      Assert.Equal(0, strength.UpdateStrength("ma"));
      Assert.Null(strength.BestMatch);
    }
  }
}
