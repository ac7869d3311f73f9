/*
 * Subclasses PasswordInfoView without adding behavior; the constructor passes label and text
 * unchanged to the base.
 */
using System.Windows.Forms;
using AlneNex.SlimControls;

namespace AlneNex.SlimPasswords
{
    class LinkPasswordInfoView : PasswordInfoView
    {
        public LinkPasswordInfoView(string label, string text) : base(label, text) { }
    }
}
