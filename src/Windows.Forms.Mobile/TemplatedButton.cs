using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// A button that draws its <see cref="View"/>'s fields over a template.
  /// </summary>
  public class TemplatedButton : Control
  {
    private bool m_pressed;

    public TemplatedButton()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
        ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick |
        ControlStyles.SupportsTransparentBackColor, true);
      View = new FieldItemView();
      TransparencyKey = Color.Fuchsia;
    }

    public FieldItemView View { get; private set; }

    public Image Template { get; set; }

    public Image PressedTemplate { get; set; }

    public Image SelectedTemplate { get; set; }

    public Image FocusedTemplate { get; set; }

    public Image FocusedAndSelectedTemplate { get; set; }

    public Color TransparencyKey { get; set; }

    public int TemplateLeftMargin { get; set; }

    public int TemplateTopMargin { get; set; }

    public int TemplateRightMargin { get; set; }

    public int TemplateBottomMargin { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);
      TemplatedPaintEventArgs args = new TemplatedPaintEventArgs(e.Graphics, Font, ForeColor, TransparencyKey);
      Rectangle inner = Rectangle.FromLTRB(TemplateLeftMargin, TemplateTopMargin,
        ClientSize.Width - TemplateRightMargin, ClientSize.Height - TemplateBottomMargin);
      Image template = m_pressed ? PressedTemplate : Focused ? FocusedTemplate : null;
      args.Template = template ?? Template;
      View.ClientRectangle = inner;
      View.Paint(args);
      base.OnPaint(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      m_pressed = true;
      Invalidate();
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      m_pressed = false;
      Invalidate();
      base.OnMouseUp(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      Invalidate();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
      {
        e.Handled = true;
        OnClick(EventArgs.Empty);
      }
    }

    protected override bool IsInputKey(Keys keyData)
    {
      return keyData == Keys.Enter || base.IsInputKey(keyData);
    }
  }
}
