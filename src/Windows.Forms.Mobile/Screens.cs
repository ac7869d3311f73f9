using System;
using System.Windows.Forms;

namespace AlneNex.Windows.Forms.Mobile
{
  /// <summary>
  /// A screen shown by an <see cref="IScreenHost"/>, one at a time, like a page on the phone.
  /// </summary>
  public interface IScreen
  {
    bool AutoDock { get; }

    Control Control { get; }

    Control DefaultFocus { get; }

    IScreenHost Host { get; set; }

    MainMenu Menu { get; }

    string Title { get; }

    /// <summary>
    /// The screen is closing with <paramref name="result"/>; false keeps it open.
    /// </summary>
    bool Hiding(DialogResult result);

    /// <summary>
    /// A child screen shown over this one has closed with <paramref name="result"/>.
    /// </summary>
    void HidingChild(IScreen child, DialogResult result);

    /// <summary>
    /// Called once, when the screen is first shown.
    /// </summary>
    void Showing();
  }

  /// <summary>
  /// Keeps a stack of screens; the top one is shown.
  /// </summary>
  public interface IScreenHost
  {
    ApplicationForm MainForm { get; }

    void ShowScreen(IScreen screen);

    void HideScreen(DialogResult result);
  }

  public delegate void ScreenChangeEventHandler(object sender, ScreenChangeEventArgs args);

  public class ScreenChangeEventArgs : EventArgs
  {
    public ScreenChangeEventArgs(IScreen screen, int screenCount)
    {
      Screen = screen;
      ScreenCount = screenCount;
    }

    public IScreen Screen { get; private set; }

    /// <summary>
    /// The number of screens on the host once the change is done.
    /// </summary>
    public int ScreenCount { get; private set; }
  }
}
