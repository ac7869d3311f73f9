/*
 * Shows the password scheme's uppercase-letter setting as a toggle seeded from the current
 * settings. Apply stores the toggle's value, and Cancel leaves the settings untouched.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    internal class PasswordUppercasesOptionView : ToggleOptionView, IOptionView
    {
        public PasswordUppercasesOptionView()
            : base("Use uppercase letters", Program.Settings.PasswordScheme.UppercaseLetters)
        {
        }

        public void Apply()
        {
            Program.Settings.PasswordScheme.UppercaseLetters = Value;
        }

        public void Cancel()
        {
        }
    }
}
