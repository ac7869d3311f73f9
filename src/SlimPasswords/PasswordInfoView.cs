/*
 * Shows a piece of password information as a small label above its text, or as plain text when
 * there is no label. A null label is stored as empty, which selects the plain layout.
 */
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    class PasswordInfoView : ItemView
    {
        public PasswordInfoView(string label, string text) : base(text, 2)
        {
            Label = label ?? string.Empty;
        }

        public string Label { get; private set; }

        protected override Size GetPreferredSize(TemplatedPaintEventArgs args, Rectangle workingRect, Orientation orientation)
        {
            Size sz = base.GetPreferredSize(args, workingRect, orientation);
            // Half a line height of extra width is added to whatever the base measures.
            sz.Width += LineHeight / 2;
            return sz;
        }

        protected override void DrawTopLayer(TemplatedPaintEventArgs e)
        {
            Rectangle rc = ClientRectangle;
            rc.Inflate(-5, -2);

            if (string.IsNullOrEmpty(Label))
            {
                base.DrawTopLayer(e);
            }
            else
            {
                // The inset area is split in half: the label sits at the bottom of the top half
                // and the text at the top of the bottom half, so they meet in the middle. For a
                // 240 by 40 area at the origin, the halves start at y 2 and y 20, each 18 high.
                rc.Height /= 2;

                // These alignments are written onto e.StringFormat itself and are not restored
                // afterwards.
                e.StringFormat.Alignment = StringAlignment.Near;
                e.StringFormat.LineAlignment = StringAlignment.Far;
                e.Graphics.DrawString(Label, e.SmallFont, e.ForegroundBrush, rc, e.StringFormat);

                rc.Y += rc.Height;
                e.StringFormat.LineAlignment = StringAlignment.Near;
                e.Graphics.DrawString(Text, e.NormalFont, e.ForegroundBrush, rc, e.StringFormat);
            }
        }
    }
}
