/*
 * Edits the auto-update character count as a 0 to 20 up-down option seeded from settings; Apply
 * writes the value back, and Cancel leaves settings untouched.
 */
using AlneNex.Utils;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal class AutoSearchOptionView : OptionUpDownView, IOptionView {
        public AutoSearchOptionView()
            : base(Program.Settings.AutoUpdateCharCount, 0, 20, "Update list after {0} char{1}", "Do not auto update list") {
        }

        #region IOptionView Members

        public void Apply() {
            Program.Settings.AutoUpdateCharCount = Value;
        }

        public void Cancel() { }

        #endregion
    }
}
