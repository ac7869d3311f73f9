/*
 * Checks the screen stack of ApplicationForm with a recording screen that logs its calls and can
 * refuse to be hidden. The assembly attribute turns off parallel test runs because tests in this
 * assembly share the static Program state.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AlneNex.Windows.Forms.Mobile;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlneNex.SlimPasswords.Tests
{
  public class ScreenStackTests
  {
    /// <summary>
    /// Logs each IScreen call in order; AllowHiding is what Hiding returns, letting a test refuse a
    /// hide.
    /// </summary>
    private class RecordingScreen : UserControl, IScreen
    {
      public readonly List<string> Calls = new List<string>();
      public bool AllowHiding = true;
      private readonly MainMenu m_menu = new MainMenu();

      public RecordingScreen(string title)
      {
        Text = title;
      }

      public bool AutoDock { get { return true; } }
      public Control Control { get { return this; } }
      public Control DefaultFocus { get { return null; } }
      public IScreenHost Host { get; set; }
      public MainMenu Menu { get { return m_menu; } }
      public string Title { get { return Text; } }
      public bool Hiding(DialogResult result) { Calls.Add("Hiding " + result); return AllowHiding; }
      public void HidingChild(IScreen child, DialogResult result) { Calls.Add("HidingChild " + child.Title + " " + result); }
      public void Showing() { Calls.Add("Showing"); }
    }

    [Fact]
    public void ShowAndHideKeepTheStackInOrder()
    {
      using (ApplicationForm form = new ApplicationForm())
      {
        List<int> counts = new List<int>();
        form.HidingScreen += (sender, args) => counts.Add(args.ScreenCount);
        RecordingScreen bottom = new RecordingScreen("bottom");
        RecordingScreen top = new RecordingScreen("top");

        // The top screen gets the form as host, and the form's title and menu follow it while the
        // lower screen is hidden.
        form.ShowScreen(bottom);
        form.ShowScreen(top);
        Assert.Same(form, top.Host);
        Assert.Equal("top", form.Text);
        Assert.Same(top.Menu, form.Menu);
        Assert.False(bottom.Visible);

        // A refused hide keeps the top screen and raises no HidingScreen event.
        top.AllowHiding = false;
        form.HideScreen(DialogResult.OK);
        Assert.Equal("top", form.Text);
        Assert.Empty(counts);

        top.AllowHiding = true;
        form.HideScreen(DialogResult.OK);
        // The event reports the screens left after the hide, and the revealed screen is told which
        // child went and with what result.
        Assert.Equal(new[] { 1 }, counts);
        Assert.Equal("bottom", form.Text);
        Assert.Same(bottom.Menu, form.Menu);
        // Showing runs once, when pushed, and not again when the screen is revealed.
        Assert.Equal(new[] { "Showing", "HidingChild top OK" }, bottom.Calls);

        // Hiding the last screen reports zero left.
        form.HideScreen(DialogResult.Cancel);
        Assert.Equal(new[] { 1, 0 }, counts);
      }
    }
  }
}
