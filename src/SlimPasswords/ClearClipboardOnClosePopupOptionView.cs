/*
 * Shows the setting for clearing the clipboard when the popup closes as a toggle that starts from
 * Program.Settings. Only Apply writes it back; Cancel leaves the stored setting untouched.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal class ClearClipboardOnClosePopupOptionView : ToggleOptionView, IOptionView {
        public ClearClipboardOnClosePopupOptionView() : base("Clear the clipboard when closing the popup", Program.Settings.ClearClipboardOnClosePopup, true) { }

        public void Apply() {
            Program.Settings.ClearClipboardOnClosePopup = this.Value;
        }
        public void Cancel() {/*IGNORE*/}
    }
}
