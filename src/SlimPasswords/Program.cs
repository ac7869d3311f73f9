/*
 * Starts the application: loads settings, builds the main form, wires its activation and screen
 * events, shows the search and store selection screens, runs the message loop, and saves settings
 * once the form closes. The form can be closed by a one-minute timer that counts idle minutes
 * while the form is inactive, by the device being locked while CloseIfLocked is set, or by the
 * last screen being hidden. Screens call back into the static members here to load or save the
 * active store, restyle templated controls and toggle the input panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.WindowsMobile.Status;
using Microsoft.WindowsCE.Forms;

using AlneNex.Windows.Forms.Mobile;
using System.IO;

namespace AlneNex.SlimPasswords
{
  static class Program
  {
    [MTAThread]
    static void Main()
    {
      string settingsFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"slimPASSWORDS\Settings.xml");

      // Settings are loaded before any screen is built because the store selection screen below is
      // prefilled from Settings.LastStore.
      mg_settings.Load(settingsFilename);

      mg_appForm = new ApplicationForm();

      // Each 60 000 ms tick adds one idle minute; the timer stays disabled until the form is first
      // deactivated.
      mg_timeoutTimer.Interval = 1000*60;
      mg_timeoutTimer.Tick += new EventHandler(TimeoutTimer_Tick);

      mg_appForm.Icon = ImageCache.ApplicationIcon;
      mg_appForm.MinimizeBox = true;
      mg_appForm.ShowingScreen += new ScreenChangeEventHandler(AppForm_ShowingScreen);
      mg_appForm.HidingScreen += new ScreenChangeEventHandler(AppForm_HidingScreen);
      mg_appForm.Activated += new EventHandler(AppForm_Activated);
      mg_appForm.Deactivate += new EventHandler(AppForm_Deactivate);

      mg_appForm.ShowScreen(new SearchPasswordScreen());

      SelectStoreScreen selectStoreScreen = new SelectStoreScreen();
      selectStoreScreen.StoreFilename = Settings.LastStore;
      mg_appForm.ShowScreen(selectStoreScreen);

      Application.Run(mg_appForm);

      // Saving runs only after the message loop ends, so a LastStore chosen during the session is
      // kept; a false result is reported to the user.
      if (!mg_settings.Save(settingsFilename))
      {
        MessageBox.Show(
          "Your settings could not be saved to " + settingsFilename + ".",
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Hand,
          MessageBoxDefaultButton.Button1);
      }
    }

    /// <summary>
    /// With TimeOut at 5, the fifth tick after deactivation closes the form; a TimeOut of zero or
    /// less never closes it.
    /// </summary>
    private static void TimeoutTimer_Tick(object sender, EventArgs e)
    {
      if (mg_settings.TimeOut > 0)
      {
        if (++mg_inactiveMinutes >= mg_settings.TimeOut)
        {
          mg_appForm.Close();
        }      
      }
    }

    static void AppForm_Activated(object sender, EventArgs e)
    {
      TimerOff();
    }

    /// <summary>
    /// Stopping the timer and zeroing the count means the next deactivation starts counting from
    /// zero again.
    /// </summary>
    internal static void TimerOff()
    {
      mg_timeoutTimer.Enabled = false;
      mg_inactiveMinutes = 0;
    }

    static void AppForm_Deactivate(object sender, EventArgs e)
    {
      TimerOn();
    }

    /// <summary>
    /// If the key or device lock is on and CloseIfLocked is set, the form closes at once instead of
    /// waiting for the timeout.
    /// </summary>
    internal static void TimerOn()
    {
      mg_timeoutTimer.Enabled = true;
      if ((SystemState.KeyLocked || SystemState.DeviceLocked) && mg_settings.CloseIfLocked)
      {
        mg_appForm.Close();

      }
    }

    static void AppForm_ShowingScreen(object sender, ScreenChangeEventArgs args)
    {
      UpdateTemplates(args.Screen.Control.Controls);
    }

    /// <summary>
    /// Closing the form here ends Application.Run in Main once the event reports no screens left.
    /// </summary>
    static void AppForm_HidingScreen(object sender, ScreenChangeEventArgs args)
    {
      ApplicationForm appForm = sender as ApplicationForm;
      if (args.ScreenCount == 0)
      {
        appForm.Close();
      }
    }

    internal static Theme CurrentTheme
    {
      get { return mg_theme; }
    }

    /// <summary>
    /// Only direct children of the collection are visited; each is matched as TemplatedButton
    /// first, then TemplatedList, and other control types are left as they are.
    /// </summary>
    internal static void UpdateTemplates(Control.ControlCollection controls)
    {
      foreach (Control ctrl in controls)
      {
        TemplatedButton button = ctrl as TemplatedButton;
        if (button != null)
        {
          button.BackColor = Color.FromArgb(255, Color.FromArgb(0x1122));
          button.ForeColor = Color.White;
          button.TransparencyKey = Color.Fuchsia;
          button.Template = ImageCache.Button;
          button.PressedTemplate = ImageCache.ButtonPressed;
          button.FocusedTemplate = ImageCache.BubbleFocused;
          button.TemplateBottomMargin = button.TemplateLeftMargin = button.TemplateRightMargin = button.TemplateTopMargin = 6;
          continue;
        }

        TemplatedList list = ctrl as TemplatedList;
        if (list != null)
        {
          list.BackColor = Color.FromArgb(255, Color.FromArgb(0x1122));
          list.ForeColor = Color.White;
          list.TransparencyKey = Color.Fuchsia;
          list.Template = ImageCache.Bubble;
          list.FocusedTemplate = ImageCache.BubbleFocused;
          list.PressedTemplate = ImageCache.BubblePressed;
          list.SelectedTemplate = ImageCache.BubbleSelected;
          list.TemplateBottomMargin = list.TemplateLeftMargin = list.TemplateRightMargin = list.TemplateTopMargin = 3;
          list.ScrollThumbPattern = ImageCache.ScrollThumb;
          list.Momentum = 80;
          // With BaseHeight at 32 the scroll bar is 16 wide; integer division rounds odd heights
          // down.
          list.ScrollBarWidth = ResourceCache.BaseHeight / 2;
          continue;
        }
      }
    }

    /// <summary>
    /// LoadStore and the store selection screen assign this only after a successful load or save,
    /// so a failed attempt leaves the previous store in place.
    /// </summary>
    internal static PasswordStore ActiveStore
    {
      get;
      set;
    }

    internal static Settings Settings
    {
      get { return mg_settings; }
    }

    /// <summary>
    /// A null panel is ignored and disabling always applies; enabling is skipped while a hardware
    /// keyboard is present and the display is rotated.
    /// </summary>
    internal static void ToggleInputPanelIf(InputPanel inputPanel, bool enable)
    {
      if (inputPanel == null)
      {
        return;
      }

      if (!enable)
      {
        inputPanel.Enabled = false;
      }
      else
      {
        if (SystemState.KeyboardPresent && SystemState.DisplayRotation != 0)
        {
          // On HTC Touch Pro, the input panel is usually in the way, so we need to disable it in this case
          // On all other cases, the input panel should be enabled as this is much more convenient for the user.
          return;
        }
        inputPanel.Enabled = true;
      }
    }

    /// <summary>
    /// Any failure to start the external handler is swallowed, so the call never surfaces an error.
    /// </summary>
    internal static void VisitTwitter()
    {
      try
      {
        System.Diagnostics.Process.Start("http://twitter.com/examplevendor", String.Empty);
      }
      catch
      {
      }
    }

    internal static void ContactSupport()
    {
      try
      {
        System.Diagnostics.Process.Start("mailto:support@vendor.example?subject=slimPASSWORDS%20support", String.Empty);
      }
      catch
      {
      }
    }

    /// <summary>
    /// The new store becomes active, and its file becomes LastStore, only when Load returns without
    /// throwing. ApplicationException messages are shown as they are, other exceptions are prefixed
    /// as unexpected, and the cursor is restored on every path.
    /// </summary>
    internal static bool LoadStore(string fileName, string password)
    {
      PasswordStore store = new PasswordStore();

      Cursor previousCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        store.Load(fileName, password);
        ActiveStore = store;
        Settings.LastStore = fileName;
        return true;
      }
      catch (ApplicationException ex)
      {
        MessageBox.Show(
          ex.Message,
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Hand,
          MessageBoxDefaultButton.Button1);
      }
      catch (Exception ex)
      {
        MessageBox.Show(
          "An unexpected error occurred: " + ex.Message,
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Hand,
          MessageBoxDefaultButton.Button1);
      }
      finally
      {
        Cursor.Current = previousCursor;
      }

      return false;
    }

    /// <summary>
    /// Saves to the store's own file name under its current main password.
    /// </summary>
    static internal bool SaveStore(PasswordStore store, IScreenHost host)
    {
      return SaveStore(store, host, store.FileName, store.MainPassword);
    }

    static internal bool SaveStore(PasswordStore store, IScreenHost host, string fileName, string password)
    {
      if (String.IsNullOrEmpty(fileName))
      {
        return false; // Special case meaning the active store has never been saved, and we don't want a Save As dialog to show if the user cancels editing an entry
      }

      Cursor previousCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        store.Save(fileName, password);
        return true;
      }
      catch (ApplicationException ex)
      {
        MessageBox.Show(
          ex.Message,
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Hand,
          MessageBoxDefaultButton.Button1);
      }
      catch (Exception ex)
      {
        MessageBox.Show(
          "An unexpected error occurred: " + ex.Message,
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Hand,
          MessageBoxDefaultButton.Button1);
      }
      finally
      {
        Cursor.Current = previousCursor;
      }

      return false;
    }

    static private ApplicationForm mg_appForm;
    static private Settings mg_settings = new Settings();
    static private Timer mg_timeoutTimer = new Timer();
    /// <summary>
    /// Timer ticks, and so idle minutes, since the form was last activated.
    /// </summary>
    static private int mg_inactiveMinutes;
    static private Theme mg_theme = new DefaultTheme();
  }
}
