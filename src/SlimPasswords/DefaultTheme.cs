using System.Drawing;
using AlneNex.Windows.Forms.Mobile;
using static AlneNex.Windows.Forms.Mobile.ResourceCache;
namespace AlneNex.SlimPasswords {
  /// <summary>
  /// Colours and fonts for the dark blue screens; Color.FromArgb with one int takes the alpha from
  /// the top byte, so the alternate and discreet colours are made opaque here.
  /// </summary>
  internal class DefaultTheme : Theme {
    public DefaultTheme () {}
    public override Color PrimaryColor {
      get { return Color.White; }
    }
    public override Color AlternateColor {
      // 0xCCCCDD is the same tint as the 204, 204, 221 labels, and 0x9999AA is a darker grey blue.
      get { return Color.FromArgb (255, Color.FromArgb (0xCCCCDD)); }
    }
    public override Color DiscreetColor {
      get { return Color.FromArgb (255, Color.FromArgb (0x9999AA)); }
    }
    public override System.Drawing.Font NormalFont {
      // Fonts come from the shared cache rather than being created on each get.
      get { return GlobalResources.GetFont ("tahoma", 9, FontStyle.Regular); }
    }
    public override System.Drawing.Font BoldFont {
      get { return GlobalResources.GetFont ("tahoma", 9, FontStyle.Bold); }
    }
    public override System.Drawing.Font SmallFont {
      get { return GlobalResources.GetFont ("tahoma", 8, FontStyle.Regular); }
    }
  }
}
