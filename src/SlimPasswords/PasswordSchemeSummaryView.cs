/*
 * Sums up Program.Settings.PasswordScheme in two text rows, the length and the chosen character
 * kinds, and opens a PasswordOptionsScreen on the given host when tapped. The text is read only in
 * UpdateFields, so it shows old values until that method is called again after the scheme changes.
 */
using System.Collections.Generic;
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// The options row that sums up the password scheme; tapping it opens the password options.
  /// </summary>
  internal class PasswordSchemeSummaryView : FieldItemView
  {
    private readonly IScreenHost m_host;
    private readonly TextField m_lengthField;
    private readonly TextField m_charactersField;

    public PasswordSchemeSummaryView(IScreenHost host)
    {
      m_host = host;
      HorizontalPadding = VerticalPadding = ResourceCache.BaseHeight / 3;
      Fields.Add(m_lengthField = new TextField("") { Dock = System.Windows.Forms.DockStyle.Top });
      Fields.Add(m_charactersField = new TextField("")
      {
        Dock = System.Windows.Forms.DockStyle.Top,
        ForeColor = Program.CurrentTheme.AlternateColor,
        Font = Program.CurrentTheme.SmallFont,
        WordWrap = true,
      });
      UpdateFields();
    }

    public void UpdateFields()
    {
      PasswordScheme scheme = Program.Settings.PasswordScheme;
      List<string> kinds = new List<string>();
      if (scheme.LowercaseLetters)
      {
        kinds.Add("lowercase");
      }
      if (scheme.UppercaseLetters)
      {
        kinds.Add("uppercase");
      }
      if (scheme.Digits)
      {
        kinds.Add("digits");
      }
      // Mirrors PasswordScheme.Characters, where all symbols win over web-safe ones, so at most
      // one of the two is listed.
      if (scheme.Symbols)
      {
        kinds.Add("symbols");
      }
      else if (scheme.WebSafeSymbols)
      {
        kinds.Add("web-safe symbols");
      }
      m_lengthField.Text = string.Format("Generated passwords: {0} characters", scheme.Length);
      // Example: length 12 with lowercase and digits gives "Generated passwords: 12 characters"
      // and "lowercase, digits".
      m_charactersField.Text = kinds.Count == 0 ? "No characters chosen" : string.Join(", ", kinds.ToArray());
      Invalidate();
    }

    protected override bool OnClick()
    {
      // With a null host, a tap is still reported as handled.
      if (m_host != null)
      {
        m_host.ShowScreen(new PasswordOptionsScreen());
      }
      return true;
    }
  }
}
