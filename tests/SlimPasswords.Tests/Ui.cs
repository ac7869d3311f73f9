/*
 * Helper methods for the tests. Tap and Drag call a TemplatedList's protected mouse handlers by
 * reflection, Click and ClickMenu fire clicks, Find looks up a named child control, and Answering
 * runs an action while a timer closes the message boxes it shows. TempFolder, NewStore and Reload
 * set up store files on disk. NewStore saves a store under a new temporary folder, and Reload
 * reads that file into a separate instance with the store's own main password.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords.Tests
{
  /// <summary>
  /// Drives the real controls as a user would: mouse events on a list, menu clicks, and answers to
  /// the program's message boxes, which would otherwise block the run.
  /// </summary>
  internal static class Ui
  {
    /// <summary>
    /// OnMouseDown, OnMouseMove and OnMouseUp are protected on Control, so they are looked up by
    /// name and invoked through reflection; each event reports one click and no wheel delta.
    /// </summary>
    private static void Mouse(Control control, string method, MouseButtons button, Point point)
    {
      typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
        .Invoke(control, new object[] { new MouseEventArgs(button, 1, point.X, point.Y, 0) });
    }

    /// <summary>
    /// Integer division rounds down: a rectangle at 0,0 of size 101 by 41 gives the point 50,20.
    /// </summary>
    private static Point Center(Rectangle rectangle)
    {
      return new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
    }

    /// <summary>
    /// Down and up at the same point, with no move between them.
    /// </summary>
    public static void Tap(TemplatedList list, Point point)
    {
      Mouse(list, "OnMouseDown", MouseButtons.Left, point);
      Mouse(list, "OnMouseUp", MouseButtons.Left, point);
    }

    public static void Tap(TemplatedList list, ItemView item)
    {
      Tap(list, Center(item.ClientRectangle));
    }

    /// <summary>
    /// A single move event carries the whole offset from start to end.
    /// </summary>
    public static void Drag(TemplatedList list, ItemView item, int dx, int dy)
    {
      Point start = Center(item.ClientRectangle);
      Point end = new Point(start.X + dx, start.Y + dy);
      Mouse(list, "OnMouseDown", MouseButtons.Left, start);
      Mouse(list, "OnMouseMove", MouseButtons.Left, end);
      Mouse(list, "OnMouseUp", MouseButtons.Left, end);
    }

    public static void Click(Control control)
    {
      typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
        .Invoke(control, new object[] { EventArgs.Empty });
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
      // Searches all nested children. If no control has the name, indexing the empty result
      // throws, and a control of another type fails the cast.
      return (T)parent.Controls.Find(name, true)[0];
    }

    public static void ClickMenu(IScreen screen, params string[] path)
    {
      Menu.MenuItemCollection items = screen.Menu.MenuItems;
      MenuItem found = null;
      // Each text selects an item at the current level and descends into its subitems. When
      // several items share a text the last one wins, and a text with no match leaves found null,
      // so the next access throws.
      foreach (string text in path)
      {
        found = null;
        foreach (MenuItem item in items)
        {
          if (item.Text == text)
          {
            found = item;
          }
        }
        items = found.MenuItems;
      }
      found.PerformClick();
    }

    /// <summary>
    /// Runs <paramref name="action"/>, answering each message box it shows with
    /// <paramref name="button"/>; returns the messages shown.
    /// </summary>
    public static List<string> Answering(string button, Action action)
    {
      List<string> messages = new List<string>();
      // A Windows Forms timer ticks on the UI thread, and a message box's modal loop keeps pumping
      // messages, so the handler runs while the action is blocked inside the box.
      using (Timer timer = new Timer { Interval = 50 })
      {
        timer.Tick += delegate
        {
          // The open forms are copied first because clicking a button closes the box and changes
          // Application.OpenForms during the loop.
          foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
          {
            if (form.GetType().Name != "MessageBoxForm" || !form.Visible)
            {
              continue;
            }
            // The message body is read from a private field by reflection; without that field, the
            // box's caption is recorded instead.
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            messages.Add(text == null ? form.Text : (string)text.GetValue(form));
            foreach (Control control in form.Controls)
            {
              if (control is Button && control.Text == button)
              {
                ((Button)control).PerformClick();
              }
            }
          }
        };
        timer.Start();
        // The timer starts before the action runs; disposing it at the end of the using block
        // stops it.
        action();
      }
      return messages;
    }

    /// <summary>
    /// Turns the non-generic FormCollection into a typed sequence so it can be copied into a
    /// List&lt;Form&gt;.
    /// </summary>
    private static IEnumerable<Form> Cast(this FormCollection forms)
    {
      foreach (Form form in forms)
      {
        yield return form;
      }
    }

    public static string TempFolder()
    {
      // A GUID in N format is 32 hex digits, so each call gets a folder of its own; the folder is
      // not deleted afterwards.
      string folder = Path.Combine(Path.GetTempPath(), "slimtests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      return folder;
    }

    /// <summary>
    /// A store saved to a new file, with one entry per title.
    /// </summary>
    public static PasswordStore NewStore(string password, params string[] titles)
    {
      PasswordStore store = new PasswordStore(Path.Combine(TempFolder(), "test.skps"), password);
      foreach (string title in titles)
      {
        // Each entry's password is "pw-" plus its title, e.g. "pw-Mail", a value that other tests
        // expect after copying.
        store.AddPasswordItem(new PasswordItem(store) { Title = title, Password = "pw-" + title });
      }
      store.Save(store.FileName, password);
      return store;
    }

    public static PasswordStore Reload(PasswordStore store)
    {
      PasswordStore loaded = new PasswordStore();
      loaded.Load(store.FileName, store.MainPassword);
      return loaded;
    }
  }
}
