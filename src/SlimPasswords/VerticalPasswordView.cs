/*
 * Shows a labelled password that starts masked or visible and can be flipped by tapping an eye
 * toggle on the right. A tap counts only when it is pressed and released on the eye field. The
 * view then swaps the text between the real value and a fixed eight-asterisk mask. It also sets a
 * flag that its next OnClick reports once to the base class and then clears, so that click is told
 * apart from an ordinary click on the view.
 */
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    internal class VerticalPasswordView : BaseVerticalValueView
    {
        #region Private/Protected Members

        private TextField m_passwordField;
        private ToggleField m_showPasswordField;

        private Field m_fieldDown;
        private bool m_cancelClick;

        #endregion

        public VerticalPasswordView(string password, bool showPassword)
            : base("Password", password)
        {
            // Padding is a third of the base height, e.g. 8 when BaseHeight is 24.
            HorizontalPadding = VerticalPadding = ResourceCache.BaseHeight / 3;

            this.Fields.Add(new TextField("Password:")
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Alignment = ContentAlignmentEx.BottomLeft,
                MinimumWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 3,
                ForeColor = Program.CurrentTheme.AlternateColor,
                Font = Program.CurrentTheme.SmallFont,
            });

            // Eye images are chosen near 5/3 of the base height (40 for a base height of 24); the
            // gray set is passed first and the coloured set second.
            this.Fields.Add(m_showPasswordField = new ToggleField(showPassword,
                ResourceCache.GetClosestImage(ImageCache.GrayEyeImages, ResourceCache.BaseHeight * 5 / 3),
                ResourceCache.GetClosestImage(ImageCache.EyeImages, ResourceCache.BaseHeight * 5 / 3))
            {
                Dock = System.Windows.Forms.DockStyle.Right,
                Alignment = ContentAlignmentEx.MiddleRight,
                MinimumHeight = ResourceCache.BaseHeight * 5 / 3,
            });

            // The mask has a fixed length, so it gives no hint of the password's length.
            this.Fields.Add(m_passwordField = new TextField(showPassword ? password : "********")
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Alignment = ContentAlignmentEx.BottomLeft,
            });
        }

        protected override bool OnClick()
        {
            try
            {
                // Returns the flag once; the finally block clears it even on this return, so the
                // next click starts unflagged.
                return m_cancelClick;
            }
            finally
            {
                m_cancelClick = false;
            }
        }

        protected override bool OnFieldDown(FieldMouseEventArgs args)
        {
            // A new press clears any stale flag and records which field the press started on.
            m_cancelClick = false;
            m_fieldDown = args.Field;
            return false;
        }

        protected override void OnFieldUp(FieldMouseEventArgs args)
        {
            // Both checks are needed: a press that starts on another field and ends on the eye
            // does not toggle.
            if (ReferenceEquals(args.Field, m_showPasswordField) &&
                ReferenceEquals(args.Field, m_fieldDown))
            {
                m_showPasswordField.Value = !m_showPasswordField.Value;
                m_passwordField.Text = m_showPasswordField.Value ? Value : "********";
                Invalidate();
                m_cancelClick = true;
            }
        }
    }
}
