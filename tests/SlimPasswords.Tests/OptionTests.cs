/*
 * Checks the options screens through their lists and the PasswordScheme that generates passwords.
 * Tests change the shared Program.Settings and set them back at the end, which relies on tests not
 * running in parallel.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

namespace AlneNex.SlimPasswords.Tests
{
  public class OptionTests
  {
    /// <summary>
    /// Reads a non-public rectangle of the view by reflection and taps its centre.
    /// </summary>
    private static void TapButton(TemplatedList list, UpDownView view, string button)
    {
      Rectangle r = (Rectangle)typeof(UpDownView).GetProperty(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
      Ui.Tap(list, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
    }

    [Fact]
    public void OptionsApplyOnAcceptOnly()
    {
      Program.Settings.CloseIfLocked = false;
      Program.Settings.AutoUpdateCharCount = 3;
      using (ApplicationForm form = new ApplicationForm())
      {
        // Both rounds make the same changes: the first row's count goes up and the third row's
        // toggle is set. Only the OK round may apply them.
        foreach (DialogResult result in new[] { DialogResult.Cancel, DialogResult.OK })
        {
          OptionsScreen screen = new OptionsScreen();
          form.ShowScreen(screen);
          TemplatedList list = Ui.Find<TemplatedList>(screen, "optionsList");
          TapButton(list, (UpDownView)list.Items[0], "IncrementRectangle");
          Ui.Tap(list, list.Items[2]);
          Assert.True(((ToggleOptionView)list.Items[2]).Value);
          form.HideScreen(result);
        }
      }
      // Values after the OK round: the count went from 3 to 4 and the toggle is on; the cancelled
      // round left nothing behind.
      Assert.True(Program.Settings.CloseIfLocked);
      Assert.Equal(4, Program.Settings.AutoUpdateCharCount);
      // Restores the shared settings for other tests.
      Program.Settings.CloseIfLocked = false;
      Program.Settings.AutoUpdateCharCount = 3;
    }

    [Fact]
    public void PasswordOptionsChangeTheSchemeAndTheGeneratedPasswords()
    {
      PasswordScheme scheme = Program.Settings.PasswordScheme;
      using (ApplicationForm form = new ApplicationForm())
      {
        OptionsScreen options = new OptionsScreen();
        form.ShowScreen(options);
        TemplatedList list = Ui.Find<TemplatedList>(options, "optionsList");
        PasswordSchemeSummaryView summary = (PasswordSchemeSummaryView)list.Items[1];
        // Tapping the summary row opens the password options screen.
        Ui.Tap(list, summary);

        PasswordOptionsScreen screen = form.Controls.OfType<PasswordOptionsScreen>().Single();
        TemplatedList schemeList = Ui.Find<TemplatedList>(screen, "optionsList");
        // Rows 3 and 4 turn digits off and web-safe symbols on, as the assertions below show.
        Ui.Tap(schemeList, schemeList.Items[3]);
        Ui.Tap(schemeList, schemeList.Items[4]);
        form.HideScreen(DialogResult.OK);
        Assert.False(scheme.Digits);
        Assert.True(scheme.WebSafeSymbols);
        // The summary row reflects the accepted scheme.
        Assert.Equal("lowercase, uppercase, web-safe symbols", ((TextField)summary.Fields[1]).Text);
      }

      string password = scheme.Generate();
      Assert.Equal(scheme.Length, password.Length);
      Assert.All(password, c => Assert.Contains(c, PasswordScheme.LowercaseCharacters + PasswordScheme.UppercaseCharacters + PasswordScheme.WebSafeSymbolCharacters));
      // Restores the shared scheme.
      scheme.Digits = true;
      scheme.WebSafeSymbols = false;
    }

    [Fact]
    public void GenerationDrawsOnlyFromTheChosenKinds()
    {
      PasswordScheme scheme = new PasswordScheme(false) { Length = 64, Digits = true, Symbols = true, WebSafeSymbols = true };
      string password = scheme.Generate();
      Assert.Equal(64, password.Length);
      // Only digit and symbol characters are accepted here, though WebSafeSymbols is also set, and
      // at least one digit must appear.
      Assert.All(password, c => Assert.Contains(c, PasswordScheme.DigitCharacters + PasswordScheme.SymbolCharacters));
      Assert.Contains(password, c => char.IsDigit(c));

      // A scheme built with false and no kinds set generates an empty string; one built with true
      // reports Length 4 after being set to 1.
      Assert.Equal("", new PasswordScheme(false).Generate());
      Assert.Equal(4, new PasswordScheme(true) { Length = 1 }.Length);
    }

    [Fact]
    public void SymbolsRowCyclesNoneWebSafeAll()
    {
      Program.Settings.PasswordScheme.Symbols = false;
      Program.Settings.PasswordScheme.WebSafeSymbols = false;
      TemplatedList list = new TemplatedList { Size = new Size(240, 100) };
      PasswordSymbolsOptionView view = new PasswordSymbolsOptionView();
      list.Items.Add(view);
      TextField text = (TextField)view.Fields[0];
      string[] seen = new string[4];
      // The text is read before each tap, so four reads show the start and three taps cycling back
      // to it.
      for (int i = 0; i < 4; i++)
      {
        seen[i] = text.Text;
        Ui.Tap(list, view);
      }
      Assert.Equal(new[] { "Do not include special symbols", "Include web-safe special symbols", "Include special symbols", "Do not include special symbols" }, seen);
    }

    [Fact]
    public void UpDownStopsAtItsBounds()
    {
      TemplatedList list = new TemplatedList { Size = new Size(240, 100) };
      Program.Settings.PasswordScheme.Length = 64;
      PasswordLengthOptionView view = new PasswordLengthOptionView();
      list.Items.Add(view);
      // At 64 an increment leaves the value unchanged; the decrement then gives 63 and updates the
      // text.
      TapButton(list, view, "IncrementRectangle");
      Assert.Equal(64, view.Value);
      TapButton(list, view, "DecrementRectangle");
      Assert.Equal(63, view.Value);
      Assert.Equal("Password length: 63", view.Text);

      TimeOutOptionView timeout = new TimeOutOptionView();
      list.Items.Add(timeout);
      Assert.Equal("Do not close if minimized", timeout.Text);
      // The timeout starts at 0, which means never closing; a decrement stays at 0 and an
      // increment gives one minute.
      TapButton(list, timeout, "DecrementRectangle");
      Assert.Equal(0, timeout.Value);
      TapButton(list, timeout, "IncrementRectangle");
      Assert.Equal("Close if minimized for 1 minute", timeout.Text);
      // Restores the shared length.
      Program.Settings.PasswordScheme.Length = 12;
    }

    [Fact]
    public void AboutShowsTheVersion()
    {
      AboutScreen screen = new AboutScreen();
      TemplatedList list = Ui.Find<TemplatedList>(screen, "aboutList");
      Assert.Contains(list.Items.Cast<MessageView>(), v => ((TextField)v.Fields[0]).Text.Contains(VersionInfo.DynamicVersion));
    }
  }
}
