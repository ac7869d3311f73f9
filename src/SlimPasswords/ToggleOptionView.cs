using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// An option row that flips its value when tapped.
  /// </summary>
  internal class ToggleOptionView : BooleanOptionView
  {
    public ToggleOptionView(string text, bool value)
      : this(text, value, false)
    {
    }

    /// <param name="wordWrap">Lets a long caption wrap onto the row's second line.</param>
    public ToggleOptionView(string text, bool value, bool wordWrap)
      : base(ResourceCache.GetClosestImage(ImageCache.FalseImages, ResourceCache.BaseHeight),
          ResourceCache.GetClosestImage(ImageCache.TrueImages, ResourceCache.BaseHeight), text, value)
    {
      WordWrap = wordWrap;
    }

    protected override bool OnClick()
    {
      Value = !Value;
      return true;
    }
  }
}
