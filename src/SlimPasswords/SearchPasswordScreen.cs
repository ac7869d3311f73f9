/*
 * Implements the main search screen: a search box, a result list built from the active store's
 * ranked strengths, and a menu that leads to other screens. UpdateList is the centre of the
 * screen. It asks the store to re-rank against the search text, lists entries up to a cut-off and
 * collapses the rest into one show-more entry. It runs on Enter, on the Search button, while
 * typing once the text reaches a set length, whenever the screen is shown, after a delete, and
 * after a child screen closes with OK. Child screens opened through Host report back in
 * HidingChild, which adds new items, saves the store and refreshes the list. Every handler that
 * opens another screen checks Host first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlneNex.SlimPasswords.Utils;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    /// <summary>
    /// UserControl that implements the main password search screen
    /// </summary>
    internal class SearchPasswordScreen : UserControl, IScreen
    {
        #region Private/Protected Members
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private AutoSelectTextBox searchTextBox;
        /// <summary>
        /// Holds PasswordView, ShowMoreView, NoPasswordStoreView or message entries, depending on
        /// what UpdateList found.
        /// </summary>
        private TemplatedList foundList;
        private MainMenu mainMenu;
        private MenuItem loadMenuItem;
        private MenuItem exitMenuItem;
        private TemplatedButton searchButton;
        private MenuItem addMenuItem;
        private MenuItem moreMenuItem;
        private MenuItem optionsMenuItem;
        private MenuItem aboutMenuItem;
        private MenuItem exitSeparatorMenuItem;
        private Label messageLabel;
        private MenuItem optionsSeparatorMenuItem;
        private MenuItem changePasswordMenuItem;

        /// <summary>
        /// With no store, the list shows only a prompt entry. Otherwise entries are taken in ranked
        /// order, and with search text present the first zero strength ends the scan.
        /// </summary>
        private void UpdateList()
        {
            // Suspended inside try/finally so the list resumes redrawing even if building it
            // throws.
            foundList.SuspendUpdate();

            try
            {
                foundList.Items.Clear();

                if (Program.ActiveStore == null)
                {
                    foundList.Items.Add(new NoPasswordStoreView());
                }
                else
                {
                    int count = 0;
                    int strength = 0;
                    List<PasswordItem> remainingItems = new List<PasswordItem>();

                    // Re-ranks the store's shared strength list in place; with empty text this
                    // only sorts by name, and the zero-strength cut below is skipped.
                    Program.ActiveStore.UpdateStrengths(searchTextBox.Text);

                    foreach (var item in Program.ActiveStore.Strengths)
                    {
                        // Incremented before the checks, so count is the 1-based position of the
                        // current entry.
                        count++;

                        if ((item.Strength == 0) && (searchTextBox.TextLength > 0))
                        {
                            break;
                        }
                        else
                        {
                            // The first 20 entries are always listed. Entries 21 to 40 are listed
                            // only while their strength is not lower than the previous entry's.
                            // From the first deferred entry on, every later entry is deferred too.
                            // Example: with 25 matches, the first 21 at strength 5 and the rest at
                            // 3, entries 1 to 21 are listed and entries 22 to 25 sit behind show
                            // more.
                            if ((remainingItems.Count > 0) ||
                                ((count > 20) && (item.Strength < strength)) ||
                                (count > 40))
                            {
                                remainingItems.Add(item.Item as PasswordItem);
                            }
                            else
                            {
                                foundList.Items.Add(new PasswordView(item.Item as PasswordItem));
                            }
                            // Remembered for the next entry's drop test.
                            strength = item.Strength;
                        }
                    }

                    // The not-found message needs search text; an open store with no items and an
                    // empty search leaves the list blank.
                    if ((foundList.Items.Count == 0) && (searchTextBox.TextLength > 0))
                    {
                        foundList.Items.Add(new FieldItemView(
                            new TextField("No password entry found matching your search criteria.")
                            {
                                Alignment = ContentAlignmentEx.Middle,
                                WordWrap = true,
                            }));
                    }
                    else if (remainingItems.Count > 0)
                    {
                        foundList.Items.Add(new ShowMoreView(remainingItems));
                    }
                }
            }
            finally
            {
                foundList.ResumeUpdate();
            }
        }

        /// <summary>
        /// Changing the main password needs an open store, so this menu item follows
        /// Program.ActiveStore.
        /// </summary>
        private void UpdateMenus()
        {
            changePasswordMenuItem.Enabled = Program.ActiveStore != null;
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
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.searchTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
            this.foundList = new AlneNex.Windows.Forms.Mobile.TemplatedList();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.addMenuItem = new System.Windows.Forms.MenuItem();
            this.moreMenuItem = new System.Windows.Forms.MenuItem();
            this.loadMenuItem = new System.Windows.Forms.MenuItem();
            this.optionsSeparatorMenuItem = new System.Windows.Forms.MenuItem();
            this.optionsMenuItem = new System.Windows.Forms.MenuItem();
            this.aboutMenuItem = new System.Windows.Forms.MenuItem();
            this.exitSeparatorMenuItem = new System.Windows.Forms.MenuItem();
            this.exitMenuItem = new System.Windows.Forms.MenuItem();
            this.searchButton = new AlneNex.Windows.Forms.Mobile.TemplatedButton();
            this.messageLabel = new System.Windows.Forms.Label();
            this.changePasswordMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            //
            // searchTextBox
            //
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.AutoCompleteMode = AlneNex.Windows.Forms.Mobile.AutoCompleteMode.None;
            this.searchTextBox.AutoCompleteSuggestions = null;
            this.searchTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(255)))));
            this.searchTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
            this.searchTextBox.InputMode = AlneNex.Windows.Forms.Mobile.SpecialInputMode.None;
            this.searchTextBox.Location = new System.Drawing.Point(3, 14);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(168, 21);
            this.searchTextBox.TabIndex = 0;
            this.searchTextBox.Watermark = "Search password...";
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            this.searchTextBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
            this.searchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.searchTextBox_KeyPress);
            //
            // foundList
            //
            this.foundList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.foundList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
            this.foundList.BackgroundStretchHorizontally = true;
            this.foundList.BackgroundStretchVertically = true;
            this.foundList.BackgroundTemplate = null;
            this.foundList.ForeColor = System.Drawing.Color.White;
            this.foundList.Location = new System.Drawing.Point(3, 41);
            this.foundList.Name = "foundList";
            this.foundList.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.foundList.PressedTemplate = null;
            this.foundList.ScrollBarColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(68)))), ((int)(((byte)(102)))));
            this.foundList.ScrollThumbPattern = null;
            this.foundList.SelectedTemplate = null;
            this.foundList.ShowScrollbar = true;
            this.foundList.Size = new System.Drawing.Size(234, 246);
            this.foundList.TabIndex = 2;
            this.foundList.Template = null;
            this.foundList.Text = "imageBasedList1";
            this.foundList.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.foundList.ItemSlide += new AlneNex.Windows.Forms.Mobile.ItemSlideEventHandler(this.foundList_ItemSlide);
            this.foundList.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
            this.foundList.ItemClick += new AlneNex.Windows.Forms.Mobile.ItemEventHandler(this.foundList_ItemClick);
            //
            // mainMenu
            //
            this.mainMenu.MenuItems.Add(this.addMenuItem);
            this.mainMenu.MenuItems.Add(this.moreMenuItem);
            this.addMenuItem.Text = "Add new";
            this.addMenuItem.Click += new System.EventHandler(this.addMenuItem_Click);
            //
            // moreMenuItem
            //
            this.moreMenuItem.MenuItems.Add(this.loadMenuItem);
            this.moreMenuItem.MenuItems.Add(this.changePasswordMenuItem);
            this.moreMenuItem.MenuItems.Add(this.optionsSeparatorMenuItem);
            this.moreMenuItem.MenuItems.Add(this.optionsMenuItem);
            this.moreMenuItem.MenuItems.Add(this.aboutMenuItem);
            this.moreMenuItem.MenuItems.Add(this.exitSeparatorMenuItem);
            this.moreMenuItem.MenuItems.Add(this.exitMenuItem);
            this.moreMenuItem.Text = "More...";
            //
            // loadMenuItem
            //
            this.loadMenuItem.Text = "Load or Create file";
            this.loadMenuItem.Click += new System.EventHandler(this.loadMenuItem_Click);
            //
            // optionsSeparatorMenuItem
            //
            this.optionsSeparatorMenuItem.Text = "-";
            //
            // optionsMenuItem
            //
            this.optionsMenuItem.Text = "Options";
            this.optionsMenuItem.Click += new System.EventHandler(this.optionsMenuItem_Click);
            //
            // aboutMenuItem
            //
            this.aboutMenuItem.Text = "About";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            //
            // exitSeparatorMenuItem
            //
            this.exitSeparatorMenuItem.Text = "-";
            //
            // exitMenuItem
            //
            this.exitMenuItem.Text = "Exit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            //
            // searchButton
            //
            this.searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.searchButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
            this.searchButton.ForeColor = System.Drawing.Color.White;
            this.searchButton.Location = new System.Drawing.Point(177, 3);
            this.searchButton.Name = "searchButton";
            this.searchButton.PressedTemplate = null;
            this.searchButton.SelectedTemplate = null;
            this.searchButton.Size = new System.Drawing.Size(60, 32);
            this.searchButton.TabIndex = 1;
            this.searchButton.Template = null;
            this.searchButton.Text = "Search";
            this.searchButton.TransparencyKey = System.Drawing.Color.Transparent;
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            this.searchButton.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
            //
            // messageLabel
            //
            this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.messageLabel.ForeColor = Color.White;
            this.messageLabel.Location = new System.Drawing.Point(3, 100);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(234, 187);
            this.messageLabel.TextAlign = ContentAlignment.TopCenter;
            this.messageLabel.Visible = false;
            //
            // changePasswordMenuItem
            //
            this.changePasswordMenuItem.Enabled = false;
            this.changePasswordMenuItem.Text = "Change main password";
            this.changePasswordMenuItem.Click += new System.EventHandler(this.changePasswordMenuItem_Click);
            //
            // SearchPasswordScreen
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.foundList);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.messageLabel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SearchPasswordScreen";
            this.Size = new System.Drawing.Size(240, 290);
            this.ResumeLayout(false);
        }

        #endregion
        #region Constructor(s)

        /// <summary>
        /// The button's text field is added after InitializeComponent because it copies the Text
        /// that the designer code sets.
        /// </summary>
        public SearchPasswordScreen()
        {
            InitializeComponent();

            this.searchButton.View.Fields.Add(new TextField(this.searchButton.Text)
                {
                    Alignment = ContentAlignmentEx.LeftMiddle,
                });
        }

        #endregion

        #region IScreen Members
        #region Properties

        /// <summary>
        /// Indicates that this screen wants to automatically fill the client area
        /// </summary>
        /// <remarks>This may be ignored on some platforms.</remarks>
        public bool AutoDock
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the control that represents this screen.
        /// </summary>
        public Control Control
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the control that should get the input focus when the screen is shown.
        /// </summary>
        public Control DefaultFocus
        {
            get
            {
                return searchTextBox;
            }
        }

        /// <summary>
        /// Gets or sets an object that manages this screen.
        /// </summary>
        /// <value>The host.</value>
        public IScreenHost Host { get; set; }

        /// <summary>
        /// Gets the main menu for this screen.
        /// </summary>
        public MainMenu Menu
        {
            get
            {
                return mainMenu;
            }
        }

        /// <summary>
        /// Gets the text to show in the title bar.
        /// </summary>
        public string Title
        {
            get
            {
                return "slimPASSWORDS - Search";
            }
        }

        /// <summary>
        /// Screen is hiding, whether showing another screen or closing. Return false to interrupt the process.
        /// </summary>
        public bool Hiding(DialogResult result)
        {
            // Always allows the screen to be left.
            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A child screen is hiding.
        /// </summary>
        /// <param name="child">The child.</param>
        public void HidingChild(IScreen child, DialogResult result)
        {
            // Only an OK result changes anything; any other result leaves the list as it was.
            if (result == DialogResult.OK)
            {
                EditPasswordItemScreen editScreen = child as EditPasswordItemScreen;

                if (editScreen != null)
                {
                    // A new item is added to the store only here, on OK; an edited existing item
                    // is just saved. Program.ActiveStore is used without a null check, because
                    // this screen opens edit screens only while a store is active.
                    if (editScreen.IsNew)
                    {
                        Program.ActiveStore.AddPasswordItem(editScreen.Item);
                    }
                    Program.SaveStore(Program.ActiveStore, Host);
                }

                // Runs for every child that closes with OK, not only edit screens, so the list and
                // menu reflect whatever store is now active.
                UpdateList();
                UpdateMenus();
            }
        }

        /// <summary>
        /// The screen is being shown.
        /// </summary>
        public void Showing()
        {
            // The list is rebuilt each time the screen becomes visible.
            UpdateList();
            UpdateMenus();
        }
        #endregion
        #endregion

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            // A setting of 0 or less turns live search off. With a setting of 3, typing "ab" does
            // nothing and "abc" refreshes the list; shortening the text below the threshold does
            // not refresh it.
            if ((Program.Settings.AutoUpdateCharCount > 0) &&
                (searchTextBox.Text.Length >= Program.Settings.AutoUpdateCharCount))
            {
                UpdateList();
            }
        }

        /// <summary>
        /// Handles the Click event of the loadMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void loadMenuItem_Click(object sender, EventArgs e)
        {
            if (Host != null)
            {
                // Pre-fills the selection screen with the last store used.
                Host.ShowScreen(new SelectStoreScreen
                    {
                        StoreFilename = Program.Settings.LastStore,
                    });
            }
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void searchTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter runs the search; marking the key handled stops the text box from processing it
            // itself.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                UpdateList();
            }
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            UpdateList();
        }

        private void foundList_ItemClick(object sender, ItemEventArgs args)
        {
            if (Host != null)
            {
                PasswordView passwordView = args.Item as PasswordView;

                if (passwordView != null)
                {
                    // Windows Mobile Standard gets the small layout of the item screen.
                    if (Platform.IsWindowsMobileStandard)
                    {
                        Host.ShowScreen(new PasswordItemScreenSmall(passwordView.Item));
                    }
                    else
                    {
                        Host.ShowScreen(new PasswordItemScreen(passwordView.Item));
                    }
                }
                else
                {
                    ShowMoreView showMoreView = args.Item as ShowMoreView;

                    if (showMoreView != null)
                    {
                        // The show-more entry is replaced in place by its deferred items, which
                        // are appended at the end without re-running the search.
                        foundList.SuspendUpdate();

                        try
                        {
                            foundList.Items.Remove(showMoreView);

                            foreach (var item in showMoreView.RemainingItems)
                            {
                                foundList.Items.Add(new PasswordView(item));
                            }
                        }
                        finally
                        {
                            foundList.ResumeUpdate();
                        }
                    }
                    else if (args.Item is NoPasswordStoreView)
                    {
                        Host.ShowScreen(new SelectStoreScreen
                        {
                            StoreFilename = Program.Settings.LastStore,
                        });
                    }
                }
            }
        }

        private void addMenuItem_Click(object sender, EventArgs e)
        {
            if ((Host != null) && (Program.ActiveStore != null))
            {
                // The new item is not added to the store here; HidingChild adds it only if the
                // edit screen closes with OK.
                Host.ShowScreen(new EditPasswordItemScreen(new PasswordItem(Program.ActiveStore), true));
            }
        }

        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            if (Host != null)
            {
                Host.ShowScreen(new OptionsScreen());
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            if (Host != null)
            {
                Host.ShowScreen(new AboutScreen());
            }
        }

        private void AnyControl_GotFocus(object sender, EventArgs e)
        {
            if (Host != null)
            {
                // The input panel toggle is driven by whether the focused control is a TextBox.
                Program.ToggleInputPanelIf(Host.MainForm.MainInputPanel, sender is TextBox);
            }
        }

        private void foundList_ItemSlide(object sender, ItemSlideEventArgs args)
        {
            if (Host != null)
            {
                PasswordView passwordView = args.Item as PasswordView;

                if (passwordView != null)
                {
                    Point offset = args.SlidingOffset;

                    // A leftward slide (negative X) asks to delete the entry; any other slide,
                    // including zero, opens the editor.
                    if (offset.X < 0)
                    {
                        if (MessageBox.Show(
                            string.Format("Do you really want to delete password entry '{0}'?", passwordView.Item.Title),
                            "Confirm",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            // The entry is deleted, saved and redisplayed only after the user
                            // answers Yes.
                            Program.ActiveStore.DeletePasswordItem(passwordView.Item);
                            Program.SaveStore(Program.ActiveStore, Host);
                            UpdateList();
                        }
                    }
                    else
                    {
                        // Opened as an existing item (false), so HidingChild saves it without
                        // adding it a second time.
                        Host.ShowScreen(new EditPasswordItemScreen(passwordView.Item, false));
                    }
                }
            }
        }

        private void changePasswordMenuItem_Click(object sender, EventArgs e)
        {
            if ((Host != null) && (Program.ActiveStore != null))
            {
                Host.ShowScreen(new ChangePasswordScreen(Program.ActiveStore));
            }
        }
    }
}
