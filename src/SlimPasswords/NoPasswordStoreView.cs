using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// The one row shown while no password store is loaded.
  /// </summary>
  internal class NoPasswordStoreView : ItemView
  {
    public NoPasswordStoreView()
      : base("No password store is loaded.\nTap here to load or create one.", ContentAlignmentEx.MiddleCenter, 3)
    {
    }
  }
}
