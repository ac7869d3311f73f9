/*
 * A TextBox that selects all its text whenever it gains focus and paints a grey watermark while it
 * is empty and unfocused. Focus changes and setting Watermark invalidate the box. The next paint
 * then adds the watermark or leaves it out.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  public enum AutoCompleteMode
  {
    None
  }

  public enum SpecialInputMode
  {
    None
  }

  /// <summary>
  /// A text box that selects all its text when it gets the focus, and shows a watermark while it
  /// is empty and not focused.
  /// </summary>
  public class AutoSelectTextBox : TextBox
  {
    private const int WM_PAINT = 0x000F;
    /// <summary>
    /// Never null, because the setter turns null into empty, so WndProc can read Length safely.
    /// </summary>
    private string m_watermark = string.Empty;
    private bool m_selectOnMouseUp;

    public new AutoCompleteMode AutoCompleteMode { get; set; }

    public string[] AutoCompleteSuggestions { get; set; }

    public SpecialInputMode InputMode { get; set; }

    public string Watermark
    {
      get { return m_watermark; }
      set
      {
        m_watermark = value ?? string.Empty;
        Invalidate();
      }
    }

    protected override void OnGotFocus(System.EventArgs e)
    {
      base.OnGotFocus(e);
      SelectAll();
      // If a mouse button is down as focus arrives, the click that gave focus is still in
      // progress. The flag makes its mouse up select all again, once.
      m_selectOnMouseUp = MouseButtons != MouseButtons.None;
      Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      if (m_selectOnMouseUp)
      {
        m_selectOnMouseUp = false;
        SelectAll();
      }
    }

    protected override void OnLostFocus(System.EventArgs e)
    {
      base.OnLostFocus(e);
      Invalidate();
    }

    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);
      // The watermark is drawn after the base paint, over the empty box, and only when there is
      // watermark text to draw.
      if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && m_watermark.Length > 0)
      {
        using (Graphics g = CreateGraphics())
        {
          TextRenderer.DrawText(g, m_watermark, Font, ClientRectangle, SystemColors.GrayText, BackColor,
            TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
      }
    }
  }
}
