namespace AlneNex.SlimPasswords {
    partial class PasswordInfoForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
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
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordInfoForm));
            this.passwordInfoList = new AlneNex.Windows.Forms.Mobile.TemplatedList();
            this.closeButton = new AlneNex.Windows.Forms.Mobile.TemplatedButton();
            this.moveButton = new AlneNex.Windows.Forms.Mobile.TemplatedButton();
            this.infoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // passwordInfoList
            // 
            this.passwordInfoList.AllowSliding = false;
            this.passwordInfoList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordInfoList.BackgroundStretchHorizontally = true;
            this.passwordInfoList.BackgroundStretchVertically = true;
            this.passwordInfoList.BackgroundTemplate = null;
            this.passwordInfoList.FocusedAndSelectedTemplate = null;
            this.passwordInfoList.FocusedItem = null;
            this.passwordInfoList.FocusedTemplate = null;
            this.passwordInfoList.Location = new System.Drawing.Point(3, 3);
            this.passwordInfoList.Name = "passwordInfoList";
            this.passwordInfoList.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.passwordInfoList.PressedTemplate = null;
            this.passwordInfoList.ScrollBarColor = System.Drawing.Color.DarkGray;
            this.passwordInfoList.ScrollThumbPattern = null;
            this.passwordInfoList.SelectedTemplate = null;
            this.passwordInfoList.Size = new System.Drawing.Size(143, 35);
            this.passwordInfoList.TabIndex = 0;
            this.passwordInfoList.Template = null;
            this.passwordInfoList.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.passwordInfoList.ItemClick += new AlneNex.Windows.Forms.Mobile.ItemEventHandler(this.passwordInfoList_ItemClick);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.FocusedAndSelectedTemplate = null;
            this.closeButton.FocusedTemplate = null;
            this.closeButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.closeButton.Location = new System.Drawing.Point(148, 0);
            this.closeButton.Name = "closeButton";
            this.closeButton.PressedTemplate = null;
            this.closeButton.SelectedTemplate = null;
            this.closeButton.Size = new System.Drawing.Size(32, 32);
            this.closeButton.TabIndex = 1;
            this.closeButton.Template = null;
            this.closeButton.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // moveButton
            // 
            this.moveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.moveButton.FocusedAndSelectedTemplate = null;
            this.moveButton.FocusedTemplate = null;
            this.moveButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.moveButton.Location = new System.Drawing.Point(148, 33);
            this.moveButton.Name = "moveButton";
            this.moveButton.PressedTemplate = null;
            this.moveButton.SelectedTemplate = null;
            this.moveButton.Size = new System.Drawing.Size(32, 24);
            this.moveButton.TabIndex = 2;
            this.moveButton.Template = null;
            this.moveButton.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.moveButton.Click += new System.EventHandler(this.moveButton_Click);
            // 
            // infoLabel
            // 
            this.infoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.infoLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.infoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(221)))));
            this.infoLabel.Location = new System.Drawing.Point(3, 41);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(143, 16);
            // 
            // PasswordInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(17)))), ((int)(((byte)(34)))));
            this.ClientSize = new System.Drawing.Size(180, 57);
            this.ControlBox = false;
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.moveButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.passwordInfoList);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "PasswordInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private AlneNex.Windows.Forms.Mobile.TemplatedList passwordInfoList;
        private AlneNex.Windows.Forms.Mobile.TemplatedButton closeButton;
        private AlneNex.Windows.Forms.Mobile.TemplatedButton moveButton;
        private System.Windows.Forms.Label infoLabel;
    }
}
