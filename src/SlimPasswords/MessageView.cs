/*
 * Shows one message as a centered, word-wrapped text field, padded on all sides by half the base
 * height.
 */
using AlneNex.Windows.Forms.Mobile;
using System.Windows.Forms;

namespace AlneNex.SlimPasswords
{
	class MessageView : FieldItemView
	{
		public MessageView(string message)
			: base()
		{
			HorizontalPadding = VerticalPadding = ResourceCache.BaseHeight / 2;
			this.Fields.Add(
			new TextField(message)
			{
				 Dock = DockStyle.Top
				,Alignment = ContentAlignmentEx.MiddleCenter
				,Font = Program.CurrentTheme.SmallFont
				,WordWrap = true
			});
		}

		protected override void DrawBottomLayer(TemplatedPaintEventArgs e)
		{
			// Fills the bottom layer with the parent's back color, so the view's background
			// matches its container.
			e.Graphics.Clear(Parent.BackColor);
		}
	}
}
