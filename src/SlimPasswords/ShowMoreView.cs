using System.Collections.Generic;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// The last row of a list whose other items are held back; it carries them in their order.
  /// </summary>
  internal class ShowMoreView : ItemView
  {
    public ShowMoreView(List<PasswordItem> remainingItems)
      : base(string.Format("Show {0} more...", remainingItems.Count), ContentAlignmentEx.MiddleCenter, 2)
    {
      RemainingItems = remainingItems;
    }

    public IEnumerable<PasswordItem> RemainingItems { get; private set; }
  }
}
