/*
 * Builds every image the program draws as a square bitmap filled with one solid colour, once, when
 * the class is first used. Each named set holds one bitmap per entry in SetSizes, in the same
 * order, so index 2 of any set is 32 by 32; the single images are all 16 by 16. Callers such as
 * ToggleOptionView pass a set and a height to ResourceCache.GetClosestImage.
 */
using System.Drawing;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// The program's images. The art is missing, so each one is a blank placeholder: a bitmap in one
  /// flat colour, with a colour of its own for each state. Image sets come in a few sizes.
  /// </summary>
  internal static class ImageCache
  {
    /// <summary>
    /// Must stay above the image fields. Static initializers run in textual order, and CreateSet
    /// reads this array, which would still be null if it were declared later.
    /// </summary>
    private static readonly int[] SetSizes = { 16, 24, 32, 48 };

    public static readonly Image[] PasswordFileImages = CreateSet(Color.FromArgb(0, 170, 85));
    public static readonly Image[] FileImages = CreateSet(Color.FromArgb(153, 153, 170));
    public static readonly Image[] FolderImages = CreateSet(Color.FromArgb(221, 187, 68));
    public static readonly Image[] ParentFolderImages = CreateSet(Color.FromArgb(204, 119, 34));
    public static readonly Image[] DecrementImages = CreateSet(Color.FromArgb(204, 68, 68));
    public static readonly Image[] IncrementImages = CreateSet(Color.FromArgb(68, 187, 68));
    public static readonly Image[] CloseImages = CreateSet(Color.FromArgb(221, 51, 51));
    public static readonly Image[] UpDownImages = CreateSet(Color.FromArgb(68, 136, 221));
    public static readonly Image[] GrayEyeImages = CreateSet(Color.FromArgb(102, 102, 119));
    public static readonly Image[] EyeImages = CreateSet(Color.FromArgb(238, 238, 255));
    public static readonly Image[] FalseImages = CreateSet(Color.FromArgb(68, 68, 85));
    public static readonly Image[] TrueImages = CreateSet(Color.FromArgb(85, 204, 255));

    public static readonly Image Button = Create(16, Color.FromArgb(0, 51, 85));
    public static readonly Image ButtonPressed = Create(16, Color.FromArgb(0, 102, 153));
    public static readonly Image Bubble = Create(16, Color.FromArgb(0, 34, 68));
    public static readonly Image BubbleFocused = Create(16, Color.FromArgb(0, 85, 119));
    public static readonly Image BubblePressed = Create(16, Color.FromArgb(0, 119, 170));
    public static readonly Image BubbleSelected = Create(16, Color.FromArgb(0, 51, 85));
    public static readonly Image ScrollThumb = Create(16, Color.FromArgb(0, 136, 187));

    public static Icon ApplicationIcon
    {
      // Returns the system's stock application icon rather than a bitmap from this class.
      get { return SystemIcons.Application; }
    }

    private static Image[] CreateSet(Color color)
    {
      Image[] images = new Image[SetSizes.Length];
      for (int i = 0; i < images.Length; i++)
      {
        images[i] = Create(SetSizes[i], color);
      }
      return images;
    }

    private static Image Create(int size, Color color)
    {
      // The Graphics is disposed after filling; the bitmap itself is returned and held in a static
      // field.
      Bitmap bitmap = new Bitmap(size, size);
      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        graphics.Clear(color);
      }
      return bitmap;
    }
  }
}
