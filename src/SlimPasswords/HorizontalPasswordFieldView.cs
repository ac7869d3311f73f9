/*
 * Shows a label and value pair as two stacked text fields. The label, with a colon appended, sits
 * at the top in the theme's alternate color and small font. The value fills the remaining space.
 */
using System.Windows.Forms;

using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
	class HorizontalPasswordFieldView: FieldItemView
	{
		public HorizontalPasswordFieldView(string label, string value): base()
		{
			this.Label = label;
			this.Value = value;
			// Padding scales with BaseHeight, so a BaseHeight of 16 gives 8 horizontally and 4
			// vertically.
			this.HorizontalPadding = ResourceCache.BaseHeight / 2;
			this.VerticalPadding = ResourceCache.BaseHeight / 4;
			this.Fields.Add(
				new TextField(label + ":")
				{
					Dock = DockStyle.Top,
					Alignment = ContentAlignmentEx.TopLeft,
					ForeColor = Program.CurrentTheme.AlternateColor,
                    Font = Program.CurrentTheme.SmallFont
				});
			this.Fields.Add(
				new TextField(value)
				{
					Dock = DockStyle.Fill,
					Alignment = ContentAlignmentEx.MiddleLeft
				});
		}

		public string Label { get; private set; }
		public string Value { get; private set; }
	}
}
