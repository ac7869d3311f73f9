/*
 * Shows the password scheme's digits setting as an on/off option. The toggle's value is written
 * back only when Apply is called, and Cancel changes nothing.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    internal class PasswordDigitsOptionView : ToggleOptionView, IOptionView
    {
        public PasswordDigitsOptionView()
            : base("Use digits", Program.Settings.PasswordScheme.Digits)
        {
        }

        public void Apply()
        {
            Program.Settings.PasswordScheme.Digits = Value;
        }

        public void Cancel()
        {
        }
    }
}
