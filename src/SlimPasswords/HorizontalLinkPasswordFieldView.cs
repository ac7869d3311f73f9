/*
 * Subclasses the horizontal password field view and passes its label and value unchanged to the
 * base constructor.
 */
namespace AlneNex.SlimPasswords
{
    internal class HorizontalLinkPasswordFieldView : HorizontalPasswordFieldView
    {
        public HorizontalLinkPasswordFieldView(string label, string value) : base(label,value)
        {
        }
    }
}
