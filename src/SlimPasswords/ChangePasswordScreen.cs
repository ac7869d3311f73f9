/*
 * Lets the user type a new main password for an open PasswordStore and saves the store under it.
 * The internal constructor takes the store and shows its file name. The text box controls whether
 * the Change item is enabled, and the checkbox turns masking on and off. Change, or Enter with
 * text present, asks the Host to hide the screen with OK, and Cancel asks with Cancel. Hiding does
 * the saving: given OK and a store, it calls Program.SaveStore with the store's own file name and
 * the typed text, then reports success in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
  public class ChangePasswordScreen : UserControl, IScreen {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label filenameCaptionLabel;
    private System.Windows.Forms.Label filenameLabel;
    private System.Windows.Forms.Label newPasswordLabel;
    private System.Windows.Forms.TextBox newPasswordTextBox;
    private System.Windows.Forms.CheckBox showPasswordCheckBox;
    private System.Windows.Forms.Label messageLabel;
    private System.Windows.Forms.MainMenu mainMenu;
    private System.Windows.Forms.MenuItem acceptMenuItem;
    private System.Windows.Forms.MenuItem cancelMenuItem;

    protected override void Dispose (bool disposing) {
      if (disposing && components != null)
        components.Dispose ();
      base.Dispose (disposing);
    }

    private void InitializeComponent () {
      // Used only to load the messageLabel text from the form's resources.
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (ChangePasswordScreen));
      this.filenameCaptionLabel = new System.Windows.Forms.Label ();
      this.filenameLabel = new System.Windows.Forms.Label ();
      this.newPasswordLabel = new System.Windows.Forms.Label ();
      this.newPasswordTextBox = new System.Windows.Forms.TextBox ();
      this.showPasswordCheckBox = new System.Windows.Forms.CheckBox ();
      this.messageLabel = new System.Windows.Forms.Label ();
      this.mainMenu = new System.Windows.Forms.MainMenu ();
      this.acceptMenuItem = new System.Windows.Forms.MenuItem ();
      this.cancelMenuItem = new System.Windows.Forms.MenuItem ();
      this.SuspendLayout ();
      //
      // filenameCaptionLabel
      //
      this.filenameCaptionLabel.ForeColor = System.Drawing.Color.FromArgb (204, 204, 221);
      this.filenameCaptionLabel.Location = new System.Drawing.Point (3, 3);
      this.filenameCaptionLabel.Name = "filenameCaptionLabel";
      this.filenameCaptionLabel.Size = new System.Drawing.Size (234, 20);
      this.filenameCaptionLabel.Text = "Changing the main password for:";
      //
      // filenameLabel
      //
      this.filenameLabel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.filenameLabel.ForeColor = System.Drawing.Color.White;
      this.filenameLabel.Location = new System.Drawing.Point (3, 23);
      this.filenameLabel.Name = "filenameLabel";
      this.filenameLabel.Size = new System.Drawing.Size (234, 36);
      //
      // newPasswordLabel
      //
      this.newPasswordLabel.ForeColor = System.Drawing.Color.FromArgb (204, 204, 221);
      this.newPasswordLabel.Location = new System.Drawing.Point (3, 59);
      this.newPasswordLabel.Name = "newPasswordLabel";
      this.newPasswordLabel.Size = new System.Drawing.Size (234, 20);
      this.newPasswordLabel.Text = "New password:";
      //
      // newPasswordTextBox
      //
      this.newPasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.newPasswordTextBox.BackColor = System.Drawing.Color.FromArgb (238, 238, 255);
      this.newPasswordTextBox.Location = new System.Drawing.Point (3, 76);
      this.newPasswordTextBox.Name = "newPasswordTextBox";
      // Masks input by default; the Show password checkbox swaps this for '\0', which turns
      // masking off.
      this.newPasswordTextBox.PasswordChar = '*';
      this.newPasswordTextBox.Size = new System.Drawing.Size (234, 21);
      this.newPasswordTextBox.TabIndex = 4;
      // TextChanged keeps the Change item in step with the text, KeyPress handles Enter, and
      // GotFocus drives the input panel.
      this.newPasswordTextBox.TextChanged += new System.EventHandler (this.newPasswordTextBox_TextChanged);
      this.newPasswordTextBox.GotFocus += new System.EventHandler (this.AnyControl_GotFocus);
      this.newPasswordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.newPasswordTextBox_KeyPress);
      //
      // showPasswordCheckBox
      //
      this.showPasswordCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.showPasswordCheckBox.ForeColor = System.Drawing.Color.White;
      this.showPasswordCheckBox.Location = new System.Drawing.Point (3, 106);
      this.showPasswordCheckBox.Name = "showPasswordCheckBox";
      this.showPasswordCheckBox.Size = new System.Drawing.Size (234, 22);
      this.showPasswordCheckBox.TabIndex = 5;
      this.showPasswordCheckBox.Text = "Show password";
      this.showPasswordCheckBox.CheckStateChanged += new System.EventHandler (this.showPasswordCheckBox_CheckStateChanged);
      this.showPasswordCheckBox.GotFocus += new System.EventHandler (this.AnyControl_GotFocus);
      //
      // messageLabel
      //
      this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.messageLabel.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.messageLabel.ForeColor = System.Drawing.Color.White;
      this.messageLabel.Location = new System.Drawing.Point (3, 134);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size (234, 106);
      this.messageLabel.Text = resources.GetString ("messageLabel.Text");
      //
      // mainMenu
      //
      this.mainMenu.MenuItems.Add (this.acceptMenuItem);
      this.mainMenu.MenuItems.Add (this.cancelMenuItem);
      //
      // acceptMenuItem
      //
      this.acceptMenuItem.Enabled = false;
      this.acceptMenuItem.Text = "Change";
      this.acceptMenuItem.Click += new System.EventHandler (this.acceptMenuItem_Click);
      //
      // cancelMenuItem
      //
      this.cancelMenuItem.Text = "Cancel";
      this.cancelMenuItem.Click += new System.EventHandler (this.cancelMenuItem_Click);
      //
      // ChangePasswordScreen
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF (96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb (0, 17, 34);
      this.Controls.Add (this.messageLabel);
      this.Controls.Add (this.newPasswordTextBox);
      this.Controls.Add (this.showPasswordCheckBox);
      this.Controls.Add (this.newPasswordLabel);
      this.Controls.Add (this.filenameLabel);
      this.Controls.Add (this.filenameCaptionLabel);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "ChangePasswordScreen";
      this.Size = new System.Drawing.Size (240, 240);
      this.ResumeLayout (false);
    }

    /// <summary>
    /// Also used by the designer; built this way, Store stays null, filenameLabel stays blank and
    /// Hiding saves nothing.
    /// </summary>
    public ChangePasswordScreen () {
      InitializeComponent ();
    }

    internal ChangePasswordScreen (PasswordStore store)
      : this () {
      // Rejects null here, since this constructor is the only one that sets Store.
      if (store == null)
        throw new ArgumentNullException ("store");
      Store = store;
      filenameLabel.Text = store.FileName;
    }

    internal PasswordStore Store { get; private set; }

    private void showPasswordCheckBox_CheckStateChanged (object sender, EventArgs e) {
      // Checked shows the password as plain text, because '\0' means no mask; unchecked masks
      // every character with '*'.
      newPasswordTextBox.PasswordChar = showPasswordCheckBox.Checked ? '\0' : '*';
    }

    private void newPasswordTextBox_TextChanged (object sender, EventArgs e) {
      // Any non-empty text, even a single space, enables Change; clearing the box disables it
      // again.
      acceptMenuItem.Enabled = (newPasswordTextBox.TextLength > 0);
    }

    private void AnyControl_GotFocus (object sender, EventArgs e) {
      // Skipped when no Host is set; otherwise passes true only for the text box, the only TextBox
      // here, and false for the checkbox.
      if (Host != null)
        Program.ToggleInputPanelIf (Host.MainForm.MainInputPanel, sender is TextBox);
    }

    /// <summary>
    /// Only asks the host to hide with OK; no saving is done in this handler.
    /// </summary>
    private void acceptMenuItem_Click (object sender, EventArgs e) {
      if (Host != null)
        Host.HideScreen (DialogResult.OK);
    }

    private void cancelMenuItem_Click (object sender, EventArgs e) {
      if (Host != null)
        Host.HideScreen (DialogResult.Cancel);
    }

    private void newPasswordTextBox_KeyPress (object sender, KeyPressEventArgs e) {
      // Enter is treated like Change. It is always marked handled so the text box does not take it
      // as input, but it hides with OK only when text is present, so Enter in an empty box does
      // nothing.
      if (e.KeyChar == (char) Keys.Enter) {
        e.Handled = true;
        if (Host != null && newPasswordTextBox.TextLength > 0)
          Host.HideScreen (DialogResult.OK);
      }
    }

    #region IScreen Members

    public bool AutoDock {
      get { return true; }
    }

    public Control Control {
      get { return this; }
    }

    public Control DefaultFocus {
      get { return newPasswordTextBox; }
    }

    /// <summary>
    /// Set from outside; every handler checks it for null before use, so the screen works without a
    /// host but its buttons then do nothing.
    /// </summary>
    public IScreenHost Host { get; set; }

    public MainMenu Menu {
      get { return mainMenu; }
    }

    public string Title {
      get { return "slimPASSWORDS - Change main password"; }
    }

    /// <summary>
    /// Saves only for OK with a store set; Cancel and any other result leave the store untouched.
    /// The new password is the raw text of the box, with no trimming or confirmation.
    /// </summary>
    public bool Hiding (DialogResult result) {
      if (result == DialogResult.OK && Store != null) {
        // SaveStore gets the Host and the store's current file name, so the store is written back
        // to the same file; a false result skips the success message, and no error is shown from
        // here.
        if (Program.SaveStore (Store, Host, Store.FileName, newPasswordTextBox.Text)) {
          MessageBox.Show ("Your main password was changed successfully.", "Success",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
      }
      // Returns true for every result, including a failed save.
      return true;
    }
    public void HidingChild (IScreen child, DialogResult result) {}

    /// <summary>
    /// Does nothing, so the typed text and the checkbox state are not reset when the screen is
    /// shown.
    /// </summary>
    public void Showing () {}
    #endregion
  }
}
