/*
 * Lets the user name a password store file and its main password, then either loads that file or,
 * after confirmation, creates and saves a new one. Edits to either text box keep the Load item
 * enabled only while both are filled, and a filename edit switches the item between Load and
 * Create depending on whether the file exists. The Load item and the Enter key in the password box
 * both ask the host to hide the screen with OK; Hiding then validates the fields and does the
 * loading. The browse button opens a file browser screen whose selection HidingChild copies back
 * into the filename box.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.IO;

namespace AlneNex.SlimPasswords
{
  internal class SelectStoreScreen : UserControl, AlneNex.Windows.Forms.Mobile.IScreen
  {
    public SelectStoreScreen()
    {
      InitializeComponent();

      // Adds to the browse button the folder image from ImageCache.FolderImages that ResourceCache
      // judges closest for the button.
      browseStoreButton.View.Fields.Add(new AlneNex.Windows.Forms.Mobile.ImageField(AlneNex.Windows.Forms.Mobile.ResourceCache.GetClosestImage(ImageCache.FolderImages, browseStoreButton)) { Alignment = AlneNex.Windows.Forms.Mobile.ContentAlignmentEx.CenterCenter });
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Load starts disabled and the password box masks input with '*', so nothing can be loaded and
    /// the password stays hidden until the user acts.
    /// </summary>
    private void InitializeComponent()
    {
      this.storeFilenameTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.browseStoreButton = new AlneNex.Windows.Forms.Mobile.TemplatedButton();
      this.passwordTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.storeFilenameLabel = new System.Windows.Forms.Label();
      this.passwordLabel = new System.Windows.Forms.Label();
      this.mainMenu = new System.Windows.Forms.MainMenu();
      this.loadMenuItem = new System.Windows.Forms.MenuItem();
      this.cancelMenuItem = new System.Windows.Forms.MenuItem();
      this.showPasswordCheckBox = new System.Windows.Forms.CheckBox();
      this.messageLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // storeFilenameTextBox
      // 
      this.storeFilenameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.storeFilenameTextBox.AutoCompleteMode = AlneNex.Windows.Forms.Mobile.AutoCompleteMode.None;
      this.storeFilenameTextBox.AutoCompleteSuggestions = null;
      this.storeFilenameTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
      this.storeFilenameTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
      this.storeFilenameTextBox.InputMode = AlneNex.Windows.Forms.Mobile.SpecialInputMode.None;
      this.storeFilenameTextBox.Location = new System.Drawing.Point(3, 23);
      this.storeFilenameTextBox.Name = "storeFilenameTextBox";
      this.storeFilenameTextBox.Size = new System.Drawing.Size(188, 21);
      this.storeFilenameTextBox.TabIndex = 0;
      this.storeFilenameTextBox.TextChanged += new System.EventHandler(this.storeFilenameTextBox_TextChanged);
      this.storeFilenameTextBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      // 
      // browseStoreButton
      // 
      this.browseStoreButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.browseStoreButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
      this.browseStoreButton.ForeColor = System.Drawing.Color.White;
      this.browseStoreButton.Location = new System.Drawing.Point(197, 6);
      this.browseStoreButton.Name = "browseStoreButton";
      this.browseStoreButton.PressedTemplate = null;
      this.browseStoreButton.SelectedTemplate = null;
      this.browseStoreButton.Size = new System.Drawing.Size(40, 38);
      this.browseStoreButton.TabIndex = 1;
      this.browseStoreButton.Template = null;
      this.browseStoreButton.TransparencyKey = System.Drawing.Color.Transparent;
      this.browseStoreButton.Click += new System.EventHandler(this.browseStoreButton_Click);
      this.browseStoreButton.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      // 
      // passwordTextBox
      // 
      this.passwordTextBox.AutoCompleteMode = AlneNex.Windows.Forms.Mobile.AutoCompleteMode.None;
      this.passwordTextBox.AutoCompleteSuggestions = null;
      this.passwordTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
      this.passwordTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
      this.passwordTextBox.InputMode = AlneNex.Windows.Forms.Mobile.SpecialInputMode.None;
      this.passwordTextBox.Location = new System.Drawing.Point(3, 70);
      this.passwordTextBox.Name = "passwordTextBox";
      this.passwordTextBox.PasswordChar = '*';
      this.passwordTextBox.Size = new System.Drawing.Size(234, 21);
      this.passwordTextBox.TabIndex = 2;
      this.passwordTextBox.TextChanged += new System.EventHandler(this.passwordTextBox_TextChanged);
      this.passwordTextBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      this.passwordTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.passwordTextBox_KeyPress);
      // 
      // storeFilenameLabel
      // 
      this.storeFilenameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(221)))));
      this.storeFilenameLabel.Location = new System.Drawing.Point(3, 6);
      this.storeFilenameLabel.Name = "storeFilenameLabel";
      this.storeFilenameLabel.Size = new System.Drawing.Size(153, 20);
      this.storeFilenameLabel.Text = "Password store file:";
      // 
      // passwordLabel
      // 
      this.passwordLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(221)))));
      this.passwordLabel.Location = new System.Drawing.Point(3, 53);
      this.passwordLabel.Name = "passwordLabel";
      this.passwordLabel.Size = new System.Drawing.Size(234, 20);
      this.passwordLabel.Text = "Password:";
      // 
      // mainMenu
      // 
      this.mainMenu.MenuItems.Add(this.loadMenuItem);
      this.mainMenu.MenuItems.Add(this.cancelMenuItem);
      // 
      // loadMenuItem
      // 
      this.loadMenuItem.Enabled = false;
      this.loadMenuItem.Text = "Load";
      this.loadMenuItem.Click += new System.EventHandler(this.loadMenuItem_Click);
      // 
      // cancelMenuItem
      // 
      this.cancelMenuItem.Text = "Cancel";
      this.cancelMenuItem.Click += new System.EventHandler(this.cancelMenuItem_Click);
      // 
      // showPasswordCheckBox
      // 
      this.showPasswordCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.showPasswordCheckBox.ForeColor = System.Drawing.Color.White;
      this.showPasswordCheckBox.Location = new System.Drawing.Point(3, 103);
      this.showPasswordCheckBox.Name = "showPasswordCheckBox";
      this.showPasswordCheckBox.Size = new System.Drawing.Size(234, 22);
      this.showPasswordCheckBox.TabIndex = 3;
      this.showPasswordCheckBox.Text = "Show password";
      this.showPasswordCheckBox.CheckStateChanged += new System.EventHandler(this.showPasswordCheckBox_CheckStateChanged);
      this.showPasswordCheckBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      // 
      // messageLabel
      // 
      this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.messageLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
      this.messageLabel.ForeColor = System.Drawing.Color.White;
      this.messageLabel.Location = new System.Drawing.Point(3, 137);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size(234, 153);
      // 
      // SelectStoreScreen
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
      this.Controls.Add(this.messageLabel);
      this.Controls.Add(this.showPasswordCheckBox);
      this.Controls.Add(this.storeFilenameTextBox);
      this.Controls.Add(this.storeFilenameLabel);
      this.Controls.Add(this.passwordTextBox);
      this.Controls.Add(this.browseStoreButton);
      this.Controls.Add(this.passwordLabel);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "SelectStoreScreen";
      this.Size = new System.Drawing.Size(240, 290);
      this.ResumeLayout(false);
    }

    public string Password
    {
      get
      {
        return passwordTextBox.Text;
      }
    }

    public string StoreFilename
    {
      get
      {
        return storeFilenameTextBox.Text;
      }

      set
      {
        storeFilenameTextBox.Text = value ?? String.Empty;
        // Calling the handler directly refreshes the Load item and message even when the assigned
        // text equals the current text and no TextChanged is raised.
        storeFilenameTextBox_TextChanged(storeFilenameTextBox, EventArgs.Empty);
      }
    }

    private void cancelMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(DialogResult.Cancel);
      }
    }

    private void loadMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(DialogResult.OK);
      }
    }

    /// <summary>
    /// A missing file needs a Yes in the confirmation box before a store is created; any exception
    /// while checking is reported as an invalid filename. A new store becomes active and LastStore
    /// only after Program.SaveStore succeeds, while the load path leaves those updates to
    /// Program.LoadStore.
    /// </summary>
    private bool LoadOrCreatePasswordStore()
    {
      bool createEmpty = false;

      try
      {
        createEmpty = (false == File.Exists(StoreFilename));

        if ((true == createEmpty) && 
          (MessageBox.Show(
          "The specified filename does not exist. Do you want to create a new password store file?", 
          "Confirm",
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question,
          MessageBoxDefaultButton.Button1) != DialogResult.Yes))
        {
          return false;
        }
      }
      catch
      {
        MessageBox.Show(
          "The specified filename is invalid.",
          "Error",
          MessageBoxButtons.OK,
          MessageBoxIcon.Hand,
          MessageBoxDefaultButton.Button1);

        return false;
      }

      if (true == createEmpty)
      {
        PasswordStore newPasswordStore = new PasswordStore(storeFilenameTextBox.Text, passwordTextBox.Text);

        if (Program.SaveStore(newPasswordStore, Host))
        {
          Program.ActiveStore = newPasswordStore;
          Program.Settings.LastStore = newPasswordStore.FileName;
        }
        else
        {
          return false;
        }
      }
      else
      {
        if (!Program.LoadStore(storeFilenameTextBox.Text, passwordTextBox.Text))
        {
          return false;
        }
      }

      return true;
    }

    private void browseStoreButton_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.ShowScreen(new BrowseFileScreen());
      }
    }

    private void showPasswordCheckBox_CheckStateChanged(object sender, EventArgs e)
    {
      // A null character turns masking off, so the password shows as plain text.
      passwordTextBox.PasswordChar = showPasswordCheckBox.Checked ? '\0' : '*';
    }

    private void passwordTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter acts like the Load item, and marking it handled keeps the key from reaching the text
      // box.
      if (e.KeyChar == '\r')
      {
        e.Handled = true;
        if (Host != null)
        {
          Host.HideScreen(DialogResult.OK);
        }
      }
    }

    private void storeFilenameTextBox_TextChanged(object sender, EventArgs e)
    {
      loadMenuItem.Enabled = storeFilenameTextBox.Text.Length > 0 && passwordTextBox.Text.Length > 0;
      UpdateLoadMenuText();
    }

    /// <summary>
    /// When File.Exists returns false the item reads Create and the warning about the main password
    /// is shown; an exception falls back to Load with no message.
    /// </summary>
    private void UpdateLoadMenuText()
    {
      try
      {
        if (File.Exists(storeFilenameTextBox.Text))
        {
          loadMenuItem.Text = "Load";
          messageLabel.Text = "";
        }
        else
        {
          loadMenuItem.Text = "Create";
          messageLabel.Text = "REMEMBER THIS PASSWORD!\nThis password will be the only way you can read your password store file. Use a strong password, but also make sure you don't forget it. There is no way to recover a lost main password.";
        }
      }
      catch
      {
        loadMenuItem.Text = "Load";
        messageLabel.Text = "";
      }
    }

    /// <summary>
    /// Only filename edits refresh the Load or Create text, because whether the file exists depends
    /// on the filename alone.
    /// </summary>
    private void passwordTextBox_TextChanged(object sender, EventArgs e)
    {
      loadMenuItem.Enabled = storeFilenameTextBox.Text.Length > 0 && passwordTextBox.Text.Length > 0;
    }

    private void AnyControl_GotFocus(object sender, EventArgs e)
    {
      if (Host != null)
      {
        // The input panel is enabled only when the focused control is a TextBox; other controls
        // disable it.
        Program.ToggleInputPanelIf(Host.MainForm.MainInputPanel, sender is TextBox);
      }
    }

    #region IScreen Members

    public bool AutoDock
    {
      get
      {
        return true;
      }
    }

    public Control Control
    {
      get
      {
        return this;
      }
    }

    public Control DefaultFocus
    {
      get 
      {
        // When the filename is prefilled, for example from LastStore, focus starts in the password
        // box.
        return (storeFilenameTextBox.TextLength == 0) ? storeFilenameTextBox : passwordTextBox;
      }
    }

    public AlneNex.Windows.Forms.Mobile.IScreenHost Host
    {
      get;
      set;
    }

    public MainMenu Menu
    {
      get
      {
        return mainMenu;
      }
    }

    public string Title
    {
      get
      {
        return "slimPASSWORDS";
      }
    }

    /// <summary>
    /// Results other than OK pass without checks; for OK, an empty field or a failed load or create
    /// returns false.
    /// </summary>
    public bool Hiding(DialogResult result)
    {
      if (result == DialogResult.OK)
      {
        if (storeFilenameTextBox.TextLength == 0)
        {
          MessageBox.Show(
            "You must enter the name of the password store file you wish to load or create.",
            "Empty filename",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning,
            MessageBoxDefaultButton.Button1);
          return false;
        }

        if (passwordTextBox.TextLength == 0)
        {
          MessageBox.Show(
            "You must enter a password.",
            "Empty password",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning,
            MessageBoxDefaultButton.Button1);
          return false;
        }

        if (!LoadOrCreatePasswordStore())
        {
          return false;
        }
      }

      return true;
    }

    public void HidingChild(AlneNex.Windows.Forms.Mobile.IScreen child, DialogResult result)
    {
      if (result == DialogResult.OK)
      {
        BrowseFileScreen browser = child as BrowseFileScreen;
        if (browser != null)
        {
          // Assigning Text raises TextChanged, which refreshes the Load item and message for the
          // chosen file.
          storeFilenameTextBox.Text = browser.SelectedFile;
        }
      }
    }

    public void Showing()
    {
    }

    #endregion

    private System.ComponentModel.IContainer components;
    private AlneNex.Windows.Forms.Mobile.AutoSelectTextBox storeFilenameTextBox;
    private AlneNex.Windows.Forms.Mobile.TemplatedButton browseStoreButton;
    private AlneNex.Windows.Forms.Mobile.AutoSelectTextBox passwordTextBox;
    private System.Windows.Forms.Label storeFilenameLabel;
    private System.Windows.Forms.Label passwordLabel;
    private System.Windows.Forms.MainMenu mainMenu;
    private System.Windows.Forms.MenuItem loadMenuItem;
    private System.Windows.Forms.MenuItem cancelMenuItem;
    private System.Windows.Forms.CheckBox showPasswordCheckBox;
    private System.Windows.Forms.Label messageLabel;
  }
}
