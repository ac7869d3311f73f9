namespace AlneNex.SlimPasswords
{
  using AlneNex.Windows.Forms.Mobile;

  /// <summary>
  /// Implements <see cref="FieldItemView"/> to view comprehensive
  /// item information for a <see cref="PasswordItem"/>.
  /// </summary>
  internal class MoreInfoView : FieldItemView
  {
    TextField m_urlField;
    TextField m_notesField;

    /// <summary>
    /// Initializes a new <see cref="MoreInfoView"/> instance with a specified
    /// <paramref name="url"/> and <paramref name="notes"/>.
    /// </summary>
    /// <param name="url">The URI that will be displayed.</param>
    /// <param name="notes">The notes that will be displayed.</param>
    public MoreInfoView(string url, string notes) : base(new Field[0])
    {
      // Integer division, so a BaseHeight of 24 gives a padding of 8 on each side.
      base.HorizontalPadding = base.VerticalPadding = ResourceCache.BaseHeight / 3;

      // The URL label and its value are grouped into one field docked to the top. The label is
      // docked left inside the group.
      Fields.Add(new GroupField(
        new Field[] {
        new TextField("Url:")
        {
          Dock = System.Windows.Forms.DockStyle.Left,
          Alignment = ContentAlignmentEx.MiddleLeft,
          ForeColor = Program.CurrentTheme.AlternateColor,
          Font = Program.CurrentTheme.SmallFont,
          Margin = ResourceCache.BaseHeight / 2
        },
        m_urlField = new TextField(url)
        {
          Alignment = ContentAlignmentEx.MiddleLeft
        }
      })
      {
        Dock = System.Windows.Forms.DockStyle.Top,
        Margin = ResourceCache.BaseHeight / 2
      });

      // The notes label and the notes value are added as separate fields, after the URL group.
      Fields.Add(new TextField("Notes:")
      {
        Dock = System.Windows.Forms.DockStyle.Left,
        Alignment = ContentAlignmentEx.MiddleLeft,
        ForeColor = Program.CurrentTheme.AlternateColor,
        Font = Program.CurrentTheme.SmallFont,
        Margin = ResourceCache.BaseHeight / 2
      });
      Fields.Add(m_notesField = new TextField(notes)
      {
        Alignment = ContentAlignmentEx.MiddleLeft
      });
    }

    /// <summary>
    /// Gets or sets the notes that are displayed.
    /// </summary>
    public string Notes
    {
      get { return m_notesField.Text; }
      // Null is shown as an empty string.
      set { m_notesField.Text = value ?? ""; }
    }

    /// <summary>
    /// Gets or sets the URI that is displayed.
    /// </summary>
    public string Url
    {
      get { return m_urlField.Text; }
      set { m_urlField.Text = value ?? ""; }
    }
  }
}
