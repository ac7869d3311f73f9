/*
 * A button that paints a FieldItemView over a template. Each paint picks the template for the
 * current state, fits the view inside the template margins, and arranges it before painting. Mouse
 * presses toggle the pressed look, and Enter or Space raise Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// A button that draws its <see cref="View"/>'s fields over a template.
  /// </summary>
  public class TemplatedButton : TemplatedControl
  {
    private bool m_pressed;

    public TemplatedButton()
    {
      View = new FieldItemView();
    }

    public FieldItemView View { get; private set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);
      TemplatedPaintEventArgs args = CreateArgs(e.Graphics);
      // Pressed wins over focused. A missing state template falls back to the normal Template.
      Image template = m_pressed ? PressedTemplate : Focused ? FocusedTemplate : null;
      args.Template = template ?? Template;
      View.ClientRectangle = TemplateBounds(ClientRectangle);
      // Arranging must come first, since fields draw into the bounds it sets.
      View.Arrange(args);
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
      // Reporting Enter as an input key delivers it to OnKeyDown instead of letting the form
      // handle it.
      return keyData == Keys.Enter || base.IsInputKey(keyData);
    }
  }
}
