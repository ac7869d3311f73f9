namespace AlneNex.SlimPasswords
{
  using System;
  using AlneNex.Windows.Forms.Mobile;
  using System.IO;

  /// <summary>
  /// Implements an <see cref="IScreen"/> to browse for a file name.
  /// </summary>
  public class BrowseFileScreen : System.Windows.Forms.UserControl, IScreen
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.MainMenu mainMenu;
    private System.Windows.Forms.MenuItem selectMenuItem;
    private System.Windows.Forms.MenuItem cancelMenuItem;
    /// <summary>
    /// Browsing starts at the root folder.
    /// </summary>
    private string m_currentFolder = "\\";
    private AlneNex.Windows.Forms.Mobile.TemplatedList fileSystemList;

    /// <summary>
    /// Intitializes a new instance of <see cref="BrowseFileScreen"/>.
    /// </summary>
    public BrowseFileScreen()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the current folder that will be browsed.
    /// </summary>
    public string CurrentFolder
    {
      get { return m_currentFolder; }
      set
      {
        // The folder is normalised to end in exactly one backslash. For example, "\My Documents/"
        // becomes "\My Documents\", and null or empty becomes "\". If GetFullPath throws, the
        // current folder is left unchanged.
        m_currentFolder = System.IO.Path.GetFullPath((value ?? string.Empty).
          TrimEnd('\\', '/') + "\\");

        // Raised even when the folder is unchanged, so setting it again refreshes the list.
        OnCurrentFolderChanged();
      }
    }

    /// <summary>
    /// Called after <see cref="CurrentFolder"/> has changed.
    /// </summary>
    protected virtual void OnCurrentFolderChanged()
    {
      UpdateList();
    }

    /// <summary>
    /// Gets the chosen file or <see cref="string.Empty"/>.
    /// </summary>
    public string SelectedFile
    {
      get
      {
        // Empty when nothing is focused or the focused entry is not a file.
        FileView fv = fileSystemList.FocusedItem as FileView;

        if (fv == null)
        {
          return string.Empty;
        }

        return fv.FullName;
      }
    }

    /// <summary>
    /// Gets the chosen folder or <see cref="string.Empty"/>.
    /// </summary>
    public string SelectedFolder
    {
      get
      {
        FolderView fv = fileSystemList.FocusedItem as FolderView;

        if (fv == null)
        {
          return string.Empty;
        }

        return fv.FullName;
      }
    }

    /// <summary>
    /// Updates the list displayed with folder and file names.
    /// </summary>
    private void UpdateList()
    {
      // ResumeUpdate is in the finally block so the list resumes updating even if filling it
      // throws.
      fileSystemList.SuspendUpdate();

      try
      {
        fileSystemList.Items.Clear();

        // Only the root "\" has length 1, so the root gets no parent entry. For example, "\My
        // Documents\" gets "\" as its parent.
        if (CurrentFolder.Length > 1)
        {
          fileSystemList.Items.Add(new ParentFolderView(Path.GetDirectoryName(
            CurrentFolder.TrimEnd('\\', '/'))));
        }

        // Folders are listed before files, each group sorted on its own. A folder that cannot be
        // read still shows its parent entry; if listing the folders throws, the files are still
        // tried.
        try
        {
          string[] folders = Directory.GetDirectories(CurrentFolder);
          Array.Sort(folders);

          foreach (string folder in folders)
          {
            fileSystemList.Items.Add(new FolderView(folder));
          }
        }
        catch { }

        try
        {
          string[] files = Directory.GetFiles(CurrentFolder);
          Array.Sort(files);

          foreach (string file in files)
          {
            fileSystemList.Items.Add(new FileView(file));
          }
        }
        catch { }
      }
      finally
      {
        fileSystemList.ResumeUpdate();
      }
    }

    /// <summary>
    /// The caller reads SelectedFile or SelectedFolder after the screen closes. Either one is empty
    /// if the focused entry is not of that kind.
    /// </summary>
    private void selectMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(System.Windows.Forms.DialogResult.OK);
      }
    }

    private void cancelMenuItem_Click(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Host.HideScreen(System.Windows.Forms.DialogResult.Cancel);
      }
    }

    /// <summary>
    /// A folder entry navigates into that folder and keeps the screen open. A file entry closes the
    /// screen with OK.
    /// </summary>
    private void fileSystemList_ItemClick(object sender, ItemEventArgs args)
    {
      BaseFolderView bfv = args.Item as BaseFolderView;

      if (bfv == null)
      {
        FileView fv = args.Item as FileView;

        if (fv != null)
        {
          // SelectedFile reads FocusedItem, so the clicked file is focused before the screen
          // closes.
          fileSystemList.FocusedItem = fv;

          if (Host != null)
          {
            Host.HideScreen(System.Windows.Forms.DialogResult.OK);
          }
        }
      }
      else
      {
        CurrentFolder = bfv.FullName;
      }
    }

    #region IScreen Members

    private void AnyControl_GotFocus(object sender, EventArgs e)
    {
      if (Host != null)
      {
        Program.ToggleInputPanelIf(Host.MainForm.MainInputPanel, false);
      }
    }

    /// <summary>
    /// Gets whether child dialogs are auto-docked with available space
    /// when full docking is not used. Implements <see cref="IScreen.AutoDock"/>.
    /// </summary>
    public bool AutoDock
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the <see cref="Control"/> for this instance.
    /// Implements <see cref="IScreen.Control"/>.
    /// </summary>
    public System.Windows.Forms.Control Control
    {
      get { return this; }
    }

    /// <summary>
    /// Gets the desired control focus when the screen is shown.
    /// Implements <see cref="IScreen.DefaultFocus"/>.
    /// </summary>
    public System.Windows.Forms.Control DefaultFocus
    {
      get { return fileSystemList; }
    }

    /// <summary>
    /// Gets the owning <see cref="IScreenHost"/> of <see cref="IScreen"/>.
    /// </summary>
    public IScreenHost Host { get; set; }

    /// <summary>
    /// Gets the <see cref="MainMenu"/> for the screen. Implements
    /// <see cref="IScreen.Menu"/>.
    /// </summary>
    public System.Windows.Forms.MainMenu Menu
    {
      get { return mainMenu; }
    }

    /// <summary>
    /// Gets the title for the screen. Implements <see cref="IScreen.Title"/>.
    /// </summary>
    public string Title
    {
      get { return "slimPASSWORDS"; }
    }

    /// <summary>
    /// Called before the screen is hidden and returns whether
    /// it can be closed. Implements <see cref="IScreen.Hiding"/>.
    /// </summary>
    public bool Hiding(System.Windows.Forms.DialogResult result)
    {
      // The screen can always be closed.
      return true;
    }

    /// <summary>
    /// Called when a child screen is hidden with a specified dialog result.
    /// Implements <see cref="IScreen.HidingChild"/>.
    /// </summary>
    public void HidingChild(IScreen child, System.Windows.Forms.DialogResult result)
    {
    }

    /// <summary>
    /// Called after the screen is show. Implements <see cref="IScreen.Showing"/>.
    /// </summary>
    public void Showing()
    {
      // Refills the list on every show, so files created or removed since it was last shown
      // appear.
      UpdateList();
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mainMenu = new System.Windows.Forms.MainMenu();
      this.selectMenuItem = new System.Windows.Forms.MenuItem();
      this.cancelMenuItem = new System.Windows.Forms.MenuItem();
      this.fileSystemList = new AlneNex.Windows.Forms.Mobile.TemplatedList();
      this.SuspendLayout();
      // 
      // mainMenu
      // 
      this.mainMenu.MenuItems.Add(this.selectMenuItem);
      this.mainMenu.MenuItems.Add(this.cancelMenuItem);
      // 
      // selectMenuItem
      // 
      this.selectMenuItem.Text = "Select";
      this.selectMenuItem.Click += new System.EventHandler(this.selectMenuItem_Click);
      // 
      // cancelMenuItem
      // 
      this.cancelMenuItem.Text = "Cancel";
      this.cancelMenuItem.Click += new System.EventHandler(this.cancelMenuItem_Click);
      // 
      // fileSystemList
      // 
      this.fileSystemList.AllowSliding = false;
      this.fileSystemList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.fileSystemList.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.fileSystemList.ForeColor = System.Drawing.Color.White;
      this.fileSystemList.Location = new System.Drawing.Point(3, 3);
      this.fileSystemList.Name = "fileSystemList";
      this.fileSystemList.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.fileSystemList.ScrollBarColor = System.Drawing.Color.FromArgb(0, 68, 102);
      this.fileSystemList.ShowScrollbar = true;
      this.fileSystemList.Size = new System.Drawing.Size(234, 234);
      this.fileSystemList.TabIndex = 0;
      this.fileSystemList.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
      this.fileSystemList.ItemClick += new AlneNex.Windows.Forms.Mobile.ItemEventHandler(this.fileSystemList_ItemClick);
      // 
      // BrowseFileScreen
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
      this.Controls.Add(this.fileSystemList);
      this.ForeColor = System.Drawing.Color.White;
      this.Name = "BrowseFileScreen";
      this.Size = new System.Drawing.Size(240, 240);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
