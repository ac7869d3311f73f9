/*
 * Builds list rows that show a caption and a value: the abstract base keeps the raw label and
 * value strings, and each subclass fills the inherited Fields collection with two TextFields
 * styled from the current theme. VerticalValueView either stacks the caption above a word-wrapped
 * value or puts the caption in a left column beside it. VerticalLinkView always stacks them and
 * underlines the value.
 */
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    /// <summary>
    /// Passes an empty field array so that each subclass adds its own fields in its constructor.
    /// </summary>
    internal abstract class BaseVerticalValueView : FieldItemView
    {
        public BaseVerticalValueView(string label, string value)
            : base(new Field[0])
        {
            this.Label = label;
            this.Value = value;
        }

        /// <summary>
        /// Kept as the unformatted strings; the displayed caption gets a colon appended separately.
        /// </summary>
        public string Label { get; protected set; }

        public string Value { get; protected set; }
    }

    internal class VerticalValueView : BaseVerticalValueView
    {
        public VerticalValueView(string label, string value)
            : this(label, value, false)
        {
        }

        /// <summary>
        /// Padding and margins scale with ResourceCache.BaseHeight; with a BaseHeight of 24, the
        /// padding is 12 and the caption margin is 6.
        /// </summary>
        public VerticalValueView(string label, string value, bool wordWrap)
            : base(label, value)
        {
            this.HorizontalPadding = this.VerticalPadding = ResourceCache.BaseHeight / 2;

            // Word wrap switches the layout: the caption docks to the top and the value fills the
            // space below and wraps, instead of sharing one line.
            if (wordWrap)
            {
                this.Fields.Add(new TextField(label + ":")
                {
                    Dock = DockStyle.Top,
                    Alignment = ContentAlignmentEx.Left,
                    ForeColor = Program.CurrentTheme.AlternateColor,
                    Font = Program.CurrentTheme.SmallFont,
                    Margin = ResourceCache.BaseHeight / 4
                });
                this.Fields.Add(new TextField(value)
                {
                    Dock = DockStyle.Fill,
                    Alignment = ContentAlignmentEx.Left,
                    WordWrap = true
                });
            }
            else
            {
                // The minimum width of a third of the primary screen's working area keeps value
                // columns lined up across rows with captions of different lengths.
                this.Fields.Add(new TextField(label + ":")
                {
                    Dock = DockStyle.Left,
                    Alignment = ContentAlignmentEx.Left,
                    MinimumWidth = (Screen.PrimaryScreen.WorkingArea.Width / 3),
                    ForeColor = Program.CurrentTheme.AlternateColor,
                    Font = Program.CurrentTheme.SmallFont
                });
                this.Fields.Add(new TextField(value)
                {
                    Dock = DockStyle.Fill,
                    Alignment = ContentAlignmentEx.Left
                });
            }
        }
    }

    internal class VerticalLinkView : BaseVerticalValueView
    {
        public VerticalLinkView(string label, string value)
            : base(label, value)
        {
            this.HorizontalPadding = this.VerticalPadding = ResourceCache.BaseHeight / 2;

            // Same stacked layout as the word-wrapped VerticalValueView, so a long value can wrap
            // under its caption.
            this.Fields.Add(new TextField(label + ":")
            {
                Dock = DockStyle.Top,
                Alignment = ContentAlignmentEx.Left,
                ForeColor = Program.CurrentTheme.AlternateColor,
                Font = Program.CurrentTheme.SmallFont,
                Margin = ResourceCache.BaseHeight / 4
            });
            this.Fields.Add(new TextField(value)
            {
                Dock = DockStyle.Fill,
                Alignment = ContentAlignmentEx.Left,
                Font = ResourceCache.GlobalResources.GetFont("tahoma", 9, FontStyle.Underline),
                WordWrap = true
            });
        }
    }
}
