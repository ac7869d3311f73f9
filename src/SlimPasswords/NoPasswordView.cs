/*
 * Shows a fixed, top-centred message that no password entry matched the query, and draws nothing
 * beneath the text.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    class NoPasswordView : ItemView
    {
        public NoPasswordView() : base("No password entry found\nmatching your query.", ContentAlignmentEx.TopCenter, 3)
        {
        }

        protected override void DrawBottomLayer(TemplatedPaintEventArgs e)
        {
        }
    }
}
