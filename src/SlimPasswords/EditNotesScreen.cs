/*
 * Lets the user edit a URL and free-form notes inside a screen host, with the initial text
 * supplied through the two-argument constructor. Accept and Cancel in the screen's menu ask the
 * host to hide it with OK or Cancel. The Url and Notes properties read the text boxes directly.
 * When either text box gains focus, the host's input panel is toggled according to whether the
 * focused control is a TextBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
	public class EditNotesScreen: UserControl, IScreen
	{
	    private IContainer components;
		private MainMenu mainMenu;
		private MenuItem acceptMenuItem;
		private MenuItem cancelMenuItem;
	    private AutoSelectTextBox notesTextBox;
	    private Label notesLabel;
	    private AutoSelectTextBox urlTextBox;
	    private Label urlLabel;

		public EditNotesScreen()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		/// <summary>
		/// Chaining to this() runs InitializeComponent first, so the text boxes exist before they
		/// are filled.
		/// </summary>
		public EditNotesScreen(string url, string notes):
			this()
		{
			this.urlTextBox.Text = url;
			this.notesTextBox.Text = notes;
		}

		/// <summary>
		/// Returns the live text box content, so edits show up here whether the screen closed with
		/// OK or Cancel; only the result passed to the host tells them apart.
		/// </summary>
		public string Notes
		{
			get
			{
				return this.notesTextBox.Text;
			}
		}

		public string Url
		{
			get
			{
				return this.urlTextBox.Text;
			}
		}

		/// <summary>
		/// Both menu handlers do nothing while no host is attached.
		/// </summary>
		private void acceptMenuItem_Click(object sender, EventArgs e)
		{
			if (this.Host != null)
			{
				this.Host.HideScreen(DialogResult.OK);
			}
		}

		private void cancelMenuItem_Click(object sender, EventArgs e)
		{
			if (this.Host != null)
			{
				this.Host.HideScreen(DialogResult.Cancel);
			}
		}

		/// <summary>
		/// Both text boxes share this handler, and the sender's type decides the input panel state.
		/// </summary>
		private void AnyControl_GotFocus(object sender, EventArgs e)
		{
			if (this.Host != null)
			{
				Program.ToggleInputPanelIf(this.Host.MainForm.MainInputPanel, sender is TextBox);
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

		/// <summary>
		/// The URL box takes first focus, matching its TabIndex 0 ahead of the notes box at 1.
		/// </summary>
		public Control DefaultFocus
		{
			get
			{
				return this.urlTextBox;
			}
		}

		public IScreenHost Host
		{
			get;
			set;
		}

		public MainMenu Menu
		{
			get
			{
				return this.mainMenu;
			}
		}

		public string Title
		{
			get
			{
				return "slimPASSWORDS - More";
			}
		}

		/// <summary>
		/// Hiding is never vetoed, for any result.
		/// </summary>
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
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.acceptMenuItem = new System.Windows.Forms.MenuItem();
            this.cancelMenuItem = new System.Windows.Forms.MenuItem();
            this.notesTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
            this.notesLabel = new System.Windows.Forms.Label();
            this.urlTextBox = new AlneNex.Windows.Forms.Mobile.AutoSelectTextBox();
            this.urlLabel = new System.Windows.Forms.Label();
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
            this.acceptMenuItem.Click += new System.EventHandler(this.acceptMenuItem_Click);
            // 
            // cancelMenuItem
            // 
            this.cancelMenuItem.Text = "Cancel";
            this.cancelMenuItem.Click += new System.EventHandler(this.cancelMenuItem_Click);
            // 
            // notesTextBox
            // 
            this.notesTextBox.AcceptsReturn = true;
            this.notesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.notesTextBox.BackColor = System.Drawing.Color.FromArgb(238, 238, 255);
            this.notesTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 17, 34);
            this.notesTextBox.Location = new System.Drawing.Point(3, 50);
            this.notesTextBox.Multiline = true;
            this.notesTextBox.Name = "notesTextBox";
            this.notesTextBox.Size = new System.Drawing.Size(234, 187);
            this.notesTextBox.TabIndex = 1;
            this.notesTextBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
            // 
            // notesLabel
            // 
            this.notesLabel.ForeColor = System.Drawing.Color.FromArgb(204, 204, 221);
            this.notesLabel.Location = new System.Drawing.Point(3, 33);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new System.Drawing.Size(234, 20);
            this.notesLabel.Text = "Notes:";
            // 
            // urlTextBox
            // 
            this.urlTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.urlTextBox.BackColor = System.Drawing.Color.FromArgb(238, 238, 255);
            this.urlTextBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.urlTextBox.ForeColor = System.Drawing.Color.FromArgb(0, 17, 34);
            this.urlTextBox.Location = new System.Drawing.Point(59, 3);
            this.urlTextBox.Name = "urlTextBox";
            this.urlTextBox.Size = new System.Drawing.Size(178, 21);
            this.urlTextBox.TabIndex = 0;
            this.urlTextBox.GotFocus += new System.EventHandler(this.AnyControl_GotFocus);
            // 
            // urlLabel
            // 
            this.urlLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.urlLabel.ForeColor = System.Drawing.Color.FromArgb(204, 204, 221);
            this.urlLabel.Location = new System.Drawing.Point(3, 4);
            this.urlLabel.Name = "urlLabel";
            this.urlLabel.Size = new System.Drawing.Size(50, 20);
            this.urlLabel.Text = "URL:";
            // 
            // EditNotesScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(0, 17, 34);
            this.Controls.Add(this.urlTextBox);
            this.Controls.Add(this.urlLabel);
            this.Controls.Add(this.notesTextBox);
            this.Controls.Add(this.notesLabel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "EditNotesScreen";
            this.Size = new System.Drawing.Size(240, 240);
            this.ResumeLayout(false);
        }

		#endregion
	}
}
