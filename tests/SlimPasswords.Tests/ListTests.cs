/*
 * Builds TemplatedList instances directly, with no form, and checks tap, drag and key handling
 * through the ItemClick and ItemSlide events each list records. Gestures come from the Ui helpers
 * and key presses are sent by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

namespace AlneNex.SlimPasswords.Tests
{
  public class ListTests
  {
    /// <summary>
    /// A row whose click handler reports the click as used, so the list does not raise ItemClick
    /// for it.
    /// </summary>
    private class ConsumingView : ItemView
    {
      public int Clicks;

      public ConsumingView() : base("consumes", ContentAlignmentEx.MiddleLeft, 2) { }

      protected override bool OnClick()
      {
        Clicks++;
        return true;
      }
    }

    private static TemplatedList NewList(List<ItemView> clicked, List<Point> slides)
    {
      // A 240 by 300 list whose events append to the given lists.
      TemplatedList list = new TemplatedList { Size = new Size(240, 300) };
      list.ItemClick += (sender, args) => clicked.Add(args.Item);
      list.ItemSlide += (sender, args) => slides.Add(args.SlidingOffset);
      return list;
    }

    [Fact]
    public void ClickRaisesItemClickUnlessTheItemConsumesIt()
    {
      List<ItemView> clicked = new List<ItemView>();
      TemplatedList list = NewList(clicked, new List<Point>());
      ItemView plain = new ItemView("plain", ContentAlignmentEx.MiddleLeft, 2);
      ConsumingView consuming = new ConsumingView();
      list.Items.Add(plain);
      list.Items.Add(consuming);

      Ui.Tap(list, plain);
      Ui.Tap(list, consuming);

      Assert.Equal(new[] { plain }, clicked);
      Assert.Equal(1, consuming.Clicks);
      // The rows are stacked along the list without overlapping.
      Assert.True(plain.ClientRectangle.Bottom <= consuming.ClientRectangle.Top);
    }

    [Fact]
    public void SidewaysDragSlidesWithItsSignAndVerticalDragOnlyScrolls()
    {
      List<ItemView> clicked = new List<ItemView>();
      List<Point> slides = new List<Point>();
      TemplatedList list = NewList(clicked, slides);
      // Thirty rows so the content is long enough to scroll.
      for (int i = 0; i < 30; i++)
      {
        list.Items.Add(new ItemView("row " + i, ContentAlignmentEx.MiddleLeft, 2));
      }
      ItemView first = list.Items[0];

      // Across 60 passes the threshold of 8 while along 2 does not, so this drag slides; its
      // offset stays negative.
      Ui.Drag(list, first, -60, 2);
      Ui.Drag(list, first, 60, 0);
      Assert.Equal(2, slides.Count);
      Assert.True(slides[0].X < 0);
      Assert.True(slides[1].X > 0);

      int top = first.ClientRectangle.Top;
      // A vertical drag on any row scrolls the whole list by the same 50 pixels and clicks
      // nothing.
      Ui.Drag(list, list.Items[5], 0, -50);
      Assert.Equal(top - 50, first.ClientRectangle.Top);
      Assert.Empty(clicked);

      // With sliding off the same sideways drag raises no slide.
      list.AllowSliding = false;
      Ui.Drag(list, first, -60, 0);
      Assert.Equal(2, slides.Count);
    }

    [Fact]
    public void KeysMoveTheFocusClickAndSlide()
    {
      List<ItemView> clicked = new List<ItemView>();
      List<Point> slides = new List<Point>();
      TemplatedList list = NewList(clicked, slides);
      list.Items.Add(new ItemView("first", ContentAlignmentEx.MiddleLeft, 2));
      list.Items.Add(new ItemView("second", ContentAlignmentEx.MiddleLeft, 2));
      // Control.OnKeyDown is protected, so it is called by reflection; dispatch still reaches the
      // list's override.
      System.Reflection.MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
      // Trace: Down focuses row 0, Down row 1, Down stays on row 1, Up goes back to row 0, Enter
      // clicks it and Left slides it by minus half its width.
      foreach (Keys key in new[] { Keys.Down, Keys.Down, Keys.Down, Keys.Up, Keys.Enter, Keys.Left })
      {
        keyDown.Invoke(list, new object[] { new KeyEventArgs(key) });
      }
      Assert.Same(list.Items[0], list.FocusedItem);
      Assert.Equal(new[] { list.Items[0] }, clicked);
      Assert.True(slides.Single().X < 0);
    }
  }
}
