/*
 * Shows one password entry as a borderless topmost strip docked to the top or bottom edge of the
 * working area, listing its non-empty fields beside a close button and a button that flips the
 * strip between edges. Clicking a field copies its value and names it in the label; clicking the
 * web address copies the password and opens the address instead. Up and Down move the strip, F1,
 * F2 and F4 close it, and a display rotation re-docks it on its current edge. Program's timer is
 * off between OnLoad and OnClosed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal partial class PasswordInfoForm : Form {
        #region Private fields
        private PasswordItem m_item;
        private IScreenHost m_host;

        /// <summary>
        /// Watches display rotation for the life of the form; OnClosed detaches the handler and
        /// disposes it.
        /// </summary>
        private SystemState m_displayRotationState = new SystemState(SystemProperty.DisplayRotation);
        #endregion
        #region Constructors
        public PasswordInfoForm() {
            InitializeComponent();

            Program.UpdateTemplates(this.Controls);

            // Docks to the top first, which also sets the form size and the split between the two
            // buttons.
            MoveUp();

            this.closeButton.View.Fields.Add(new ImageField(ResourceCache.GetClosestImage(ImageCache.CloseImages, this.closeButton)) { Alignment = ContentAlignmentEx.MiddleCenter });

            this.moveButton.View.Fields.Add(new ImageField(ResourceCache.GetClosestImage(ImageCache.UpDownImages, this.moveButton)) { Alignment = ContentAlignmentEx.MiddleCenter });

            this.m_displayRotationState.Changed += this.DisplayRotationState_Changed;
        }

        /// <summary>
        /// Both arguments must be non-null. Fields that are null or empty get no list item, so the
        /// list can be empty. The web address uses the link view, which the click handler treats
        /// differently.
        /// </summary>
        public PasswordInfoForm(PasswordItem item, IScreenHost host)
            : this() {
            if(item == null) {
                throw new ArgumentNullException("item");
            }
            if(host == null) {
                throw new ArgumentNullException("host");
            }

            this.m_item = item;
            this.m_host = host;

            if(!string.IsNullOrEmpty(item.UserName)) {
                this.passwordInfoList.Items.Add(new HorizontalPasswordFieldView("Username", item.UserName));
            }
            if(!string.IsNullOrEmpty(item.Email)) {
                this.passwordInfoList.Items.Add(new HorizontalPasswordFieldView("Email", item.Email));
            }
            if(!string.IsNullOrEmpty(item.Password)) {
                this.passwordInfoList.Items.Add(new HorizontalPasswordFieldView("Password", item.Password));
            }
            if(!string.IsNullOrEmpty(item.UrlAddress)) {
                this.passwordInfoList.Items.Add(new HorizontalLinkPasswordFieldView("Web address", item.UrlAddress));
            }
        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e) {
            switch(e.KeyCode) {
                #region VK_UP
                case Keys.Up:
                    e.Handled = true;
                    this.MoveUp();
                    break;
                #endregion
                #region VK_DOWN
                case Keys.Down:
                    e.Handled = true;
                    this.MoveDown();
                    break;
                #endregion
                #region VK_SPECIAL_1, VK_SPECIAL_2, VK_SPECIAL4
                case Keys.F1:
                case Keys.F2:
                case Keys.F4:
                    e.Handled = true;
                    this.Close();
                    break;
                #endregion
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }
        protected override void OnLoad(EventArgs e) {
            Program.TimerOff();
            base.OnLoad(e);
        }
        protected override void OnClosed(EventArgs e) {
            if(Program.Settings.ClearClipboardOnClosePopup) {
                Clipboard.SetDataObject(string.Empty);
            }
            this.m_displayRotationState.Changed -= this.DisplayRotationState_Changed;
            this.m_displayRotationState.Dispose();
            Program.TimerOn();
            base.OnClosed(e);
        }


        /// <summary>
        /// The edge is decided from the old position: a Top equal to the working area's Top stays
        /// at the top, and any other Top counts as the bottom. MoveUp or MoveDown then recomputes
        /// position and size from the new working area.
        /// </summary>
        private void DisplayRotationState_Changed(object sender, ChangeEventArgs args) {
            if(this.Top == Screen.PrimaryScreen.WorkingArea.Top) {
                this.MoveUp();
            }
            else {
                this.MoveDown();
            }
        }

        private void MoveUp() {
            // For example, with working area Left 0 and Width 240 and BaseWidth 240, x is 24 and
            // width is 216, so the right edge meets the working area's right edge. With a label
            // height of 16, the height is 16 * 7 / 2 = 56.
            this.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Left + ResourceCache.BaseWidth / 10, Screen.PrimaryScreen.WorkingArea.Top);
            this.Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width - ResourceCache.BaseWidth / 10, this.infoLabel.Height * 7 / 2);

            // Each button gets half the form height, for example 28 and 28 out of 56, and
            // moveButton sits directly below closeButton.
            this.closeButton.Height = this.moveButton.Height = this.Height / 2;
            this.moveButton.Top = this.closeButton.Top + this.closeButton.Height;
        }

        private void MoveDown() {
            int height = this.infoLabel.Height * 7 / 2;
            // The bottom sits two label heights above the working area's bottom. For example,
            // Bottom 268, label 16 and height 56 give Top 268 - 56 - 32 = 180.
            this.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Left + ResourceCache.BaseWidth / 10, Screen.PrimaryScreen.WorkingArea.Bottom - height - this.infoLabel.Height * 2);
            this.Size = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width - ResourceCache.BaseWidth / 10, height);

            this.closeButton.Height = this.moveButton.Height = height / 2;
            this.moveButton.Top = this.closeButton.Top + this.closeButton.Height;
        }

        private void closeButton_Click(object sender, EventArgs e) {
            this.Close();
        }
        private void moveButton_Click(object sender, EventArgs e) {
            if(this.Top == Screen.PrimaryScreen.WorkingArea.Top) {
                this.MoveDown();
            }
            else {
                this.MoveUp();
            }
        }

        /// <summary>
        /// Opens the address in the browser; an address without a scheme gets http:// in front.
        /// </summary>
        internal static void OpenAddress(string address) {
            if(!string.IsNullOrEmpty(address)) {
                try {
                    Uri uri = null;
                    try {
                        uri = new Uri(address);
                    }
                    catch {/*IGNORE*/}

                    if(uri == null || string.IsNullOrEmpty(uri.Scheme)) {
                        address = "http://" + address;
                    }

                    Process.Start(address, string.Empty);
                }
                catch(Exception) {/*IGNORE*/}
            }
        }

        private void passwordInfoList_ItemClick(object sender, ItemEventArgs args) {
            HorizontalPasswordFieldView viewField = args.Item as HorizontalPasswordFieldView;
            // A link item copies the item's password, not the address, and clears the label before
            // opening the address. Items of any other type leave the clipboard and label
            // unchanged.
            if(viewField is HorizontalLinkPasswordFieldView) {
                Clipboard.SetDataObject(this.m_item.Password);

                this.infoLabel.Text = string.Empty;
                OpenAddress(viewField.Value);
            }
            else if(viewField != null) {
                Clipboard.SetDataObject(viewField.Value);

                this.infoLabel.Text = string.Format("{0} copied to clipboard", viewField.Label);
            }
        }
    }
}
