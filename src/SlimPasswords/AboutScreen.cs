/*
 * Shows a fixed list of four text rows: the program name, its version, and two rows whose taps
 * call Program.ContactSupport or Program.VisitTwitter. It works as an IScreen under an
 * IScreenHost, which sets Host when it shows the screen; the Back menu asks that host to close it
 * with Cancel.
 */
using System;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// Screen with the program's name and version; its last two rows contact support and open the
  /// maker's page.
  /// </summary>
  internal class AboutScreen : UserControl, IScreen
  {
    private System.ComponentModel.IContainer components = null;
    private MainMenu mainMenu;
    private MenuItem backMenuItem;
    private TemplatedList aboutList;
    /// <summary>
    /// Kept so the click handler can tell the two active rows apart by reference; taps on the name
    /// and version rows match neither and do nothing.
    /// </summary>
    private MessageView m_supportView;
    private MessageView m_webView;

    public AboutScreen()
    {
      InitializeComponent();

      aboutList.Items.Add(new MessageView("slimPASSWORDS"));
      aboutList.Items.Add(new MessageView("Version " + VersionInfo.DynamicVersion));
      aboutList.Items.Add(m_supportView = new MessageView("Tap here to contact support by e-mail."));
      aboutList.Items.Add(m_webView = new MessageView("Tap here to follow the maker's news page."));
    }

    private void aboutList_ItemClick(object sender, ItemEventArgs args)
    {
      if (args.Item == m_supportView)
      {
        Program.ContactSupport();
      }
      else if (args.Item == m_webView)
      {
        Program.VisitTwitter();
      }
    }

    private void backMenuItem_Click(object sender, EventArgs e)
    {
      // Host stays null until a host's ShowScreen assigns it, so Back does nothing before that.
      if (Host != null)
      {
        Host.HideScreen(DialogResult.Cancel);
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
      get { return aboutList; }
    }

    public IScreenHost Host { get; set; }

    public MainMenu Menu
    {
      get { return mainMenu; }
    }

    public string Title
    {
      get { return "slimPASSWORDS - About"; }
    }

    public bool Hiding(DialogResult result)
    {
      // Always agrees, so the host never keeps this screen open on Back.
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
      this.aboutList = new AlneNex.Windows.Forms.Mobile.TemplatedList();
      this.SuspendLayout();
      //
      // mainMenu
      //
      this.mainMenu.MenuItems.Add(this.backMenuItem);
      this.backMenuItem.Text = "Back";
      this.backMenuItem.Click += new System.EventHandler(this.backMenuItem_Click);
      //
      // aboutList
      //
      this.aboutList.AllowSliding = false;
      this.aboutList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.aboutList.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.aboutList.ForeColor = System.Drawing.Color.White;
      this.aboutList.Location = new System.Drawing.Point(3, 3);
      this.aboutList.Name = "aboutList";
      this.aboutList.ScrollBarColor = System.Drawing.Color.FromArgb(0, 68, 102);
      this.aboutList.Size = new System.Drawing.Size(234, 234);
      this.aboutList.TabIndex = 0;
      this.aboutList.ItemClick += new AlneNex.Windows.Forms.Mobile.ItemEventHandler(this.aboutList_ItemClick);
      //
      // AboutScreen
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.Controls.Add(this.aboutList);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "AboutScreen";
      this.Size = new System.Drawing.Size(240, 240);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
