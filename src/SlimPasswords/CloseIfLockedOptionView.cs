/*
 * A toggle for the close-when-locked setting that starts from Program.Settings. Apply stores the
 * toggle's Value, and Cancel changes nothing.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal class CloseIfLockedOptionView : ToggleOptionView, IOptionView {
        public CloseIfLockedOptionView() : base("Close if device locked", Program.Settings.CloseIfLocked) { }

        public void Apply() {
            Program.Settings.CloseIfLocked = this.Value;
        }
        public void Cancel() {/*IGNORE*/}
    }
}
