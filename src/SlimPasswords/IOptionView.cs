/*
 * Declares the two calls every option view offers: Apply and Cancel.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
    interface IOptionView
    {
        void Apply();

        void Cancel();
    }
}
