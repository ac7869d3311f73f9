/*
 * Edits the minimized-window timeout in minutes, from 0 up to 10080 (seven days), and writes it to
 * settings only when Apply is called; a second caption text is passed alongside the format.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    internal class TimeOutOptionView : OptionUpDownView, IOptionView
    {
        public TimeOutOptionView()
            : base(Program.Settings.TimeOut,
                  0, 10080,
                  "Close if minimized for {0} minute{1}",
                  "Do not close if minimized")
        {
        }

        public void Apply()
        {
            Program.Settings.TimeOut = Value;
        }

        public void Cancel()
        {
        }
    }
}
