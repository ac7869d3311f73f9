/*
 * A toggle seeded from the ShowPasswordByDefault setting; Apply writes the toggle's value back,
 * and Cancel leaves the setting as it was.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
  class ShowPasswordOptionView : ToggleOptionView, IOptionView {
    public ShowPasswordOptionView ():
      base ("Show password by default", Program.Settings.ShowPasswordByDefault) {
    }

    public void Apply () {
      Program.Settings.ShowPasswordByDefault = Value;
    }

    public void Cancel () {
    }
  }
}
