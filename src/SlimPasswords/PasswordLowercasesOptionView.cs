/*
 * Toggles whether the password scheme uses lowercase letters, seeded from settings; Apply writes
 * the toggle back, and Cancel changes nothing.
 */
using AlneNex.Utils;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal class PasswordLowercasesOptionView : ToggleOptionView, IOptionView {
        public PasswordLowercasesOptionView()
            : base("Use lowercase letters", Program.Settings.PasswordScheme.LowercaseLetters) {
        }

        #region IOptionView Members

        public void Apply() {
            Program.Settings.PasswordScheme.LowercaseLetters = Value;
        }

        public void Cancel() { }

        #endregion
    }
}
