/*
 * Shows a PasswordItem read-only as a vertical list of value rows, leaving out any field whose
 * value is null or empty. Tapping a link row hands its value to PasswordInfoForm.OpenAddress, and
 * tapping any other value row puts the value, the password included, on the clipboard. Derived
 * screens choose other rows by overriding AddRows. The Popup menu opens a PasswordInfoForm for the
 * same item and host.
 */
using System;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// Screen that shows one password entry, a row for each field that has a value. Tapping a value
  /// copies it to the clipboard; tapping the address opens it.
  /// </summary>
  internal class PasswordItemScreen : UserControl, IScreen
  {
    private System.ComponentModel.IContainer components = null;
    private MainMenu mainMenu;
    private MenuItem backMenuItem;
    private MenuItem popupMenuItem;
    private TemplatedList itemList;

    public PasswordItemScreen(PasswordItem item)
    {
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      InitializeComponent();

      Item = item;
      // AddRows is virtual, so a derived class's override runs here, before that class's own
      // constructor body. The finally resumes the list even if adding a row throws.
      itemList.SuspendUpdate();
      try
      {
        AddRows(item);
      }
      finally
      {
        itemList.ResumeUpdate();
      }
    }

    public PasswordItem Item { get; private set; }

    /// <summary>
    /// Adds the rows for the entry's non-empty fields.
    /// </summary>
    protected virtual void AddRows(PasswordItem item)
    {
      AddValueRow(new VerticalValueView("Category", item.Category));
      AddValueRow(new VerticalValueView("Title", item.Title));
      AddValueRow(new VerticalValueView("User name", item.UserName));
      AddValueRow(new VerticalValueView("E-mail", item.Email));
      AddValueRow(new VerticalPasswordView(item.Password, Program.Settings.ShowPasswordByDefault));
      AddValueRow(new VerticalLinkView("Web address", item.UrlAddress));
      AddValueRow(new VerticalValueView("Notes", item.Notes, true));
    }

    protected void AddValueRow(BaseVerticalValueView view)
    {
      // Every field row passes through here, so an empty field gets no row; AddRow adds a view
      // unconditionally.
      if (!string.IsNullOrEmpty(view.Value))
      {
        itemList.Items.Add(view);
      }
    }

    protected void AddRow(ItemView view)
    {
      itemList.Items.Add(view);
    }

    private void itemList_ItemClick(object sender, ItemEventArgs args)
    {
      BaseVerticalValueView view = args.Item as BaseVerticalValueView;
      // Tested before the general case because a link row is also a BaseVerticalValueView. Rows of
      // other types, such as those added through AddRow, make view null and are ignored.
      if (view is VerticalLinkView)
      {
        PasswordInfoForm.OpenAddress(view.Value);
      }
      else if (view != null)
      {
        Clipboard.SetDataObject(view.Value);
      }
    }

    private void backMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(DialogResult.Cancel);
      }
    }

    private void popupMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        new PasswordInfoForm(Item, Host).Show();
      }
    }

    private void AnyControl_GotFocus(object sender, EventArgs e)
    {
      if (Host != null)
      {
        // The list takes no typing, so it always passes false, as the edit screen does for
        // non-text controls.
        Program.ToggleInputPanelIf(Host.MainForm.MainInputPanel, false);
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
      get { return itemList; }
    }

    public IScreenHost Host { get; set; }

    public MainMenu Menu
    {
      get { return mainMenu; }
    }

    public string Title
    {
      // A null or empty entry title leaves just the prefix, since concatenating null gives an
      // empty string.
      get { return "slimPASSWORDS - " + Item.Title; }
    }

    public bool Hiding(DialogResult result)
    {
      return true;
    }

    public void HidingChild(IScreen child, DialogResult result)
    {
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

    private void InitializeComponent()
    {
      this.mainMenu = new System.Windows.Forms.MainMenu();
      this.backMenuItem = new System.Windows.Forms.MenuItem();
      this.popupMenuItem = new System.Windows.Forms.MenuItem();
      this.itemList = new AlneNex.Windows.Forms.Mobile.TemplatedList();
      this.SuspendLayout();
      //
      // mainMenu
      //
      this.mainMenu.MenuItems.Add(this.backMenuItem);
      this.mainMenu.MenuItems.Add(this.popupMenuItem);
      this.backMenuItem.Text = "Back";
      this.backMenuItem.Click += new System.EventHandler(this.backMenuItem_Click);
      this.popupMenuItem.Text = "Popup";
      this.popupMenuItem.Click += new System.EventHandler(this.popupMenuItem_Click);
      //
      // itemList
      //
      this.itemList.AllowSliding = false;
      this.itemList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.itemList.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.itemList.ForeColor = System.Drawing.Color.White;
      this.itemList.Location = new System.Drawing.Point(3, 3);
      this.itemList.Name = "itemList";
      this.itemList.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.itemList.ScrollBarColor = System.Drawing.Color.FromArgb(0, 68, 102);
      this.itemList.ShowScrollbar = true;
      this.itemList.Size = new System.Drawing.Size(234, 234);
      this.itemList.TabIndex = 0;
      this.itemList.TransparencyKey = System.Drawing.Color.Fuchsia;
      this.itemList.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      this.itemList.ItemClick += new AlneNex.Windows.Forms.Mobile.ItemEventHandler(this.itemList_ItemClick);
      //
      // PasswordItemScreen
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.Controls.Add(this.itemList);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "PasswordItemScreen";
      this.Size = new System.Drawing.Size(240, 240);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
