// Stand-in for the phone's Microsoft.WindowsCE.Forms (a device API): the soft input panel. There is
// no on-screen keyboard here, so Enabled is only kept.
namespace Microsoft.WindowsCE.Forms
{
  public class InputPanel
  {
    public bool Enabled { get; set; }
  }
}
