/*
 * Lets the user edit a PasswordItem's fields in five text boxes and edit the address and notes on
 * an EditNotesScreen. The boxes and the two private strings are working copies, and nothing
 * reaches the item until the host calls Hiding with OK. When the notes screen closes, the host
 * calls HidingChild, which keeps its address and notes only on OK, so a cancelled notes edit
 * leaves the earlier values.
 */
using System;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// Screen that edits a password entry. The entry changes only when the screen closes with OK.
  /// </summary>
  internal class EditPasswordItemScreen : UserControl, IScreen
  {
    private System.ComponentModel.IContainer components = null;
    private MainMenu mainMenu;
    private MenuItem acceptMenuItem;
    private MenuItem menuMenuItem;
    private MenuItem generateMenuItem;
    private MenuItem notesMenuItem;
    private MenuItem cancelSeparatorMenuItem;
    private MenuItem cancelMenuItem;
    private Label categoryLabel;
    private AutoSelectTextBox categoryTextBox;
    private Label titleLabel;
    private AutoSelectTextBox titleTextBox;
    private Label userNameLabel;
    private AutoSelectTextBox userNameTextBox;
    private Label emailLabel;
    private AutoSelectTextBox emailTextBox;
    private Label passwordLabel;
    private AutoSelectTextBox passwordTextBox;
    private CheckBox showPasswordCheckBox;

    /// <summary>
    /// The address and notes as the notes screen last accepted them.
    /// </summary>
    private string m_urlAddress;
    private string m_notes;

    public EditPasswordItemScreen(PasswordItem item, bool isNew)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      InitializeComponent();

      Item = item;
      IsNew = isNew;
      categoryTextBox.Text = item.Category;
      titleTextBox.Text = item.Title;
      userNameTextBox.Text = item.UserName;
      emailTextBox.Text = item.Email;
      passwordTextBox.Text = item.Password;
      m_urlAddress = item.UrlAddress;
      m_notes = item.Notes;
      showPasswordCheckBox.Checked = Program.Settings.ShowPasswordByDefault;
      // Set here as well as in the check box's event handler, so the mask matches the box whether
      // or not assigning Checked raised the event: '\0' shows the text and '*' masks it.
      passwordTextBox.PasswordChar = showPasswordCheckBox.Checked ? '\0' : '*';
    }

    public PasswordItem Item { get; private set; }

    public bool IsNew { get; private set; }

    private void acceptMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(DialogResult.OK);
      }
    }

    private void cancelMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(DialogResult.Cancel);
      }
    }

    private void generateMenuItem_Click(object sender, EventArgs e)
    {
      // Only the box changes here. The item gets the new password, with its old one kept as the
      // previous password, only if the screen later closes with OK.
      passwordTextBox.Text = Program.Settings.PasswordScheme.Generate();
    }

    private void notesMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        // This screen stays on the host's stack, hidden, so the text boxes keep their edits while
        // the notes screen is open.
        Host.ShowScreen(new EditNotesScreen(m_urlAddress, m_notes));
      }
    }

    private void showPasswordCheckBox_CheckStateChanged(object sender, EventArgs e)
    {
      passwordTextBox.PasswordChar = showPasswordCheckBox.Checked ? '\0' : '*';
    }

    private void AnyControl_GotFocus(object sender, EventArgs e)
    {
      if (Host != null)
      {
        // The condition is true only when the focused control is a TextBox, so the check box
        // passes false.
        Program.ToggleInputPanelIf(Host.MainForm.MainInputPanel, sender is TextBox);
      }
    }

    #region IScreen Members

    public bool AutoDock
    {
      get { return true; }
    }

    public Control Control
    {
      get { return this; }
    }

    public Control DefaultFocus
    {
      get { return IsNew ? categoryTextBox : titleTextBox; }
    }

    public IScreenHost Host { get; set; }

    public MainMenu Menu
    {
      get { return mainMenu; }
    }

    public string Title
    {
      get { return IsNew ? "slimPASSWORDS - New entry" : "slimPASSWORDS - Edit entry"; }
    }

    /// <summary>
    /// OK writes the boxes, address and notes into the item; a changed password keeps the old one
    /// as the previous password. Any other result leaves the item as it was.
    /// </summary>
    public bool Hiding(DialogResult result)
    {
      if (result == DialogResult.OK)
      {
        Item.Category = categoryTextBox.Text;
        Item.Title = titleTextBox.Text;
        Item.UserName = userNameTextBox.Text;
        Item.Email = emailTextBox.Text;
        // Example: an old password "abc" with "xyz" in the box gives PreviousPassword "abc" and
        // Password "xyz"; if the box still holds "abc", PreviousPassword is left as it was.
        if (passwordTextBox.Text != Item.Password)
        {
          Item.PreviousPassword = Item.Password;
          Item.Password = passwordTextBox.Text;
        }
        Item.UrlAddress = m_urlAddress;
        Item.Notes = m_notes;
      }
      return true;
    }

    public void HidingChild(IScreen child, DialogResult result)
    {
      EditNotesScreen notesScreen = child as EditNotesScreen;
      if (notesScreen != null && result == DialogResult.OK)
      {
        m_urlAddress = notesScreen.Url;
        m_notes = notesScreen.Notes;
      }
    }

    public void Showing()
    {
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The loop stacks five label and box pairs 42 pixels apart, with each label at 3 + 42i and
    /// each box at 20 + 42i. For the fifth pair, i = 4, the label sits at 171 and the box at 188,
    /// ending at 209 above the check box at 213. Tab order follows i, with the check box at 5.
    /// </summary>
    private void InitializeComponent()
    {
      this.mainMenu = new System.Windows.Forms.MainMenu();
      this.acceptMenuItem = new System.Windows.Forms.MenuItem();
      this.menuMenuItem = new System.Windows.Forms.MenuItem();
      this.generateMenuItem = new System.Windows.Forms.MenuItem();
      this.notesMenuItem = new System.Windows.Forms.MenuItem();
      this.cancelSeparatorMenuItem = new System.Windows.Forms.MenuItem();
      this.cancelMenuItem = new System.Windows.Forms.MenuItem();
      this.categoryLabel = new System.Windows.Forms.Label();
      this.categoryTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.titleLabel = new System.Windows.Forms.Label();
      this.titleTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.userNameLabel = new System.Windows.Forms.Label();
      this.userNameTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.emailLabel = new System.Windows.Forms.Label();
      this.emailTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.passwordLabel = new System.Windows.Forms.Label();
      this.passwordTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
      this.showPasswordCheckBox = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      //
      // mainMenu
      //
      this.mainMenu.MenuItems.Add(this.acceptMenuItem);
      this.mainMenu.MenuItems.Add(this.menuMenuItem);
      this.acceptMenuItem.Text = "Accept";
      this.acceptMenuItem.Click += new System.EventHandler(this.acceptMenuItem_Click);
      this.menuMenuItem.MenuItems.Add(this.generateMenuItem);
      this.menuMenuItem.MenuItems.Add(this.notesMenuItem);
      this.menuMenuItem.MenuItems.Add(this.cancelSeparatorMenuItem);
      this.menuMenuItem.MenuItems.Add(this.cancelMenuItem);
      this.menuMenuItem.Text = "Menu";
      this.generateMenuItem.Text = "Generate password";
      this.generateMenuItem.Click += new System.EventHandler(this.generateMenuItem_Click);
      this.notesMenuItem.Text = "Web address and notes";
      this.notesMenuItem.Click += new System.EventHandler(this.notesMenuItem_Click);
      this.cancelSeparatorMenuItem.Text = "-";
      this.cancelMenuItem.Text = "Cancel";
      this.cancelMenuItem.Click += new System.EventHandler(this.cancelMenuItem_Click);
      //
      // labels and text boxes, one pair under the other
      //
      Label[] labels = { this.categoryLabel, this.titleLabel, this.userNameLabel, this.emailLabel, this.passwordLabel };
      AutoSelectTextBox[] textBoxes = { this.categoryTextBox, this.titleTextBox, this.userNameTextBox, this.emailTextBox, this.passwordTextBox };
      string[] names = { "category", "title", "userName", "email", "password" };
      string[] texts = { "Category:", "Title:", "User name:", "E-mail:", "Password:" };
      for (int i = 0; i < labels.Length; i++)
      {
        labels[i].ForeColor = System.Drawing.Color.FromArgb(204, 204, 221);
        labels[i].Location = new System.Drawing.Point(3, 3 + i * 42);
        labels[i].Name = names[i] + "Label";
        labels[i].Size = new System.Drawing.Size(234, 17);
        labels[i].Text = texts[i];
        textBoxes[i].Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
              | System.Windows.Forms.AnchorStyles.Right)));
        textBoxes[i].BackColor = System.Drawing.Color.FromArgb(238, 238, 255);
        textBoxes[i].ForeColor = System.Drawing.Color.FromArgb(0, 17, 34);
        textBoxes[i].Location = new System.Drawing.Point(3, 20 + i * 42);
        textBoxes[i].Name = names[i] + "TextBox";
        textBoxes[i].Size = new System.Drawing.Size(234, 21);
        textBoxes[i].TabIndex = i;
        textBoxes[i].GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      }
      this.passwordTextBox.PasswordChar = '*';
      //
      // showPasswordCheckBox
      //
      this.showPasswordCheckBox.ForeColor = System.Drawing.Color.White;
      this.showPasswordCheckBox.Location = new System.Drawing.Point(3, 213);
      this.showPasswordCheckBox.Name = "showPasswordCheckBox";
      this.showPasswordCheckBox.Size = new System.Drawing.Size(234, 22);
      this.showPasswordCheckBox.TabIndex = 5;
      this.showPasswordCheckBox.Text = "Show password";
      this.showPasswordCheckBox.CheckStateChanged += new System.EventHandler(this.showPasswordCheckBox_CheckStateChanged);
      this.showPasswordCheckBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      //
      // EditPasswordItemScreen
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.Controls.AddRange(labels);
      this.Controls.AddRange(textBoxes);
      this.Controls.Add(this.showPasswordCheckBox);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "EditPasswordItemScreen";
      this.Size = new System.Drawing.Size(240, 240);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
