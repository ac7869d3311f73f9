/*
 * A base for controls that draw their own content over template images chosen by state. The style
 * flags make it user painted, double buffered, selectable and clickable. The four margin
 * properties share one Padding, which TemplateBounds subtracts from a rectangle. CreateArgs
 * bundles a Graphics with the control's font, colour and TransparencyKey for the views. Focus and
 * margin changes invalidate the control so it repaints with the right template.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// A control that draws its content over templates chosen by its state, inset by the template
  /// margins and keyed by <see cref="TransparencyKey"/>.
  /// </summary>
  public abstract class TemplatedControl : Control
  {
    /// <summary>
    /// Padding is a struct, so setting one member changes this field in place.
    /// </summary>
    private Padding m_margins;

    protected TemplatedControl()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
        ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick |
        ControlStyles.SupportsTransparentBackColor, true);
      // TemplatedPaintEventArgs keys this colour out of drawn images unless it is empty or fully
      // transparent.
      TransparencyKey = Color.Fuchsia;
    }

    public Image Template { get; set; }

    public Image PressedTemplate { get; set; }

    public Image SelectedTemplate { get; set; }

    public Image FocusedTemplate { get; set; }

    public Image FocusedAndSelectedTemplate { get; set; }

    public Color TransparencyKey { get; set; }

    public int TemplateLeftMargin
    {
      get { return m_margins.Left; }
      set { m_margins.Left = value; OnTemplateMarginsChanged(); }
    }

    public int TemplateTopMargin
    {
      get { return m_margins.Top; }
      set { m_margins.Top = value; OnTemplateMarginsChanged(); }
    }

    public int TemplateRightMargin
    {
      get { return m_margins.Right; }
      set { m_margins.Right = value; OnTemplateMarginsChanged(); }
    }

    public int TemplateBottomMargin
    {
      get { return m_margins.Bottom; }
      set { m_margins.Bottom = value; OnTemplateMarginsChanged(); }
    }

    /// <summary>
    /// Subclasses may override this to react to new margins; the base only repaints.
    /// </summary>
    protected virtual void OnTemplateMarginsChanged()
    {
      Invalidate();
    }

    /// <summary>
    /// Where the template and its content go in <paramref name="bounds"/>: inside the margins.
    /// </summary>
    protected Rectangle TemplateBounds(Rectangle bounds)
    {
      // Example: a 100x40 client area with margins of 4 on every side gives (4, 4, 92, 32).
      // Margins larger than the bounds give a negative size, which DrawImage skips.
      return Rectangle.FromLTRB(bounds.Left + m_margins.Left, bounds.Top + m_margins.Top,
        bounds.Right - m_margins.Right, bounds.Bottom - m_margins.Bottom);
    }

    protected TemplatedPaintEventArgs CreateArgs(Graphics graphics)
    {
      return new TemplatedPaintEventArgs(graphics, Font, ForeColor, TransparencyKey);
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
  }
}
