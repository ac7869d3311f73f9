/*
 * Shows an option whose image follows a boolean: falseImage while false, trueImage while true.
 * Setting Value to a new value calls OnValueChanged, which swaps the image, and subclasses can
 * override it.
 */
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    class BooleanOptionView : ItemView
    {
        public BooleanOptionView(Image falseImage, Image trueImage, string text, bool value)
            : base(falseImage, ContentAlignmentEx.MiddleLeft, text, ContentAlignmentEx.MiddleLeft, 2)
        {
            this.m_falseImage = falseImage;
            this.m_trueImage = trueImage;
            // m_value starts false and the base already shows falseImage, so only a true value
            // triggers the swap here.
            this.Value = value;
        }

        public bool Value
        {
            get { return m_value; }
            set
            {
                if (m_value != value)
                {
                    m_value = value;
                    OnValueChanged();
                }
            }
        }

        protected virtual void OnValueChanged()
        {
            this.Image = m_value ? m_trueImage : m_falseImage;
        }

        protected override Size GetPreferredSize(TemplatedPaintEventArgs args, Rectangle workingRect, Orientation orientation)
        {
            try
            {
                return base.GetPreferredSize(args, workingRect, orientation);
            }
            finally
            {
                // This runs after the base result is taken, so an empty MaxImageSize becomes a
                // LineHeight square only for later measurements, not for the size returned now.
                if (MaxImageSize.IsEmpty)
                {
                    MaxImageSize = new Size(LineHeight, LineHeight);
                }
            }
        }

        private Image m_falseImage;
        private Image m_trueImage;
        private bool m_value;
    }
}
