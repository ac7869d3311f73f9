namespace AlneNex.SlimPasswords
{
  using AlneNex.Windows.Forms.Mobile;
  using System;
  using System.Xml;

  /// <summary>
  /// The base for an item that has a title, an active state and a last command.
  /// </summary>
  internal abstract class LaunchableItem
  {
    /// <summary>
    /// Raised after <see cref="Active"/> has changed.
    /// </summary>
    public event EventHandler ActiveChanged;

    /// <summary>
    /// Gets a description of the item based on its current state.
    /// </summary>
    public abstract string Description
    {
      get;
    }

    /// <summary>
    /// Gets the name for the item.
    /// </summary>
    public abstract string Name
    {
      get;
    }

    /// <summary>
    /// Raised after <see cref="LastCommand"/> has changed.
    /// </summary>
    public event EventHandler LastCommandChanged;

    /// <summary>
    /// Initializes a new instance of <see cref="LaunchableItem"/>.
    /// </summary>
    public LaunchableItem() { }

    /// <summary>
    /// Initializes a new instance of <see cref="LaunchableItem"/>
    /// with a specified <paramref name="name"/>.
    /// </summary>
    public LaunchableItem(string name) { }

    /// <summary>
    /// Raised after <see cref="Title"/> has changed.
    /// </summary>
    public event EventHandler TitleChanged;
    /// <summary>
    /// An item starts active. The events below fire only when a setter is given a different value.
    /// </summary>
    private bool m_active = true;
    private string m_lastCommand = string.Empty;
    private string m_title = string.Empty;

    /// <summary>
    /// Gets or sets whether the item is active.
    /// </summary>
    public bool Active
    {
      get { return m_active; }
      set
      {
        if (value != m_active)
        {
          m_active = value;
          OnActiveChanged();
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="ActiveChanged"/> event.
    /// </summary>
    protected virtual void OnActiveChanged()
    {
      // The handler is copied to a local so that a handler removed between the null check and the
      // call cannot cause a null reference.
      EventHandler eh = ActiveChanged;

      if (eh != null)
      {
        eh(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Raises the <see cref="LastCommandChanged"/> event.
    /// </summary>
    protected virtual void OnLastCommandChanged()
    {
      EventHandler eh = LastCommandChanged;

      if (eh != null)
      {
        eh(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Raises the <see cref="TitleChanged"/> event.
    /// </summary>
    protected virtual void OnTitleChanged()
    {
      EventHandler eh = TitleChanged;

      if (eh != null)
      {
        eh(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the last command executed for the item.
    /// </summary>
    public string LastCommand
    {
      get { return m_lastCommand; }
      set
      {
        // Null is stored as an empty string, so LastCommand is never null. Setting null while it
        // is already empty raises no event.
        value = value ?? string.Empty;

        if (value != m_lastCommand)
        {
          m_lastCommand = value;
          OnLastCommandChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the title for the item.
    /// </summary>
    public string Title
    {
      get { return m_title; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_title)
        {
          m_title = value;
          OnTitleChanged();
        }
      }
    }

    /// <summary>
    /// Loads the information for the item from an XML node
    /// and returns whether the data was loaded without error.
    /// </summary>
    /// <param name="parentNode">A <see cref="XmlNode"/> containing information
    /// for this item.</param>
    public virtual bool Load(XmlNode parentNode)
    {
      // Any exception outside the Active parsing makes Load return false. Values assigned before
      // the failure stay set.
      try
      {
        XmlNode xn = parentNode.SelectSingleNode("LastLaunchCommand");

        if (xn != null)
        {
          LastCommand = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("Active");

        if (xn != null)
        {
          // XmlConvert accepts "true", "false", "1" and "0". bool.Parse then accepts "True" or
          // "False" in any case. If both fail, Active keeps its current value.
          try
          {
            Active = XmlConvert.ToBoolean(xn.InnerText);
          }
          catch
          {
            try
            {
              Active = bool.Parse(xn.InnerText);
            }
            catch { }
          }
        }

        // "Name" is read only when there is no "Title" element. A missing element leaves Title
        // unchanged.
        xn = parentNode.SelectSingleNode("Title");

        if (xn == null)
        {
          xn = parentNode.SelectSingleNode("Name");

          if (xn != null)
          {
            Title = xn.InnerText;
          }
        }
        else
        {
          Title = xn.InnerText;
        }
      }
      catch
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Saves the information for the item to an XML writer.
    /// </summary>
    /// <param name="writer">A <see cref="XmlWriter"/> to save
    /// information for this item.</param>
    public virtual void Save(XmlWriter writer)
    {
      // An empty LastCommand is not written. Load leaves LastCommand alone when the element is
      // missing, so it stays empty.
      if (!string.IsNullOrEmpty(LastCommand))
      {
        writer.WriteElementString("LastLaunchCommand", LastCommand);
      }

      // Active is always written in the XmlConvert form, which the first parse in Load accepts.
      writer.WriteElementString("Active", XmlConvert.ToString(Active));
      writer.WriteElementString("Title", Title);
    }
  }
}
