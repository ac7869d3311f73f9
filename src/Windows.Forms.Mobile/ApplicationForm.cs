using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// The program's one window: it fills the screen's working area and shows the top screen of its
  /// stack, with that screen's menu and title.
  /// </summary>
  public class ApplicationForm : Form, IScreenHost
  {
    private readonly Stack<IScreen> m_screens = new Stack<IScreen>();
    private readonly InputPanel m_inputPanel = new InputPanel();

    public ApplicationForm()
    {
      StartPosition = FormStartPosition.Manual;
      Bounds = Screen.PrimaryScreen.WorkingArea;
    }

    public event ScreenChangeEventHandler ShowingScreen;

    public event ScreenChangeEventHandler HidingScreen;

    public InputPanel MainInputPanel
    {
      get { return m_inputPanel; }
    }

    public ApplicationForm MainForm
    {
      get { return this; }
    }

    /// <summary>
    /// Shows <paramref name="screen"/> over the current one.
    /// </summary>
    public void ShowScreen(IScreen screen)
    {
      screen.Host = this;
      if (m_screens.Count > 0)
      {
        m_screens.Peek().Control.Visible = false;
      }
      m_screens.Push(screen);
      Control control = screen.Control;
      if (screen.AutoDock)
      {
        control.Dock = DockStyle.Fill;
      }
      Controls.Add(control);
      Activate(screen);
      screen.Showing();
      ScreenChangeEventHandler handler = ShowingScreen;
      if (handler != null)
      {
        handler(this, new ScreenChangeEventArgs(screen, m_screens.Count));
      }
      Focus(screen);
    }

    /// <summary>
    /// Closes the top screen, unless its <see cref="IScreen.Hiding"/> refuses, and shows the one
    /// below it again.
    /// </summary>
    public void HideScreen(DialogResult result)
    {
      if (m_screens.Count == 0)
      {
        return;
      }
      IScreen child = m_screens.Peek();
      if (!child.Hiding(result))
      {
        return;
      }
      m_screens.Pop();
      Controls.Remove(child.Control);
      ScreenChangeEventHandler handler = HidingScreen;
      if (handler != null)
      {
        handler(this, new ScreenChangeEventArgs(child, m_screens.Count));
      }
      if (m_screens.Count > 0)
      {
        IScreen parent = m_screens.Peek();
        parent.HidingChild(child, result);
        Activate(parent);
        Focus(parent);
      }
    }

    protected override void OnShown(System.EventArgs e)
    {
      base.OnShown(e);
      if (m_screens.Count > 0)
      {
        Focus(m_screens.Peek());
      }
    }

    private void Activate(IScreen screen)
    {
      Menu = screen.Menu;
      Text = screen.Title;
      screen.Control.Visible = true;
      screen.Control.BringToFront();
    }

    private static void Focus(IScreen screen)
    {
      if (screen.DefaultFocus != null)
      {
        screen.DefaultFocus.Focus();
      }
    }
  }
}
