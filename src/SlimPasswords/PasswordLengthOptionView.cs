/*
 * Edits the generated password length through an up/down control, starting from the current scheme
 * length, within bounds 4 to 64, and saves the value only when Apply is called.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    internal class PasswordLengthOptionView : OptionUpDownView, IOptionView
    {
        public PasswordLengthOptionView()
            : base(Program.Settings.PasswordScheme.Length,
                  4, 64,
                  "Password length: {0}",
                  null)
        {
        }

        /// <summary>
        /// Writes to the shared settings only here, so Cancel has nothing to undo.
        /// </summary>
        public void Apply()
        {
            Program.Settings.PasswordScheme.Length = Value;
        }

        public void Cancel()
        {
        }
    }
}
