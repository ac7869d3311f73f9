/*
 * Shows an options list whose rows are rebuilt each time Showing runs, so the option rows shown
 * here read the current settings when they are created. Hiding applies every IOptionView row on OK
 * and cancels them otherwise. The Accept and Cancel menu items ask the host to hide the screen
 * with the matching result. When a child screen is reported closing with OK, the password scheme
 * summary rows refresh their fields.
 */
using AlneNex.Windows.Forms.Mobile;
using System;
using System.Windows.Forms;

namespace AlneNex.SlimPasswords {
    public class OptionsScreen : UserControl, IScreen {
        public OptionsScreen() {
            InitializeComponent();
        }

        #region IScreen

        public bool AutoDock {
            get {
                return true;
            }
        }

        public Control Control {
            get {
                return this;
            }
        }

        public Control DefaultFocus {
            get {
                return optionsList;
            }
        }

        public IScreenHost Host {
            get;
            set;
        }

        public MainMenu Menu {
            get {
                return mainMenu;
            }
        }

        public string Title {
            get {
                return "slimPASSWORDS - Options";
            }
        }

        /// <summary>
        /// Any result other than OK cancels the rows, and rows that are not IOptionView are skipped
        /// either way. True is returned for every result.
        /// </summary>
        public bool Hiding(DialogResult result) {
            if(result == DialogResult.OK) {
                foreach(ItemView view in optionsList.Items) {
                    IOptionView option = view as IOptionView;
                    if(option != null) {
                        option.Apply();
                    }
                }
            } else {
                foreach(ItemView view in optionsList.Items) {
                    IOptionView option = view as IOptionView;
                    if(option != null) {
                        option.Cancel();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Only PasswordSchemeSummaryView rows react, and only on OK, so a cancelled child leaves
        /// the summary unchanged.
        /// </summary>
        public void HidingChild(IScreen child, DialogResult result) {
            if(result == DialogResult.OK) {
                foreach(ItemView view in optionsList.Items) {
                    PasswordSchemeSummaryView summary = view as PasswordSchemeSummaryView;
                    if(summary != null) {
                        summary.UpdateFields();
                    }
                }
            }
        }

        public void Showing() {
            UpdateOptions();
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Other

        /// <summary>
        /// Clearing first stops repeated Showing calls from stacking duplicate rows, and the Add
        /// order is the display order. The summary row gets Host as it is at this moment.
        /// </summary>
        private void UpdateOptions() {
            optionsList.Items.Clear();
            optionsList.Items.Add(new AutoSearchOptionView());
            optionsList.Items.Add(new PasswordSchemeSummaryView(Host));
            optionsList.Items.Add(new CloseIfLockedOptionView());
            optionsList.Items.Add(new TimeOutOptionView());
            optionsList.Items.Add(new ShowPasswordOptionView());
            optionsList.Items.Add(new ClearClipboardOnClosePopupOptionView());
        }

        #endregion

        #endregion

        #region Event handlers

        /// <summary>
        /// Both menu handlers do nothing while Host is null, because the hide request goes through
        /// it.
        /// </summary>
        private void acceptMenuItem_Click(object sender, EventArgs e) {
            if(Host != null) {
                Host.HideScreen(DialogResult.OK);
            }
        }

        private void cancelMenuItem_Click(object sender, EventArgs e) {
            if(Host != null) {
                Host.HideScreen(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Passes false to Program.ToggleInputPanelIf for the main form's input panel whenever the
        /// options list gains focus, and does nothing when no host is set.
        /// </summary>
        private void AnyControl_GotFocus(object sender, EventArgs e) {
            if(Host != null) {
                Program.ToggleInputPanelIf(Host.MainForm.MainInputPanel, false);
            }
        }

        #endregion

        #region Windows Forms Designer generated code

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu;
        private MenuItem acceptMenuItem;
        private MenuItem cancelMenuItem;
        private TemplatedList optionsList;

        private void InitializeComponent() {
            this.mainMenu = new MainMenu();
            this.acceptMenuItem = new MenuItem();
            this.cancelMenuItem = new MenuItem();
            this.optionsList = new TemplatedList();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.acceptMenuItem);
            this.mainMenu.MenuItems.Add(this.cancelMenuItem);
            // 
            // acceptMenuItem
            // 
            this.acceptMenuItem.Text = "Accept";
            this.acceptMenuItem.Click += new EventHandler(acceptMenuItem_Click);
            // 
            // cancelMenuItem
            // 
            this.cancelMenuItem.Text = "Cancel";
            this.cancelMenuItem.Click += new EventHandler(cancelMenuItem_Click);
            // 
            // optionsList
            // 
            this.optionsList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                        | (AnchorStyles.Left | AnchorStyles.Right));
            this.optionsList.AllowSliding = false;
            this.optionsList.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
            this.optionsList.BackgroundStretchHorizontally = true;
            this.optionsList.BackgroundStretchVertically = true;
            this.optionsList.BackgroundTemplate = null;
            this.optionsList.ForeColor = System.Drawing.Color.White;
            this.optionsList.Location = new System.Drawing.Point(3, 3);
            this.optionsList.Name = "optionsList";
            this.optionsList.Orientation = Orientation.Vertical;
            this.optionsList.PressedTemplate = null;
            this.optionsList.ScrollBarColor = System.Drawing.Color.FromArgb(0, 68, 102);
            this.optionsList.ScrollThumbPattern = null;
            this.optionsList.SelectedTemplate = null;
            this.optionsList.ShowScrollbar = true;
            this.optionsList.Size = new System.Drawing.Size(234, 234);
            this.optionsList.TabIndex = 0;
            this.optionsList.Template = null;
            this.optionsList.Text = "imageBasedList1";
            this.optionsList.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.optionsList.GotFocus += new EventHandler(AnyControl_GotFocus);
            // 
            // OptionsScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
            this.Controls.Add(this.optionsList);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "OptionsScreen";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
