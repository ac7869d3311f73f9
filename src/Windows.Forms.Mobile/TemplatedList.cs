/*
 * Lays out, paints and drives a scrolling list of rows, each painted over a template image picked
 * by its pressed or focused state. ItemViewCollection attaches each added row to its list and
 * calls UpdateLayout on every change. UpdateLayout measures rows with one shared off-screen
 * graphics, stacks their slots along the orientation and clamps the scroll offset. PlaceItems then
 * shifts each slot by that offset into the client rectangle that painting and hit testing use.
 * Mouse handlers turn a press into a tap, a scroll or a slide once a drag passes a threshold,
 * which raises ItemClick or ItemSlide, and SuspendUpdate and ResumeUpdate batch changes into one
 * layout.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// Keeps each held row's List pointing at the owning list and clears it when the row is replaced,
  /// removed or cleared, then lays out again so slots match the collection after every change.
  /// </summary>
  public class ItemViewCollection : Collection<ItemView>
  {
    private readonly TemplatedList m_owner;

    internal ItemViewCollection(TemplatedList owner)
    {
      m_owner = owner;
    }

    protected override void InsertItem(int index, ItemView item)
    {
      base.InsertItem(index, item);
      item.List = m_owner;
      m_owner.UpdateLayout();
    }

    protected override void SetItem(int index, ItemView item)
    {
      // The outgoing row is detached before the base call overwrites its place, while it can still
      // be reached by index.
      this[index].List = null;
      base.SetItem(index, item);
      item.List = m_owner;
      m_owner.UpdateLayout();
    }

    protected override void RemoveItem(int index)
    {
      this[index].List = null;
      base.RemoveItem(index);
      m_owner.UpdateLayout();
    }

    protected override void ClearItems()
    {
      // Rows are detached first because after the base clear they can no longer be enumerated.
      foreach (ItemView item in this)
      {
        item.List = null;
      }
      base.ClearItems();
      m_owner.UpdateLayout();
    }
  }

  /// <summary>
  /// A scrolling list of <see cref="ItemView"/> rows, each drawn over a template. A tap clicks a
  /// row, a vertical drag scrolls and a sideways drag slides the row.
  /// </summary>
  public class TemplatedList : TemplatedControl
  {
    /// <summary>
    /// What the current press has become: None until a drag passes DragThreshold, then Scroll or
    /// Slide until the button is released.
    /// </summary>
    private enum Gesture
    {
      None,
      Scroll,
      Slide
    }

    /// <summary>
    /// Pixels a drag must exceed, along or across the list, before a press stops counting as a tap.
    /// </summary>
    private const int DragThreshold = 8;

    /// <summary>
    /// One graphics, never drawn on, that every list measures its rows with.
    /// </summary>
    private static readonly Graphics s_measuringGraphics = Graphics.FromImage(new Bitmap(1, 1));

    private ItemView m_focusedItem;
    private ItemView m_pressedItem;
    /// <summary>
    /// Press point and scroll offset at mouse down; a scroll drag sets the offset relative to
    /// these, not to the previous move.
    /// </summary>
    private Point m_downPoint;
    private int m_downScroll;
    private Gesture m_gesture;
    /// <summary>
    /// Nesting depth of SuspendUpdate calls; layout runs only when it is zero.
    /// </summary>
    private int m_suspendCount;
    /// <summary>
    /// Scroll offset in pixels along the orientation, held between 0 and content length minus view
    /// length.
    /// </summary>
    private int m_scroll;
    private int m_contentLength;
    private int m_scrollBarWidth;

    public TemplatedList()
    {
      Items = new ItemViewCollection(this);
      AllowSliding = true;
      ShowScrollbar = true;
      BackgroundStretchHorizontally = BackgroundStretchVertically = true;
      Orientation = Orientation.Vertical;
      ScrollBarColor = Color.DarkGray;
      ScrollBarWidth = 8;
    }

    public event ItemEventHandler ItemClick;

    public event ItemSlideEventHandler ItemSlide;

    public ItemViewCollection Items { get; private set; }

    public bool AllowSliding { get; set; }

    public Orientation Orientation { get; set; }

    public bool ShowScrollbar { get; set; }

    public Color ScrollBarColor { get; set; }

    public int ScrollBarWidth
    {
      get { return m_scrollBarWidth; }
      set { m_scrollBarWidth = value; UpdateLayout(); }
    }

    public Image ScrollThumbPattern { get; set; }

    public int Momentum { get; set; }

    public bool BackgroundStretchHorizontally { get; set; }

    public bool BackgroundStretchVertically { get; set; }

    public Image BackgroundTemplate { get; set; }

    public ItemView FocusedItem
    {
      get { return m_focusedItem; }
      set
      {
        // The field is set even for null or a row not in Items; EnsureVisible only scrolls for a
        // held row.
        m_focusedItem = value;
        EnsureVisible(value);
        Invalidate();
      }
    }

    public void SuspendUpdate()
    {
      m_suspendCount++;
    }

    public void ResumeUpdate()
    {
      // An unmatched ResumeUpdate leaves the count at zero and still lays out.
      if (m_suspendCount > 0)
      {
        m_suspendCount--;
      }
      UpdateLayout();
    }

    private bool IsVertical
    {
      get { return Orientation == Orientation.Vertical; }
    }

    private int ViewLength
    {
      get { return IsVertical ? ClientSize.Height : ClientSize.Width; }
    }

    private bool ScrollBarShown
    {
      // Depends on m_contentLength, so it reflects the last completed layout.
      get { return ShowScrollbar && m_contentLength > ViewLength; }
    }

    protected override void OnTemplateMarginsChanged()
    {
      UpdateLayout();
    }

    /// <summary>
    /// The row's slot, margins included, as scrolled now.
    /// </summary>
    private Rectangle ScrolledSlot(ItemView item)
    {
      Rectangle slot = item.Slot;
      // Example: vertical list, slot at y 120, scroll 50, so the row is drawn at y 70.
      slot.Offset(IsVertical ? 0 : -m_scroll, IsVertical ? -m_scroll : 0);
      return slot;
    }

    /// <summary>
    /// Measures every row at its preferred size and places them one after another.
    /// </summary>
    internal void UpdateLayout()
    {
      // While suspended nothing is measured or invalidated; ResumeUpdate catches up.
      if (m_suspendCount > 0)
      {
        return;
      }
      // A focused row that was removed from Items is forgotten so it is neither drawn as focused
      // nor scrolled to.
      if (m_focusedItem != null && !Items.Contains(m_focusedItem))
      {
        m_focusedItem = null;
      }
      TemplatedPaintEventArgs args = CreateArgs(s_measuringGraphics);
      int horizontalMargins = TemplateLeftMargin + TemplateRightMargin;
      int verticalMargins = TemplateTopMargin + TemplateBottomMargin;
      // Pass 0 lays out without a scroll bar; only if the content then overflows does pass 1
      // repeat the layout with ScrollBarWidth taken off the cross axis, since narrower rows can
      // measure taller.
      for (int pass = 0; pass < 2; pass++)
      {
        // The bar is taken off the width in vertical lists and off the height in horizontal ones,
        // never along the scroll direction.
        int bar = pass == 1 ? ScrollBarWidth : 0;
        int width = Math.Max(0, ClientSize.Width - (IsVertical ? bar : 0));
        int height = Math.Max(0, ClientSize.Height - (IsVertical ? 0 : bar));
        int position = 0;
        foreach (ItemView item in Items)
        {
          if (IsVertical)
          {
            // Rows are measured inside the template margins, and the margins are then added back
            // to the slot. Example: width 240, bar 8, left and right margins 4 each, so the second
            // pass measures in 224 pixels.
            Rectangle working = new Rectangle(0, 0, Math.Max(0, width - horizontalMargins), height);
            Size size = item.Measure(args, working, Orientation);
            item.Slot = new Rectangle(0, position, width, size.Height + verticalMargins);
            position += item.Slot.Height;
          }
          else
          {
            Rectangle working = new Rectangle(0, 0, width, Math.Max(0, height - verticalMargins));
            Size size = item.Measure(args, working, Orientation);
            item.Slot = new Rectangle(position, 0, size.Width + horizontalMargins, height);
            position += item.Slot.Width;
          }
        }
        m_contentLength = position;
        if (!ScrollBarShown)
        {
          break;
        }
      }
      // Example: content 900, view 300, scroll 700 clamps to 600; content shorter than the view
      // gives a negative bound, which Max turns into 0.
      m_scroll = Math.Max(0, Math.Min(m_scroll, m_contentLength - ViewLength));
      PlaceItems(args);
      Invalidate();
    }

    /// <summary>
    /// Client rectangles come from slots plus the current scroll, so this has to run after every
    /// scroll change as well as after layout.
    /// </summary>
    private void PlaceItems(TemplatedPaintEventArgs args)
    {
      foreach (ItemView item in Items)
      {
        item.ClientRectangle = TemplateBounds(ScrolledSlot(item));
        item.Arrange(args);
      }
    }

    private void ScrollTo(int position)
    {
      // Same clamp as in UpdateLayout; an unchanged position skips placing and repainting.
      position = Math.Max(0, Math.Min(position, m_contentLength - ViewLength));
      if (position != m_scroll)
      {
        m_scroll = position;
        PlaceItems(CreateArgs(s_measuringGraphics));
        Invalidate();
      }
    }

    /// <summary>
    /// Scrolls by the least amount: a row above the view is aligned to its start, one below to its
    /// end. Example: view 300, scroll 0, slot 280 to 340 gives ScrollTo(40).
    /// </summary>
    private void EnsureVisible(ItemView item)
    {
      if (item == null || !Items.Contains(item))
      {
        return;
      }
      int start = IsVertical ? item.Slot.Top : item.Slot.Left;
      int end = IsVertical ? item.Slot.Bottom : item.Slot.Right;
      if (start < m_scroll)
      {
        ScrollTo(start);
      }
      else if (end > m_scroll + ViewLength)
      {
        ScrollTo(end - ViewLength);
      }
    }

    /// <summary>
    /// Tests the scrolled client rectangles and returns the first row that contains the point, or
    /// null.
    /// </summary>
    private ItemView ItemAt(Point point)
    {
      foreach (ItemView item in Items)
      {
        if (item.ClientRectangle.Contains(point))
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// The pressed template shows only while the press is still a tap, so a scrolling or sliding
    /// row reverts. The focused row uses FocusedAndSelected or Focused while the control has focus
    /// and Selected otherwise; any missing image falls back to Template.
    /// </summary>
    private Image TemplateFor(ItemView item)
    {
      Image template = null;
      if (item == m_pressedItem && m_gesture == Gesture.None)
      {
        template = PressedTemplate;
      }
      else if (item == m_focusedItem)
      {
        template = Focused ? (FocusedAndSelectedTemplate ?? FocusedTemplate) : SelectedTemplate;
      }
      return template ?? Template;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;
      graphics.Clear(BackColor);
      TemplatedPaintEventArgs args = CreateArgs(graphics);
      if (BackgroundTemplate != null)
      {
        args.DrawImage(BackgroundTemplate, new Rectangle(0, 0,
          BackgroundStretchHorizontally ? ClientSize.Width : BackgroundTemplate.Width,
          BackgroundStretchVertically ? ClientSize.Height : BackgroundTemplate.Height));
      }
      Rectangle view = ClientRectangle;
      foreach (ItemView item in Items)
      {
        Rectangle slot = ScrolledSlot(item);
        // Rows whose scrolled slot misses the client area are not painted.
        if (slot.IntersectsWith(view))
        {
          // The clip keeps a row's drawing inside its own slot and is reset before the next row.
          graphics.SetClip(slot);
          args.Template = TemplateFor(item);
          item.Paint(args);
          graphics.ResetClip();
        }
      }
      if (ScrollBarShown)
      {
        // Drawn after the rows so the bar lies on top of them.
        DrawScrollBar(args);
      }
      base.OnPaint(e);
    }

    private void DrawScrollBar(TemplatedPaintEventArgs args)
    {
      int length = ViewLength;
      // Thumb length is proportional to view over content, but never under ScrollBarWidth.
      // Example: view 300, content 900 gives 100; scroll 300 of a possible 600 gives a thumb start
      // of (300 - 100) * 300 / 600 = 100.
      int thumbLength = Math.Max(ScrollBarWidth, length * length / m_contentLength);
      int thumbStart = (length - thumbLength) * m_scroll / Math.Max(1, m_contentLength - length);
      Rectangle track = IsVertical
        ? new Rectangle(ClientSize.Width - ScrollBarWidth, 0, ScrollBarWidth, length)
        : new Rectangle(0, ClientSize.Height - ScrollBarWidth, length, ScrollBarWidth);
      Rectangle thumb = IsVertical
        ? new Rectangle(track.X, thumbStart, ScrollBarWidth, thumbLength)
        : new Rectangle(thumbStart, track.Y, thumbLength, ScrollBarWidth);
      using (Brush brush = new SolidBrush(ScrollBarColor))
      {
        args.Graphics.FillRectangle(brush, track);
      }
      if (ScrollThumbPattern != null)
      {
        args.DrawImage(ScrollThumbPattern, thumb);
      }
      else
      {
        args.Graphics.FillRectangle(SystemBrushes.ControlLight, thumb);
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      UpdateLayout();
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      UpdateLayout();
    }

    /// <summary>
    /// Every press restarts the gesture, records the start point and scroll and hit-tests the
    /// pressed row; the repaint shows its pressed template.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      Focus();
      m_downPoint = e.Location;
      m_downScroll = m_scroll;
      m_gesture = Gesture.None;
      m_pressedItem = ItemAt(e.Location);
      if (m_pressedItem != null)
      {
        m_pressedItem.MouseDown(e);
      }
      Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // Moves with the left button up are ignored, so hovering neither scrolls nor slides.
      if ((e.Button & MouseButtons.Left) == 0)
      {
        return;
      }
      int along = IsVertical ? e.Y - m_downPoint.Y : e.X - m_downPoint.X;
      int across = IsVertical ? e.X - m_downPoint.X : e.Y - m_downPoint.Y;
      if (m_gesture == Gesture.None)
      {
        // Scroll wins a tie: the along distance must pass the threshold and be at least the across
        // distance. Once a gesture is set it is kept until release.
        if (Math.Abs(along) > DragThreshold && Math.Abs(along) >= Math.Abs(across))
        {
          m_gesture = Gesture.Scroll;
          Invalidate();
        }
        else if (Math.Abs(across) > DragThreshold && AllowSliding && IsVertical && m_pressedItem != null)
        {
          m_gesture = Gesture.Slide;
          Invalidate();
        }
      }
      if (m_gesture == Gesture.Scroll)
      {
        // The content follows the finger. Example: pressed at scroll 100, dragged 50 up, so along
        // is -50 and ScrollTo(150).
        ScrollTo(m_downScroll - along);
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      ItemView item = m_pressedItem;
      // Cleared before any handler runs so the repaint no longer uses the pressed template.
      m_pressedItem = null;
      if (item == null)
      {
        Invalidate();
        return;
      }
      item.MouseUp(e);
      if (m_gesture == Gesture.Slide)
      {
        // The slide reports the whole offset from press to release, with its sign.
        OnItemSlide(item, new Point(e.X - m_downPoint.X, e.Y - m_downPoint.Y));
      }
      else if (m_gesture == Gesture.None && item.ClientRectangle.Contains(e.Location))
      {
        m_focusedItem = item;
        PerformClick(item);
      }
      m_gesture = Gesture.None;
      Invalidate();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      // The integer division runs first, so one notch of 120 scrolls three font heights and
      // smaller deltas scroll nothing; a positive delta scrolls toward the start.
      ScrollTo(m_scroll - e.Delta / 120 * 3 * Font.Height);
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Claiming arrows and Enter routes them to OnKeyDown instead of the form's own key handling.
      switch (keyData)
      {
        case Keys.Up:
        case Keys.Down:
        case Keys.Left:
        case Keys.Right:
        case Keys.Enter:
          return true;
      }
      return base.IsInputKey(keyData);
    }

    /// <summary>
    /// Up and Down move the focus; Enter clicks the focused row, and Left and Right slide it, for
    /// phones without a touch screen.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.Handled || Items.Count == 0)
      {
        return;
      }
      // With no focus the index is -1, so both next and previous land on the first row; both are
      // clamped at the ends.
      int index = m_focusedItem == null ? -1 : Items.IndexOf(m_focusedItem);
      Keys previous = IsVertical ? Keys.Up : Keys.Left;
      Keys next = IsVertical ? Keys.Down : Keys.Right;
      if (e.KeyCode == next)
      {
        FocusedItem = Items[Math.Min(Items.Count - 1, index + 1)];
        e.Handled = true;
      }
      else if (e.KeyCode == previous)
      {
        FocusedItem = Items[Math.Max(0, index - 1)];
        e.Handled = true;
      }
      else if (m_focusedItem != null && e.KeyCode == Keys.Enter)
      {
        PerformClick(m_focusedItem);
        e.Handled = true;
      }
      else if (m_focusedItem != null && AllowSliding && IsVertical && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))
      {
        int offset = m_focusedItem.ClientRectangle.Width / 2;
        OnItemSlide(m_focusedItem, new Point(e.KeyCode == Keys.Left ? -offset : offset, 0));
        e.Handled = true;
      }
    }

    /// <summary>
    /// Clicks <paramref name="item"/>: ItemClick is raised unless the item used the click itself.
    /// </summary>
    private void PerformClick(ItemView item)
    {
      // Click returning true means the row used the click and ItemClick is not raised.
      bool handled = item.Click();
      if (!handled)
      {
        ItemEventHandler handler = ItemClick;
        if (handler != null)
        {
          handler(this, new ItemEventArgs(item));
        }
      }
      // Lays out again so that rows changed by the click are measured anew.
      UpdateLayout();
    }

    private void OnItemSlide(ItemView item, Point offset)
    {
      ItemSlideEventHandler handler = ItemSlide;
      if (handler != null)
      {
        handler(this, new ItemSlideEventArgs(item, offset));
      }
    }
  }
}
