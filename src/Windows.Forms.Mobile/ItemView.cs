using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// Where content sits in its rectangle: one horizontal and one vertical part. A part left out is
  /// centred.
  /// </summary>
  [Flags]
  public enum ContentAlignmentEx
  {
    Left = 0x01,
    Center = 0x02,
    Right = 0x04,
    Top = 0x10,
    Vcenter = 0x20,
    Bottom = 0x40,
    Middle = Vcenter,
    TopLeft = Top | Left,
    TopCenter = Top | Center,
    MiddleLeft = Vcenter | Left,
    LeftMiddle = MiddleLeft,
    MiddleCenter = Vcenter | Center,
    CenterCenter = MiddleCenter,
    MiddleRight = Vcenter | Right,
    BottomLeft = Bottom | Left,
  }

  public delegate void ItemEventHandler(object sender, ItemEventArgs args);

  public delegate void ItemSlideEventHandler(object sender, ItemSlideEventArgs args);

  public class ItemEventArgs : EventArgs
  {
    public ItemEventArgs(ItemView item)
    {
      Item = item;
    }

    public ItemView Item { get; private set; }
  }

  public class ItemSlideEventArgs : ItemEventArgs
  {
    public ItemSlideEventArgs(ItemView item, Point slidingOffset)
      : base(item)
    {
      SlidingOffset = slidingOffset;
    }

    /// <summary>
    /// How far the item was dragged; a negative X is a slide to the left.
    /// </summary>
    public Point SlidingOffset { get; private set; }
  }

  /// <summary>
  /// What a view draws with: the list's or button's graphics, font, colour and colour key.
  /// </summary>
  public class TemplatedPaintEventArgs : EventArgs
  {
    internal TemplatedPaintEventArgs(Graphics graphics, Font font, Color foreColor, Color transparencyKey)
    {
      Graphics = graphics;
      Font = font;
      ForeColor = foreColor;
      Attributes = new ImageAttributes();
      if (!transparencyKey.IsEmpty && transparencyKey.A != 0)
      {
        Attributes.SetColorKey(transparencyKey, transparencyKey);
      }
    }

    public Graphics Graphics { get; private set; }

    public ImageAttributes Attributes { get; private set; }

    internal Font Font { get; private set; }

    internal Color ForeColor { get; private set; }

    /// <summary>
    /// The template behind the item being drawn, or null.
    /// </summary>
    internal Image Template { get; set; }

    internal static ContentAlignmentEx Horizontal(ContentAlignmentEx alignment)
    {
      ContentAlignmentEx part = alignment & (ContentAlignmentEx.Left | ContentAlignmentEx.Center | ContentAlignmentEx.Right);
      return part == 0 ? ContentAlignmentEx.Center : part;
    }

    internal static ContentAlignmentEx Vertical(ContentAlignmentEx alignment)
    {
      ContentAlignmentEx part = alignment & (ContentAlignmentEx.Top | ContentAlignmentEx.Vcenter | ContentAlignmentEx.Bottom);
      return part == 0 ? ContentAlignmentEx.Vcenter : part;
    }

    internal static StringFormat CreateFormat(ContentAlignmentEx alignment, bool wordWrap)
    {
      StringFormat format = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
      ContentAlignmentEx h = Horizontal(alignment);
      ContentAlignmentEx v = Vertical(alignment);
      format.Alignment = h == ContentAlignmentEx.Left ? StringAlignment.Near : h == ContentAlignmentEx.Right ? StringAlignment.Far : StringAlignment.Center;
      format.LineAlignment = v == ContentAlignmentEx.Top ? StringAlignment.Near : v == ContentAlignmentEx.Bottom ? StringAlignment.Far : StringAlignment.Center;
      if (!wordWrap)
      {
        format.FormatFlags |= StringFormatFlags.NoWrap;
        format.Trimming = StringTrimming.EllipsisCharacter;
      }
      return format;
    }

    /// <summary>
    /// Places a box of <paramref name="size"/> in <paramref name="bounds"/> by
    /// <paramref name="alignment"/>.
    /// </summary>
    internal static Rectangle Place(Size size, Rectangle bounds, ContentAlignmentEx alignment)
    {
      ContentAlignmentEx h = Horizontal(alignment);
      ContentAlignmentEx v = Vertical(alignment);
      int x = h == ContentAlignmentEx.Left ? bounds.X : h == ContentAlignmentEx.Right ? bounds.Right - size.Width : bounds.X + (bounds.Width - size.Width) / 2;
      int y = v == ContentAlignmentEx.Top ? bounds.Y : v == ContentAlignmentEx.Bottom ? bounds.Bottom - size.Height : bounds.Y + (bounds.Height - size.Height) / 2;
      return new Rectangle(x, y, size.Width, size.Height);
    }

    /// <summary>
    /// The size of <paramref name="image"/> shrunk, keeping its shape, to fit in
    /// <paramref name="max"/>.
    /// </summary>
    internal static Size Fit(Size image, Size max)
    {
      if (image.Width <= max.Width && image.Height <= max.Height)
      {
        return image;
      }
      float scale = Math.Min((float)max.Width / image.Width, (float)max.Height / image.Height);
      return new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
    }

    /// <summary>
    /// Draws <paramref name="image"/> stretched over <paramref name="bounds"/>, keyed by the
    /// transparency colour. A null image draws nothing.
    /// </summary>
    internal void DrawImage(Image image, Rectangle bounds)
    {
      if (image != null && bounds.Width > 0 && bounds.Height > 0)
      {
        Graphics.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, Attributes);
      }
    }
  }

  /// <summary>
  /// One row of a <see cref="TemplatedList"/>: a template behind an image and a text.
  /// </summary>
  public class ItemView
  {
    private readonly ContentAlignmentEx m_imageAlignment;
    private readonly ContentAlignmentEx m_textAlignment;
    private readonly int m_lines;
    private string m_text = string.Empty;
    private Image m_image;

    internal ItemView()
      : this(null, ContentAlignmentEx.MiddleLeft, string.Empty, ContentAlignmentEx.MiddleLeft, 1)
    {
    }

    /// <param name="lines">The row's height in lines of text.</param>
    public ItemView(string text, ContentAlignmentEx alignment, int lines)
      : this(null, alignment, text, alignment, lines)
    {
    }

    public ItemView(Image image, ContentAlignmentEx imageAlignment, string text, ContentAlignmentEx textAlignment, int lines)
    {
      m_image = image;
      m_imageAlignment = imageAlignment;
      m_text = text ?? string.Empty;
      m_textAlignment = textAlignment;
      m_lines = lines;
    }

    internal TemplatedList List { get; set; }

    /// <summary>
    /// The row's place in its list, margins included, before scrolling.
    /// </summary>
    internal Rectangle Slot { get; set; }

    public string Text
    {
      get { return m_text; }
      set
      {
        m_text = value ?? string.Empty;
        Invalidate();
      }
    }

    public Image Image
    {
      get { return m_image; }
      set
      {
        m_image = value;
        Invalidate();
      }
    }

    /// <summary>
    /// The largest size the image is drawn at; empty draws it at its own size.
    /// </summary>
    public Size MaxImageSize { get; set; }

    public bool WordWrap { get; set; }

    public int LineHeight
    {
      get { return (List != null ? List.Font : Control.DefaultFont).Height; }
    }

    /// <summary>
    /// The row's rectangle in its list's client coordinates, as scrolled now.
    /// </summary>
    public Rectangle ClientRectangle { get; internal set; }

    public Control Parent
    {
      get { return List; }
    }

    /// <summary>
    /// Lays the list out again and redraws it, as the row's content may have changed size.
    /// </summary>
    public void Invalidate()
    {
      if (List != null)
      {
        List.UpdateLayout();
      }
    }

    protected virtual Size GetPreferredSize(TemplatedPaintEventArgs args, Rectangle workingRect, Orientation orientation)
    {
      if (orientation == Orientation.Vertical)
      {
        return new Size(workingRect.Width, m_lines * LineHeight);
      }
      Size text = Size.Ceiling(args.Graphics.MeasureString(m_text, args.Font));
      int image = m_image == null ? 0 : ImageSize.Width + LineHeight / 2;
      return new Size(text.Width + image + LineHeight, workingRect.Height);
    }

    /// <summary>
    /// Draws the background: the template chosen for the row's state.
    /// </summary>
    protected virtual void DrawBottomLayer(TemplatedPaintEventArgs e)
    {
      e.DrawImage(e.Template, ClientRectangle);
    }

    /// <summary>
    /// Draws the content: the image, then the text beside it.
    /// </summary>
    protected virtual void DrawTopLayer(TemplatedPaintEventArgs e)
    {
      Rectangle bounds = ClientRectangle;
      bounds.Inflate(-LineHeight / 2, 0);
      if (m_image != null)
      {
        Rectangle imageBounds = TemplatedPaintEventArgs.Place(ImageSize, bounds, m_imageAlignment);
        e.DrawImage(m_image, imageBounds);
        ContentAlignmentEx h = TemplatedPaintEventArgs.Horizontal(m_imageAlignment);
        int gap = imageBounds.Width + LineHeight / 2;
        if (h == ContentAlignmentEx.Left)
        {
          bounds.X += gap;
          bounds.Width -= gap;
        }
        else if (h == ContentAlignmentEx.Right)
        {
          bounds.Width -= gap;
        }
      }
      using (StringFormat format = TemplatedPaintEventArgs.CreateFormat(m_textAlignment, WordWrap))
      using (Brush brush = new SolidBrush(e.ForeColor))
      {
        e.Graphics.DrawString(m_text, e.Font, brush, bounds, format);
      }
    }

    protected virtual void OnMouseDown(MouseEventArgs e)
    {
    }

    protected virtual void OnMouseUp(MouseEventArgs e)
    {
    }

    /// <summary>
    /// The row was clicked; true when the row used the click itself, so the list raises no
    /// ItemClick for it.
    /// </summary>
    protected virtual bool OnClick()
    {
      return false;
    }

    private Size ImageSize
    {
      get { return MaxImageSize.IsEmpty ? m_image.Size : TemplatedPaintEventArgs.Fit(m_image.Size, MaxImageSize); }
    }

    internal Size Measure(TemplatedPaintEventArgs args, Rectangle workingRect, Orientation orientation)
    {
      return GetPreferredSize(args, workingRect, orientation);
    }

    internal void Paint(TemplatedPaintEventArgs e)
    {
      DrawBottomLayer(e);
      DrawTopLayer(e);
    }

    /// <summary>
    /// Places the row's content in its <see cref="ClientRectangle"/>.
    /// </summary>
    internal virtual void Arrange(TemplatedPaintEventArgs e)
    {
    }

    internal void MouseDown(MouseEventArgs e)
    {
      OnMouseDown(e);
    }

    internal void MouseUp(MouseEventArgs e)
    {
      OnMouseUp(e);
    }

    internal bool Click()
    {
      return OnClick();
    }
  }

  public class FieldMouseEventArgs : EventArgs
  {
    public FieldMouseEventArgs(Field field)
    {
      Field = field;
    }

    public Field Field { get; private set; }
  }

  /// <summary>
  /// A row made of fields, placed by their <see cref="Field.Dock"/>.
  /// </summary>
  public class FieldItemView : ItemView
  {
    public FieldItemView(params Field[] fields)
    {
      Fields = new List<Field>(fields);
    }

    public List<Field> Fields { get; private set; }

    public int HorizontalPadding { get; set; }

    public int VerticalPadding { get; set; }

    protected override Size GetPreferredSize(TemplatedPaintEventArgs args, Rectangle workingRect, Orientation orientation)
    {
      int width = orientation == Orientation.Vertical ? workingRect.Width - 2 * HorizontalPadding : short.MaxValue;
      Size size = Field.MeasureAll(Fields, args, width);
      if (orientation == Orientation.Vertical)
      {
        return new Size(workingRect.Width, size.Height + 2 * VerticalPadding);
      }
      return new Size(size.Width + 2 * HorizontalPadding, workingRect.Height);
    }

    protected override void DrawTopLayer(TemplatedPaintEventArgs e)
    {
      foreach (Field field in Fields)
      {
        field.Draw(e);
      }
    }

    internal override void Arrange(TemplatedPaintEventArgs e)
    {
      Rectangle bounds = ClientRectangle;
      bounds.Inflate(-HorizontalPadding, -VerticalPadding);
      Field.ArrangeAll(Fields, e, bounds);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      Field field = FieldAt(e.Location);
      if (field != null)
      {
        OnFieldDown(new FieldMouseEventArgs(field));
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      Field field = FieldAt(e.Location);
      if (field != null)
      {
        OnFieldUp(new FieldMouseEventArgs(field));
      }
    }

    /// <summary>
    /// A field was pressed; true when the view handled the press itself.
    /// </summary>
    protected virtual bool OnFieldDown(FieldMouseEventArgs args)
    {
      return false;
    }

    protected virtual void OnFieldUp(FieldMouseEventArgs args)
    {
    }

    private Field FieldAt(Point point)
    {
      for (int i = Fields.Count - 1; i >= 0; i--)
      {
        if (Fields[i].Bounds.Contains(point))
        {
          return Fields[i];
        }
      }
      return null;
    }
  }
}
