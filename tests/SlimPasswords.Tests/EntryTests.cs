/*
 * Drives the password entry screens end to end inside an ApplicationForm and checks the outcome in
 * the search list and in a store read again through Ui.Reload. One test adds an entry with notes,
 * one edits and deletes by sliding rows, and one calls an edit screen's Hiding directly to check
 * cancel and an unchanged password.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

namespace AlneNex.SlimPasswords.Tests
{
  public class EntryTests
  {
    private static void Type(Control screen, string box, string text)
    {
      Ui.Find<TextBox>(screen, box).Text = text;
    }

    /// <summary>
    /// Single fails the test if no edit screen, or more than one, is open.
    /// </summary>
    private static EditPasswordItemScreen TopEditScreen(ApplicationForm form)
    {
      return form.Controls.OfType<EditPasswordItemScreen>().Single();
    }

    [Fact]
    public void AddedEntryWithNotesIsSavedInTheStore()
    {
      PasswordStore store = Ui.NewStore("pw");
      Program.ActiveStore = store;
      using (ApplicationForm form = new ApplicationForm())
      {
        SearchPasswordScreen search = new SearchPasswordScreen();
        form.ShowScreen(search);
        // The menu entry opens an edit screen for a new entry on top of the search screen.
        Ui.ClickMenu(search, "Add new");
        EditPasswordItemScreen edit = TopEditScreen(form);
        Type(edit, "categoryTextBox", "Mail");
        Type(edit, "titleTextBox", "Home");
        Type(edit, "userNameTextBox", "joe");
        Type(edit, "emailTextBox", "joe@example.org");
        Type(edit, "passwordTextBox", "secret");
        Ui.ClickMenu(edit, "Menu", "Web address and notes");
        EditNotesScreen notes = form.Controls.OfType<EditNotesScreen>().Single();
        Type(notes, "urlTextBox", "mail.example.org");
        Type(notes, "notesTextBox", "first\nsecond");
        // The first HideScreen accepts the notes screen and the second accepts the edit screen
        // beneath it.
        form.HideScreen(DialogResult.OK);
        form.HideScreen(DialogResult.OK);
        Assert.Equal("Home", ((PasswordView)Ui.Find<TemplatedList>(search, "foundList").Items.Single()).Item.Title);
      }
      PasswordItem saved = Ui.Reload(store).Passwords.Single();
      // A new entry has an empty previous password.
      Assert.Equal(new[] { "Mail", "Home", "joe", "joe@example.org", "secret", "", "mail.example.org", "first\nsecond" },
        new[] { saved.Category, saved.Title, saved.UserName, saved.Email, saved.Password, saved.PreviousPassword, saved.UrlAddress, saved.Notes });
      Assert.InRange(saved.Created, DateTime.Now.AddMinutes(-1), DateTime.Now);
    }

    [Fact]
    public void SlideRightEditsAndSlideLeftDeletesAfterYes()
    {
      PasswordStore store = Ui.NewStore("pw", "Bank", "Shop");
      Program.ActiveStore = store;
      using (ApplicationForm form = new ApplicationForm())
      {
        SearchPasswordScreen search = new SearchPasswordScreen();
        form.ShowScreen(search);
        TemplatedList list = Ui.Find<TemplatedList>(search, "foundList");

        // Dragging the second row 80 pixels right opens it for editing, as an existing entry.
        Ui.Drag(list, list.Items[1], 80, 0);
        EditPasswordItemScreen edit = TopEditScreen(form);
        Assert.False(edit.IsNew);
        Type(edit, "titleTextBox", "Shop2");
        Type(edit, "passwordTextBox", "changed");
        form.HideScreen(DialogResult.OK);
        Assert.Equal("Shop2", ((PasswordView)list.Items[1]).Item.Title);
        PasswordItem edited = Ui.Reload(store).Passwords.Single(p => p.Title == "Shop2");
        Assert.Equal("changed", edited.Password);
        // The store seeds each title's password as shown here for Shop; after a change the old one
        // moves to PreviousPassword.
        Assert.Equal("pw-Shop", edited.PreviousPassword);

        // Dragging left asks for confirmation; answering No returns the message, which names the
        // entry, and keeps both entries.
        var messages = Ui.Answering("No", () => Ui.Drag(list, list.Items[0], -80, 0));
        Assert.Contains("'Bank'", messages.Single());
        Assert.Equal(2, Ui.Reload(store).Passwords.Count());
        Ui.Answering("Yes", () => Ui.Drag(list, list.Items[0], -80, 0));
        Assert.Equal("Shop2", Ui.Reload(store).Passwords.Single().Title);
        Assert.Single(list.Items);
      }
    }

    [Fact]
    public void CancelLeavesTheItemAndAnUnchangedPasswordKeepsThePreviousOne()
    {
      PasswordStore store = Ui.NewStore("pw", "Bank");
      PasswordItem item = store.Passwords.Single();
      item.PreviousPassword = "older";

      EditPasswordItemScreen edit = new EditPasswordItemScreen(item, false);
      Type(edit, "titleTextBox", "Other");
      // Hiding with Cancel allows the hide and leaves the item untouched.
      Assert.True(edit.Hiding(DialogResult.Cancel));
      Assert.Equal("Bank", item.Title);

      edit = new EditPasswordItemScreen(item, false);
      Type(edit, "titleTextBox", "Other");
      edit.Hiding(DialogResult.OK);
      Assert.Equal("Other", item.Title);
      Assert.Equal("pw-Bank", item.Password);
      // The password was not changed, so the earlier previous password is kept rather than
      // replaced.
      Assert.Equal("older", item.PreviousPassword);
    }
  }
}
