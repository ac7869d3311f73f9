/*
 * Checks the views that show a stored entry: the entry screen opened by tapping a search result,
 * the smaller screen chosen on a smartphone platform, the eye toggle that reveals a hidden
 * password, and the popup that copies fields and clears the clipboard. Tests put a store into the
 * static Program.ActiveStore and change Program.Settings, and the entry is reached through the
 * search screen's list rather than passed in.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

namespace AlneNex.SlimPasswords.Tests
{
  public class ViewTests
  {
    /// <summary>
    /// The extra fields are set after NewStore has saved, so they exist only on this in-memory
    /// instance, and the tests use it directly instead of reloading the file.
    /// </summary>
    private static PasswordStore FullStore()
    {
      PasswordStore store = Ui.NewStore("pw", "Shop");
      PasswordItem item = store.Passwords.Single();
      item.UserName = "joe";
      item.UrlAddress = "shop.example.org";
      item.Notes = "notes";
      return store;
    }

    private static IScreen TapFirstEntry(ApplicationForm form, string platform)
    {
      // The platform variable decides which entry screen opens, as the smartphone test shows;
      // finally clears it so later tests run with no platform set.
      Environment.SetEnvironmentVariable("PLATFORM_TYPE", platform);
      try
      {
        SearchPasswordScreen search = new SearchPasswordScreen();
        form.ShowScreen(search);
        TemplatedList list = Ui.Find<TemplatedList>(search, "foundList");
        Ui.Tap(list, list.Items[0]);
        // The entry screen must already be on the form when the tap returns; Single throws unless
        // exactly one screen besides the search screen is there.
        return form.Controls.OfType<IScreen>().Single(s => s != search);
      }
      finally
      {
        Environment.SetEnvironmentVariable("PLATFORM_TYPE", null);
      }
    }

    [Fact]
    public void TappingAnEntryOpensItsScreenWithARowPerFieldAndCopiesValues()
    {
      Program.ActiveStore = FullStore();
      // Passwords are hidden here, yet tapping the password row below must still copy the real
      // value.
      Program.Settings.ShowPasswordByDefault = false;
      using (ApplicationForm form = new ApplicationForm())
      {
        IScreen screen = TapFirstEntry(form, null);
        Assert.IsType<PasswordItemScreen>(screen);
        TemplatedList list = Ui.Find<TemplatedList>(screen.Control, "itemList");
        Assert.Equal(new[] { "Title", "User name", "Password", "Web address", "Notes" },
          list.Items.Cast<BaseVerticalValueView>().Select(v => v.Label).ToArray());

        // Index 1 is the user name row and index 2 the password row, following the label order
        // checked above.
        Ui.Tap(list, list.Items[1]);
        Assert.Equal("joe", Clipboard.GetText());
        Ui.Tap(list, list.Items[2]);
        Assert.Equal("pw-Shop", Clipboard.GetText());
      }
    }

    [Fact]
    public void SmartphoneGetsTheSmallScreen()
    {
      Program.ActiveStore = FullStore();
      using (ApplicationForm form = new ApplicationForm())
      {
        IScreen screen = TapFirstEntry(form, "SmartPhone");
        Assert.IsType<PasswordItemScreenSmall>(screen);
        TemplatedList list = Ui.Find<TemplatedList>(screen.Control, "itemList");
        Assert.Equal(new[] { "VerticalValueView", "VerticalPasswordView", "MoreInfoView" },
          list.Items.Select(v => v.GetType().Name).ToArray());
      }
    }

    [Fact]
    public void TappingTheEyeTogglesThePasswordWithoutAClick()
    {
      // Sized so that the view's fields have bounds to aim taps at.
      TemplatedList list = new TemplatedList { Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, 200) };
      int clicks = 0;
      list.ItemClick += (sender, args) => clicks++;
      // With false the password starts hidden and shows as eight asterisks.
      VerticalPasswordView view = new VerticalPasswordView("secret", false);
      list.Items.Add(view);
      // The password text is the view's last text field, and the eye is its only toggle.
      TextField password = view.Fields.OfType<TextField>().Last();
      ToggleField eye = view.Fields.OfType<ToggleField>().Single();
      Assert.Equal("********", password.Text);

      // Tapping two pixels inside the eye's left edge, halfway down, must reveal the text and set
      // the toggle without raising ItemClick.
      Ui.Tap(list, new System.Drawing.Point(eye.Bounds.X + 2, eye.Bounds.Y + eye.Bounds.Height / 2));
      Assert.Equal("secret", password.Text);
      Assert.True(eye.Value);
      Assert.Equal(0, clicks);

      // A tap on the text itself raises ItemClick once and leaves the password shown.
      Ui.Tap(list, new System.Drawing.Point(password.Bounds.X + 2, password.Bounds.Y + 2));
      Assert.Equal(1, clicks);
      Assert.Equal("secret", password.Text);
    }

    [Fact]
    public void PopupCopiesTheTappedFieldAndClearsTheClipboardOnClose()
    {
      PasswordItem item = FullStore().Passwords.Single();
      // Settings are shared between tests, so the flag is set back to false at the end.
      Program.Settings.ClearClipboardOnClosePopup = true;
      using (ApplicationForm form = new ApplicationForm())
      {
        PasswordInfoForm popup = new PasswordInfoForm(item, form);
        popup.Show();
        TemplatedList list = Ui.Find<TemplatedList>(popup, "passwordInfoList");
        Assert.Equal(new[] { "Username", "Password", "Web address" },
          list.Items.Cast<HorizontalPasswordFieldView>().Select(v => v.Label).ToArray());

        Ui.Tap(list, list.Items[1]);
        Assert.Equal("pw-Shop", Clipboard.GetText());
        Assert.Equal("Password copied to clipboard", Ui.Find<Label>(popup, "infoLabel").Text);

        popup.Close();
        // Closing the popup with the flag set empties the clipboard.
        Assert.Equal("", Clipboard.GetText());
      }
      Program.Settings.ClearClipboardOnClosePopup = false;
    }
  }
}
