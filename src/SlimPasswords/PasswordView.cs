/*
 * Builds the list entry for one password. The top row shows an optional category prefix and the
 * title, followed by one small line in the discreet color for each of user name, email and web
 * address that is present. Inactive items also draw their category and title in the discreet
 * color. Item keeps the source entry.
 */
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal class PasswordView : FieldItemView {
        public PasswordView(PasswordItem item) : base(new Field[0]) {
            this.Item = item;

            // Padding on both axes is a third of BaseHeight; for example, 30 gives 10.
            this.HorizontalPadding = this.VerticalPadding = ResourceCache.BaseHeight / 3;

            GroupField groupField = new GroupField(new Field[0]);
            groupField.Dock = DockStyle.Top;
            // The category is docked left, so the undocked title fills the rest of the same row.
            if(!string.IsNullOrEmpty(item.Category)) {
                groupField.Fields.Add(new TextField(item.Category + " : ") { Dock = DockStyle.Left, Alignment = ContentAlignmentEx.MiddleLeft, ForeColor = item.Active ? Program.CurrentTheme.AlternateColor : Program.CurrentTheme.DiscreetColor });
            }
            groupField.Fields.Add(new TextField(item.Title) { Alignment = ContentAlignmentEx.MiddleLeft, ForeColor = item.Active ? Program.CurrentTheme.PrimaryColor : Program.CurrentTheme.DiscreetColor });
            this.Fields.Add(groupField);

            if(!string.IsNullOrEmpty(item.UserName)) {
                this.Fields.Add(new TextField(item.UserName) { Dock = DockStyle.Top, Alignment = ContentAlignmentEx.MiddleLeft, ForeColor = Program.CurrentTheme.DiscreetColor, Font = Program.CurrentTheme.SmallFont });
            }
            if(!string.IsNullOrEmpty(item.Email)) {
                this.Fields.Add(new TextField(item.Email) { Dock = DockStyle.Top, Alignment = ContentAlignmentEx.MiddleLeft, ForeColor = Program.CurrentTheme.DiscreetColor, Font = Program.CurrentTheme.SmallFont });
            }
            if(!string.IsNullOrEmpty(item.UrlAddress)) {
                this.Fields.Add(new TextField(item.UrlAddress) { Dock = DockStyle.Top, Alignment = ContentAlignmentEx.MiddleLeft, ForeColor = Program.CurrentTheme.DiscreetColor, Font = Program.CurrentTheme.SmallFont });
            }
        }

        public PasswordItem Item {
            get;
            private set;
        }
    }
}
