/*
 * Shows a bounded number with decrement and increment buttons at the right of its row, and
 * rewrites its text whenever the value moves. A press on a button starts a one-second timer.
 * Releasing before it fires steps the value by one; holding lets each tick step it by five every
 * 200 ms, clamped to MinValue and MaxValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    class UpDownView : ItemView
    {
        enum MouseDownPosition
        {
            Nowhere,
            Toggle,
            Decrement,
            Increment
        }

        public UpDownView(Image[] decrementImages, Image[] incrementImages, int value, int minValue, int maxValue, string textPattern, string zeroPattern)
            : base(string.Empty, ContentAlignmentEx.MiddleLeft, 2)
        {
            m_decrementImages = decrementImages;
            m_incrementImages = incrementImages;
            // Value is set before the bounds and is not clamped to them, so a start value outside
            // the range is shown as given.
            Value = value;
            MinValue = minValue;
            MaxValue = maxValue;
            TextPattern = textPattern ?? string.Empty;
            ZeroTextPattern = zeroPattern ?? string.Empty;
            m_repeatTimer.Interval = 1000;
            m_repeatTimer.Tick += new EventHandler(RepeatTimer_Tick);
            UpdateText();
        }

        public int MaxValue { get; private set; }

        public int MinValue { get; private set; }

        public string TextPattern { get; private set; }

        public int Value { get; private set; }

        public string ZeroTextPattern { get; private set; }

        protected override void DrawTopLayer(TemplatedPaintEventArgs e)
        {
            base.DrawTopLayer(e);

            e.Graphics.DrawImage(DecrementImage, DecrementRectangle, 0, 0, DecrementImage.Width, DecrementImage.Height, GraphicsUnit.Pixel, e.Attributes);
            e.Graphics.DrawImage(IncrementImage, IncrementRectangle, 0, 0, IncrementImage.Width, IncrementImage.Height, GraphicsUnit.Pixel, e.Attributes);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A press outside both buttons records Nowhere, so the release and any tick then
            // change nothing.
            m_position = DecrementRectangle.Contains(e.X, e.Y) ? MouseDownPosition.Decrement :
                IncrementRectangle.Contains(e.X, e.Y) ? MouseDownPosition.Increment : MouseDownPosition.Nowhere;

            if (m_position != MouseDownPosition.Nowhere)
            {
                m_repeatTimer.Interval = 1000;
                m_repeatTimer.Enabled = true;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            m_repeatTimer.Enabled = false;

            // An interval still at 1000 means no tick fired, so this was a short press and earns a
            // single step; after a hold, the ticks have already moved the value.
            if (m_repeatTimer.Interval == 1000)
            {
                if (m_position == MouseDownPosition.Decrement)
                {
                    // The release must land in the same button the press began on, and the step
                    // must stay within the bounds.
                    if (DecrementRectangle.Contains(e.X, e.Y) && (Value > MinValue))
                    {
                        --Value;
                        UpdateText();
                    }
                }
                else if (m_position == MouseDownPosition.Increment)
                {
                    if (IncrementRectangle.Contains(e.X, e.Y) && (Value < MaxValue))
                    {
                        ++Value;
                        UpdateText();
                    }
                }
            }
        }

        private void UpdateText()
        {
            // {0} is the value and {1} a plural suffix that is empty only for 1; with "{0}
            // day{1}", 1 gives "1 day" and 3 gives "3 days". The zero pattern is used only when
            // the value is 0 and that pattern is non-empty.
            Text = string.Format((Value != 0 || string.IsNullOrEmpty(ZeroTextPattern)) ?
                TextPattern : ZeroTextPattern, Value, (Value == 1) ? string.Empty : "s");
        }

        private void RepeatTimer_Tick(object sender, EventArgs e)
        {
            // After the first one-second tick, repeats come every 200 ms; mouse-down resets the
            // interval to 1000 for the next press.
            m_repeatTimer.Interval = 200;

            if (m_position == MouseDownPosition.Decrement)
            {
                // Steps of five are clamped, so from 3 with MinValue 0 one tick gives 0 rather
                // than -2.
                Value = Math.Max(Value - 5, MinValue);
                UpdateText();
            }
            else if (m_position == MouseDownPosition.Increment)
            {
                Value = Math.Min(Value + 5, MaxValue);
                UpdateText();
            }
        }

        private Image DecrementImage
        {
            get
            {
                // The image is chosen lazily, on first use once the control has a size, and then
                // kept; a later resize does not pick a new one.
                if (m_decrementImage == null)
                {
                    if (!ClientRectangle.IsEmpty)
                    {
                        // Buttons are 8 pixels shorter than the row; a 40-pixel row gives the image
                        // closest to 32 pixels.
                        m_decrementImage = ResourceCache.GetClosestImage(m_decrementImages, ClientRectangle.Height - 8);
                    }
                }
                return m_decrementImage;
            }
        }

        private Rectangle DecrementRectangle
        {
            get
            {
                // The decrement button sits left of the increment button with a LineHeight/2 gap.
                // With a right edge of 240, 32-pixel images and LineHeight 20, it spans x 156 to
                // 188 and the increment button starts at 198; both are centred vertically.
                int right = ClientRectangle.Right - DecrementImage.Width - IncrementImage.Width - LineHeight;
                return new Rectangle(right, ClientRectangle.Top + (ClientRectangle.Height - DecrementImage.Height) / 2, DecrementImage.Width, DecrementImage.Height);
            }
        }

        private Image IncrementImage
        {
            get
            {
                if (m_incrementImage == null)
                {
                    if (!ClientRectangle.IsEmpty)
                    {
                        m_incrementImage = ResourceCache.GetClosestImage(m_incrementImages, ClientRectangle.Height - 8);
                    }
                }
                return m_incrementImage;
            }
        }

        private Rectangle IncrementRectangle
        {
            get
            {
                // A margin of LineHeight/2 is left between the increment button and the right
                // edge.
                int right = ClientRectangle.Right - IncrementImage.Width - LineHeight / 2;
                return new Rectangle(right, ClientRectangle.Top + (ClientRectangle.Height - IncrementImage.Height) / 2, IncrementImage.Width, IncrementImage.Height);
            }
        }

        private Image[] m_decrementImages;

        private Image[] m_incrementImages;

        private Image m_decrementImage;

        private Image m_incrementImage;

        private Timer m_repeatTimer = new Timer();

        private MouseDownPosition m_position;
    }
}
