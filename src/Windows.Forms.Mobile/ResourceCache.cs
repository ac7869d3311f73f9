using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// Sizes that follow the screen's density, and fonts shared by the whole program.
  /// </summary>
  public class ResourceCache
  {
    private static readonly ResourceCache s_globalResources = new ResourceCache();
    private readonly Dictionary<string, Font> m_fonts = new Dictionary<string, Font>();

    /// <summary>
    /// The height of one line of text at the screen's DPI.
    /// </summary>
    public static int BaseHeight
    {
      get { return Control.DefaultFont.Height; }
    }

    public static int BaseWidth
    {
      get { return Screen.PrimaryScreen.WorkingArea.Width; }
    }

    public static ResourceCache GlobalResources
    {
      get { return s_globalResources; }
    }

    public Font GetFont(string family, float size, FontStyle style)
    {
      string key = family.ToLowerInvariant() + "|" + size + "|" + style;
      Font font;
      if (!m_fonts.TryGetValue(key, out font))
      {
        font = new Font(family, size, style);
        m_fonts[key] = font;
      }
      return font;
    }

    /// <summary>
    /// Picks the image whose height is nearest to <paramref name="size"/>.
    /// </summary>
    public static Image GetClosestImage(Image[] images, int size)
    {
      Image closest = null;
      foreach (Image image in images)
      {
        if (closest == null || Math.Abs(image.Height - size) < Math.Abs(closest.Height - size))
        {
          closest = image;
        }
      }
      return closest;
    }

    /// <summary>
    /// Picks the image that best fits the smaller side of <paramref name="control"/>.
    /// </summary>
    public static Image GetClosestImage(Image[] images, Control control)
    {
      return GetClosestImage(images, Math.Min(control.Width, control.Height));
    }
  }

  /// <summary>
  /// The colours and fonts the views draw with.
  /// </summary>
  public abstract class Theme
  {
    public abstract Color PrimaryColor { get; }

    public abstract Color AlternateColor { get; }

    public abstract Color DiscreetColor { get; }

    public abstract Font NormalFont { get; }

    public abstract Font BoldFont { get; }

    public abstract Font SmallFont { get; }
  }
}
