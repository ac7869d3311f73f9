/*
 * Shows the password options as a list of option views and commits or discards them when the
 * screen closes. Showing rebuilds the list with new views each time. Accept and Cancel ask the
 * Host to hide with OK or Cancel. Hiding then walks the list, calling Apply on every IOptionView
 * for OK and Cancel on every IOptionView for any other result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
  public class PasswordOptionsScreen : UserControl, IScreen {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MainMenu mainMenu;
    private System.Windows.Forms.MenuItem acceptMenuItem;
    private System.Windows.Forms.MenuItem cancelMenuItem;
    /// <summary>
    /// Holds the option views; it is filled by UpdateOptions, not by the designer code.
    /// </summary>
    private AlneNex.Windows.Forms.Mobile.TemplatedList optionsList;

    protected override void Dispose (bool disposing) {
      if (disposing && components != null)
        components.Dispose ();
      base.Dispose (disposing);
    }

    private void InitializeComponent () {
      this.mainMenu = new System.Windows.Forms.MainMenu ();
      this.acceptMenuItem = new System.Windows.Forms.MenuItem ();
      this.cancelMenuItem = new System.Windows.Forms.MenuItem ();
      this.optionsList = new AlneNex.Windows.Forms.Mobile.TemplatedList ();
      this.SuspendLayout ();
      //
      // mainMenu
      //
      this.mainMenu.MenuItems.Add (this.acceptMenuItem);
      this.mainMenu.MenuItems.Add (this.cancelMenuItem);
      //
      // acceptMenuItem
      //
      this.acceptMenuItem.Text = "Accept";
      this.acceptMenuItem.Click += new System.EventHandler (this.acceptMenuItem_Click);
      //
      // cancelMenuItem
      //
      this.cancelMenuItem.Text = "Cancel";
      this.cancelMenuItem.Click += new System.EventHandler (this.cancelMenuItem_Click);
      //
      // optionsList
      //
      this.optionsList.AllowSliding = false;
      this.optionsList.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      // Same background as the screen itself, so the list blends into it.
      this.optionsList.BackColor = System.Drawing.Color.FromArgb (0, 17, 34);
      this.optionsList.BackgroundStretchHorizontally = true;
      this.optionsList.BackgroundStretchVertically = true;
      this.optionsList.BackgroundTemplate = null;
      this.optionsList.ForeColor = System.Drawing.Color.White;
      this.optionsList.Location = new System.Drawing.Point (3, 3);
      this.optionsList.Name = "optionsList";
      this.optionsList.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.optionsList.PressedTemplate = null;
      this.optionsList.ScrollBarColor = System.Drawing.Color.FromArgb (0, 68, 102);
      this.optionsList.ScrollThumbPattern = null;
      this.optionsList.SelectedTemplate = null;
      this.optionsList.ShowScrollbar = true;
      this.optionsList.Size = new System.Drawing.Size (234, 234);
      this.optionsList.TabIndex = 0;
      this.optionsList.Template = null;
      this.optionsList.Text = "imageBasedList1";
      this.optionsList.TransparencyKey = System.Drawing.Color.Fuchsia;
      this.optionsList.GotFocus += new System.EventHandler (this.AnyControl_GotFocus);
      //
      // PasswordOptionsScreen
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF (96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb (0, 17, 34);
      this.Controls.Add (this.optionsList);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "PasswordOptionsScreen";
      this.Size = new System.Drawing.Size (240, 240);
      this.ResumeLayout (false);
    }

    public PasswordOptionsScreen () {
      InitializeComponent ();
    }

    /// <summary>
    /// Clears first so that repeated Showing calls do not stack duplicates; the add order sets the
    /// order of Items.
    /// </summary>
    private void UpdateOptions () {
      optionsList.Items.Clear ();

      optionsList.Items.Add (new PasswordLengthOptionView ());
      optionsList.Items.Add (new PasswordLowercasesOptionView ());
      optionsList.Items.Add (new PasswordUppercasesOptionView ());
      optionsList.Items.Add (new PasswordDigitsOptionView ());
      optionsList.Items.Add (new PasswordSymbolsOptionView ());
    }

    /// <summary>
    /// Only asks the host to hide with OK; the options are applied in Hiding.
    /// </summary>
    private void acceptMenuItem_Click (object sender, EventArgs e) {
      if (Host != null)
        Host.HideScreen (DialogResult.OK);
    }

    private void cancelMenuItem_Click (object sender, EventArgs e) {
      if (Host != null)
        Host.HideScreen (DialogResult.Cancel);
    }

    /// <summary>
    /// Always passes false, for the list is the only control here; nothing happens without a Host.
    /// </summary>
    private void AnyControl_GotFocus (object sender, EventArgs e) {
      if (Host != null)
        Program.ToggleInputPanelIf (Host.MainForm.MainInputPanel, false);
    }

    #region IScreen Members

    public bool AutoDock {
      get { return true; }
    }

    public Control Control {
      get { return this; }
    }

    public Control DefaultFocus {
      get { return optionsList; }
    }

    /// <summary>
    /// Set from outside; each handler checks it for null before calling it.
    /// </summary>
    public IScreenHost Host { get; set; }

    public MainMenu Menu {
      get { return mainMenu; }
    }

    public string Title {
      get { return "slimPASSWORDS - Options"; }
    }

    /// <summary>
    /// Each view is new from the last Showing, so Apply and Cancel act only on that set. Items that
    /// are not IOptionView are skipped. Any result other than OK, not just Cancel, takes the Cancel
    /// path.
    /// </summary>
    public bool Hiding (DialogResult result) {
      if (result == DialogResult.OK) {
        foreach (ItemView itemView in optionsList.Items) {
          IOptionView ov = itemView as IOptionView;
          if (ov != null)
            ov.Apply ();
        }
      }
      else {
        foreach (ItemView itemView in optionsList.Items) {
          IOptionView ov = itemView as IOptionView;
          if (ov != null)
            ov.Cancel ();
        }
      }
      // Returns true whatever the result.
      return true;
    }
    public void HidingChild (IScreen child, DialogResult result) {}

    /// <summary>
    /// Rebuilds the list on every show and discards the views from a previous visit.
    /// </summary>
    public void Showing () {
      UpdateOptions ();
    }
    #endregion
  }
}
