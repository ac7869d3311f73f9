/*
 * Lays out and draws a row's fields in docking style. Each field measures itself, MeasureAll
 * totals the sizes of a list, and ArrangeAll hands each field a rectangle that its Draw later
 * fills. Top fields take full-width strips in turn. Left and Right fields then take columns of the
 * remaining height, and fields with any other Dock share what is left. GroupField nests the same
 * layout inside its own bounds, and ToggleField swaps the image that ImageField draws. Arrange
 * must run before Draw, because Draw paints into the Bounds that Arrange stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// A part of a <see cref="FieldItemView"/>. Fields docked Top are placed first, in the order
  /// added, then those docked Left, then Right; the others fill what is left.
  /// </summary>
  public abstract class Field
  {
    protected Field()
    {
      Alignment = ContentAlignmentEx.MiddleLeft;
    }

    public DockStyle Dock { get; set; }

    public ContentAlignmentEx Alignment { get; set; }

    /// <summary>
    /// The gap between a docked field and what is placed after it.
    /// </summary>
    public int Margin { get; set; }

    public int MinimumWidth { get; set; }

    public int MinimumHeight { get; set; }

    /// <summary>
    /// Set only by Arrange; it is an empty rectangle until the first layout.
    /// </summary>
    internal Rectangle Bounds { get; private set; }

    internal Size Measure(TemplatedPaintEventArgs e, int maxWidth)
    {
      // The width is clamped to at least 1, so the space left after wide side fields never reaches
      // GetSize as zero or negative. The minimums then raise the result.
      Size size = GetSize(e, Math.Max(1, maxWidth));
      return new Size(Math.Max(size.Width, MinimumWidth), Math.Max(size.Height, MinimumHeight));
    }

    internal abstract Size GetSize(TemplatedPaintEventArgs e, int maxWidth);

    internal abstract void Draw(TemplatedPaintEventArgs e);

    internal virtual void Arrange(TemplatedPaintEventArgs e, Rectangle bounds)
    {
      Bounds = bounds;
    }

    /// <summary>
    /// True for None, Fill and also Bottom, since Bottom gets no place of its own.
    /// </summary>
    private bool Fills
    {
      get { return Dock != DockStyle.Top && Dock != DockStyle.Left && Dock != DockStyle.Right; }
    }

    internal static Size MeasureAll(IList<Field> fields, TemplatedPaintEventArgs e, int maxWidth)
    {
      // top adds the heights and margins of Top fields, side adds the widths and margins of side
      // fields, and rest is the tallest side or fill field. Example: Top 100x20 margin 2, Left
      // 16x16 margin 4, fill 50x14 gives top 22, side 20, rest 16, so the size is (max(100, 70),
      // 38) = (100, 38).
      int top = 0, width = 0, side = 0, rest = 0, fill = 0;
      foreach (Field field in fields)
      {
        if (field.Dock == DockStyle.Top)
        {
          Size size = field.Measure(e, maxWidth);
          top += size.Height + field.Margin;
          width = Math.Max(width, size.Width);
        }
      }
      foreach (Field field in fields)
      {
        if (field.Dock == DockStyle.Left || field.Dock == DockStyle.Right)
        {
          // Each side field is offered only the width that earlier side fields have not used.
          Size size = field.Measure(e, maxWidth - side);
          side += size.Width + field.Margin;
          rest = Math.Max(rest, size.Height);
        }
      }
      foreach (Field field in fields)
      {
        if (field.Fills)
        {
          Size size = field.Measure(e, maxWidth - side);
          fill = Math.Max(fill, size.Width);
          rest = Math.Max(rest, size.Height);
        }
      }
      // Top fields stack, so their heights add. Side and fill fields sit next to one another below
      // them, so only the tallest one counts.
      return new Size(Math.Max(width, side + fill), top + rest);
    }

    internal static void ArrangeAll(IList<Field> fields, TemplatedPaintEventArgs e, Rectangle bounds)
    {
      foreach (Field field in fields)
      {
        if (field.Dock == DockStyle.Top)
        {
          // After each Top field the bounds shrink from the top. The Max(0) keeps the height from
          // going negative when the fields overflow.
          int height = field.Measure(e, bounds.Width).Height;
          field.Arrange(e, new Rectangle(bounds.X, bounds.Y, bounds.Width, height));
          bounds.Y += height + field.Margin;
          bounds.Height = Math.Max(0, bounds.Height - height - field.Margin);
        }
      }
      foreach (Field field in fields)
      {
        if (field.Dock == DockStyle.Left)
        {
          // A Left field is clamped to the remaining width, so it cannot extend past the bounds.
          int width = Math.Min(bounds.Width, field.Measure(e, bounds.Width).Width);
          field.Arrange(e, new Rectangle(bounds.X, bounds.Y, width, bounds.Height));
          bounds.X += width + field.Margin;
          bounds.Width = Math.Max(0, bounds.Width - width - field.Margin);
        }
      }
      foreach (Field field in fields)
      {
        if (field.Dock == DockStyle.Right)
        {
          int width = Math.Min(bounds.Width, field.Measure(e, bounds.Width).Width);
          // Right fields sit against the right edge and only the width shrinks, so each later
          // Right field lands to the left of the one before.
          field.Arrange(e, new Rectangle(bounds.Right - width, bounds.Y, width, bounds.Height));
          bounds.Width = Math.Max(0, bounds.Width - width - field.Margin);
        }
      }
      foreach (Field field in fields)
      {
        if (field.Fills)
        {
          // Every fill field gets the same remaining rectangle, so several fill fields overlap.
          field.Arrange(e, bounds);
        }
      }
    }
  }

  public class TextField : Field
  {
    private string m_text;

    public TextField(string text)
    {
      Text = text;
    }

    public string Text
    {
      get { return m_text; }
      set { m_text = value ?? string.Empty; }
    }

    /// <summary>
    /// Null draws with the list's font.
    /// </summary>
    public Font Font { get; set; }

    /// <summary>
    /// Empty draws with the list's colour.
    /// </summary>
    public Color ForeColor { get; set; }

    public bool WordWrap { get; set; }

    internal override Size GetSize(TemplatedPaintEventArgs e, int maxWidth)
    {
      Font font = Font ?? e.Font;
      // Empty text measures as one space, which CreateFormat's MeasureTrailingSpaces counts, so an
      // empty field still keeps a line's height.
      string text = m_text.Length == 0 ? " " : m_text;
      using (StringFormat format = TemplatedPaintEventArgs.CreateFormat(Alignment, WordWrap))
      {
        // Without word wrap the layout width is short.MaxValue, so the text measures on one line
        // at its full width.
        return Size.Ceiling(e.Graphics.MeasureString(text, font, WordWrap ? maxWidth : short.MaxValue, format));
      }
    }

    internal override void Draw(TemplatedPaintEventArgs e)
    {
      using (StringFormat format = TemplatedPaintEventArgs.CreateFormat(Alignment, WordWrap))
      using (Brush brush = new SolidBrush(ForeColor.IsEmpty ? e.ForeColor : ForeColor))
      {
        e.Graphics.DrawString(m_text, Font ?? e.Font, brush, Bounds, format);
      }
    }
  }

  public class ImageField : Field
  {
    public ImageField(Image image)
    {
      Image = image;
    }

    internal virtual Image Image { get; private set; }

    internal override Size GetSize(TemplatedPaintEventArgs e, int maxWidth)
    {
      return Image == null ? Size.Empty : Image.Size;
    }

    internal override void Draw(TemplatedPaintEventArgs e)
    {
      if (Image != null)
      {
        Size size = TemplatedPaintEventArgs.Fit(Image.Size, Bounds.Size);
        e.DrawImage(Image, TemplatedPaintEventArgs.Place(size, Bounds, Alignment));
      }
    }
  }

  /// <summary>
  /// An image field showing one of two images by its <see cref="Value"/>; the view flips it.
  /// </summary>
  public class ToggleField : ImageField
  {
    private readonly Image m_trueImage;

    public ToggleField(bool value, Image falseImage, Image trueImage)
      : base(falseImage)
    {
      Value = value;
      m_trueImage = trueImage;
    }

    public bool Value { get; set; }

    internal override Image Image
    {
      // When Value is false, this returns the false image passed to the base constructor.
      get { return Value ? m_trueImage : base.Image; }
    }
  }

  /// <summary>
  /// Fields placed inside the group's own bounds.
  /// </summary>
  public class GroupField : Field
  {
    public GroupField(params Field[] fields)
    {
      Fields = new List<Field>(fields);
    }

    public List<Field> Fields { get; private set; }

    internal override Size GetSize(TemplatedPaintEventArgs e, int maxWidth)
    {
      // A group measures as its own inner layout, using the same rules as a row.
      return MeasureAll(Fields, e, maxWidth);
    }

    internal override void Arrange(TemplatedPaintEventArgs e, Rectangle bounds)
    {
      base.Arrange(e, bounds);
      // The base call stores the group's rectangle first; the children are then laid out inside
      // it.
      ArrangeAll(Fields, e, bounds);
    }

    internal override void Draw(TemplatedPaintEventArgs e)
    {
      foreach (Field field in Fields)
      {
        field.Draw(e);
      }
    }
  }
}
