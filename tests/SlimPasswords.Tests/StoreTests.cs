/*
 * Exercises the password store through the real screens and classes. It covers creating and
 * reopening a store file from the store screen, changing the main password, and refusing a wrong
 * password, altered files and an empty password. It also covers the encryption and authentication
 * streams, saving and loading settings with value limits, and the file browser. Tests read and
 * replace the static Program.ActiveStore and Program.Settings, so values they set stay in place
 * for later tests. Files are written under new temporary folders from Ui.TempFolder, so no two
 * tests share a file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlneNex.Utils;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

namespace AlneNex.SlimPasswords.Tests
{
  public class StoreTests
  {
    /// <summary>
    /// The file name is set before the screen is shown, and the first test checks the menu text
    /// ("Create" or "Load") right after showing it. The password is only typed, not confirmed; the
    /// caller confirms with HideScreen.
    /// </summary>
    private static SelectStoreScreen ShowStoreScreen(ApplicationForm form, string file, string password)
    {
      SelectStoreScreen screen = new SelectStoreScreen { StoreFilename = file };
      form.ShowScreen(screen);
      Ui.Find<TextBox>(screen, "passwordTextBox").Text = password;
      return screen;
    }

    [Fact]
    public void CreateThenLoadThroughTheStoreScreen()
    {
      string file = Path.Combine(Ui.TempFolder(), "new.skps");
      using (ApplicationForm form = new ApplicationForm())
      {
        form.ShowScreen(new SearchPasswordScreen());
        SelectStoreScreen screen = ShowStoreScreen(form, file, "main");
        // The file does not exist yet, so the first menu item offers to create it; once the file
        // exists the same screen offers "Load" instead.
        Assert.Equal("Create", screen.Menu.MenuItems[0].Text);

        // Confirming creation brings up a question box; answering Yes lets creation go ahead, and
        // exactly one message is expected.
        var messages = Ui.Answering("Yes", () => form.HideScreen(DialogResult.OK));
        Assert.Contains("create a new password store", messages.Single());
        Assert.True(File.Exists(file));
        // Kept so the check below can show that loading gives a different instance rather than
        // reusing the created one.
        PasswordStore created = Program.ActiveStore;
        Assert.Equal(file, Program.Settings.LastStore);

        // Same file and password again, but now the file exists, so confirming loads it.
        screen = ShowStoreScreen(form, file, "main");
        Assert.Equal("Load", screen.Menu.MenuItems[0].Text);
        form.HideScreen(DialogResult.OK);
        Assert.NotSame(created, Program.ActiveStore);
        Assert.Equal(file, Program.ActiveStore.FileName);
        Assert.Equal(file, Program.Settings.LastStore);
      }
    }

    [Fact]
    public void ChangingTheMainPasswordSavesTheStoreUnderTheNewOne()
    {
      PasswordStore store = Ui.NewStore("old", "Mail");
      using (ApplicationForm form = new ApplicationForm())
      {
        ChangePasswordScreen screen = new ChangePasswordScreen(store);
        form.ShowScreen(screen);
        Ui.Find<TextBox>(screen, "newPasswordTextBox").Text = "new";

        // Closing with OK applies the new password and saves the store; the confirmation box is
        // answered with OK.
        var messages = Ui.Answering("OK", () => form.HideScreen(DialogResult.OK));
        Assert.Equal("Your main password was changed successfully.", messages.Single());
      }
      // A fresh instance reads the file back, so the check covers what was written to disk, not
      // the in-memory store.
      PasswordStore loaded = new PasswordStore();
      loaded.Load(store.FileName, "new");
      Assert.Equal("Mail", loaded.Passwords.Single().Title);
      Assert.Throws<ApplicationException>(() => loaded.Load(store.FileName, "old"));
    }

    [Fact]
    public void WrongPasswordTamperedFileAndEmptyFieldsAreRefused()
    {
      PasswordStore store = Ui.NewStore("right", "Mail", "Bank");
      // The active store is a separate copy read from disk, so the checks below can tell whether a
      // failed load replaced or altered it.
      PasswordStore active = Ui.Reload(store);
      Program.ActiveStore = active;

      // A wrong password makes LoadStore return false with an error box and leaves the active
      // store in place.
      var messages = Ui.Answering("OK", () => Assert.False(Program.LoadStore(store.FileName, "wrong")));
      Assert.Equal("Could not decrypt the password store file. The password is invalid.", messages.Single());
      Assert.Same(active, Program.ActiveStore);

      // In the middle the data is changed; at the end only the authentication tag.
      foreach (bool inTag in new[] { false, true })
      {
        byte[] data = File.ReadAllBytes(store.FileName);
        // For a 100-byte file the byte at index 50 or 99 is changed; XOR with 0x55 always alters
        // the byte.
        data[inTag ? data.Length - 1 : data.Length / 2] ^= 0x55;
        // The copy goes next to the original, which stays intact for the next pass of the loop to
        // read again.
        string tampered = Path.Combine(Path.GetDirectoryName(store.FileName), "tampered.skps");
        File.WriteAllBytes(tampered, data);
        // Loading into the already loaded store must fail yet keep its two entries and its file
        // name, so a failed load does not clear the current contents.
        Assert.Throws<ApplicationException>(() => active.Load(tampered, "right"));
        Assert.Equal(2, active.Passwords.Count());
        Assert.Equal(store.FileName, active.FileName);
      }

      using (ApplicationForm form = new ApplicationForm())
      {
        form.ShowScreen(new SearchPasswordScreen());
        SelectStoreScreen screen = ShowStoreScreen(form, store.FileName, "");
        messages = Ui.Answering("OK", () => form.HideScreen(DialogResult.OK));
        Assert.Equal("You must enter a password.", messages.Single());
        // The form title still matches the store screen, which shows that the screen stayed open
        // after the refusal.
        Assert.Equal(screen.Title, form.Text);
      }
    }

    [Fact]
    public void StreamsKeepTheWrittenBufferAndCloseTwiceAndTheHashFactoryGivesSha512()
    {
      byte[] data = { 1, 2, 3, 4 };
      using (AesStream aes = new AesStream(new MemoryStream(), "pw", 256, true))
      {
        // Writing must leave the caller's buffer unchanged, so the stream cannot encrypt it in
        // place.
        aes.Write(data, 0, data.Length);
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, data);
      }
      AuthenticationStream signed = new AuthenticationStream(new MemoryStream(), new byte[16], AuthenticationType.SHA512, true);
      // Close followed by Dispose must not throw.
      signed.Close();
      signed.Dispose();
      // 64 bytes is the size of a 512-bit digest.
      Assert.Equal(64, SHA512.Create().ComputeHash(data).Length);
    }

    [Fact]
    public void SettingsRoundTripAndClamp()
    {
      string file = Path.Combine(Ui.TempFolder(), "slimPASSWORDS", "Settings.xml");
      // Values outside their ranges are set on purpose: a character count of 25 and a negative
      // timeout.
      Settings settings = new Settings
      {
        LastStore = "/somewhere/store.skps",
        AutoUpdateCharCount = 25,
        TimeOut = -5,
        CloseIfLocked = true,
        ShowPasswordByDefault = true,
        ClearClipboardOnClosePopup = true,
      };
      settings.PasswordScheme.Length = 20;
      settings.PasswordScheme.Digits = false;
      settings.PasswordScheme.WebSafeSymbols = true;
      // Once the scheme length is 20, the count of 25 reads back as 20, and the timeout of -5
      // reads back as 0.
      Assert.Equal(20, settings.AutoUpdateCharCount);
      Assert.Equal(0, settings.TimeOut);
      // A timeout above the limit is written; after the round trip it is expected as 10080.
      settings.TimeOut = 20000;
      settings.Save(file);

      Settings loaded = new Settings();
      Assert.True(loaded.Load(file));
      Assert.Equal("/somewhere/store.skps", loaded.LastStore);
      Assert.Equal(20, loaded.AutoUpdateCharCount);
      Assert.Equal(10080, loaded.TimeOut);
      Assert.True(loaded.CloseIfLocked && loaded.ShowPasswordByDefault && loaded.ClearClipboardOnClosePopup);
      Assert.Equal(20, loaded.PasswordScheme.Length);
      Assert.False(loaded.PasswordScheme.Digits);
      // Lowercase letters were never set, so true here is the scheme's default surviving the round
      // trip.
      Assert.True(loaded.PasswordScheme.WebSafeSymbols && loaded.PasswordScheme.LowercaseLetters);
      Assert.False(new Settings().Load(file + ".missing"));
    }

    [Fact]
    public void BrowserListsFoldersThenFilesSortedWithAParentEntry()
    {
      // Folders and files are created out of alphabetical order, so the listing must do the
      // sorting itself.
      string folder = Ui.TempFolder();
      Directory.CreateDirectory(Path.Combine(folder, "b"));
      Directory.CreateDirectory(Path.Combine(folder, "a"));
      File.WriteAllText(Path.Combine(folder, "z.txt"), "");
      File.WriteAllText(Path.Combine(folder, "m.skps"), "");
      using (ApplicationForm form = new ApplicationForm())
      {
        SelectStoreScreen storeScreen = new SelectStoreScreen();
        form.ShowScreen(storeScreen);
        BrowseFileScreen browser = new BrowseFileScreen();
        form.ShowScreen(browser);
        browser.CurrentFolder = folder;
        TemplatedList list = Ui.Find<TemplatedList>(browser, "fileSystemList");

        // Each entry is described by its view type plus its name, so the order and the kind of
        // entry are checked together.
        string[] names = list.Items.Cast<FileSystemView>().Select(v => v.GetType().Name + " " + Path.GetFileName(v.FullName)).ToArray();
        // The parent entry comes first and is named after the folder above the test folder.
        // Folders a and b follow, then files m.skps and z.txt, each group sorted.
        Assert.Equal(new[] { "ParentFolderView " + Path.GetFileName(Path.GetDirectoryName(folder)), "FolderView a", "FolderView b", "FileView m.skps", "FileView z.txt" }, names);

        // Index 1 is folder a, which is empty, so after opening it only the parent entry is left.
        Ui.Tap(list, list.Items[1]);
        Assert.Single(list.Items);
        // Tapping the parent returns to the test folder, where index 3 is m.skps; choosing it must
        // set the store screen's file name.
        Ui.Tap(list, list.Items[0]);
        Ui.Tap(list, list.Items[3]);
        Assert.Equal(Path.Combine(folder, "m.skps"), storeScreen.StoreFilename);
      }
    }
  }
}
