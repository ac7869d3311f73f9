namespace AlneNex.SlimPasswords
{
  using AlneNex.Windows.Forms.Mobile;
  using System;
  using System.Xml;
  using System.Globalization;

  /// <summary>
  /// Derives from <see cref="LaunchableItem"/> to store an item in the
  /// <see cref="PasswordStore"/>.
  /// </summary>
  internal class PasswordItem : LaunchableItem
  {
    /// <summary>
    /// Set only while Load runs.
    /// </summary>
    private bool m_suspendDateUpdates;

    /// <summary>
    /// Initializes a new instance of <see cref="PasswordItem"/> with a specified
    /// owning <paramref name="store"/>.
    /// </summary>
    /// <param name="store">The owning <see cref="PasswordStore"/>.</param>
    public PasswordItem(PasswordStore store)
    {
      // Every item must have an owning store. Store is read-only afterwards.
      if (store == null)
      {
        throw new ArgumentNullException("store");
      }

      m_store = store;
      Created = DateTime.Now;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="PasswordItem"/> with a specified
    /// <paramref name="name"/> and owning <paramref name="store"/>.
    /// </summary>
    /// <param name="name">The default title for the item.</param>
    /// <param name="store">The owning <see cref="PasswordStore"/>.</param>
    public PasswordItem(PasswordStore store, string name) : base(name)
    {
      if (store == null)
      {
        throw new ArgumentNullException("store");
      }

      m_store = store;
      Created = DateTime.Now;
    }
    private string m_category = string.Empty;
    private string m_email = string.Empty;
    /// <summary>
    /// Null means the cached Name must be rebuilt on the next read.
    /// </summary>
    private string m_name;
    private string m_notes = string.Empty;
    private string m_password = string.Empty;
    private string m_previousPassword = string.Empty;
    private PasswordStore m_store;
    private string m_urlAddress = string.Empty;
    private string m_userName = string.Empty;

    /// <summary>
    /// Gets or sets the category to which the item belongs.
    /// </summary>
    public string Category
    {
      get { return m_category; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_category)
        {
          m_category = value;
          OnCategoryChanged();
        }
      }
    }

    protected virtual void OnCategoryChanged()
    {
      LastModified = DateTime.Now;
      // Clears the cached Name so it picks up the new Category.
      m_name = null;
    }

    /// <summary>
    /// Gets or sets the time the secret was created.
    /// </summary>
    public DateTime Created { get; private set; }

    /// <summary>
    /// Gets a description of the item based on its current state. Overrides
    /// <see cref="LaunchableItem.Description"/>.
    /// </summary>
    public override string Description
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Gets or sets the email address for the secret.
    /// </summary>
    public string Email
    {
      get { return m_email; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_email)
        {
          m_email = value;
          OnEmailChanged();
        }
      }
    }

    protected virtual void OnEmailChanged()
    {
      LastModified = DateTime.Now;
    }

    /// <summary>
    /// Gets or sets the time the secret was last modified.
    /// </summary>
    public DateTime LastModified { get; private set; }

    /// <summary>
    /// Gets the name for the item, made of its category and title. Overrides
    /// <see cref="LaunchableItem.Name"/>.
    /// </summary>
    public override string Name
    {
      get
      {
        // Built lazily from Category and Title. For example, "Mail" and "Home" give "Mail : Home",
        // and an empty Category gives " : Home".
        if (m_name == null)
        {
          m_name = Category + " : " + Title;
        }

        return m_name;
      }
    }

    /// <summary>
    /// Gets or sets the notes for the item.
    /// </summary>
    public string Notes
    {
      get { return m_notes; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_notes)
        {
          m_notes = value;
          OnNotesChanged();
        }
      }
    }

    protected virtual void OnNotesChanged()
    {
      LastModified = DateTime.Now;
    }

    /// <summary>
    /// Gets or sets the password for the secret.
    /// </summary>
    public string Password
    {
      get { return m_password; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_password)
        {
          m_password = value;
          OnPasswordChanged();
        }
      }
    }

    protected virtual void OnPasswordChanged()
    {
      LastModified = DateTime.Now;
    }

    /// <summary>
    /// Gets or sets the previous password for the secret.
    /// </summary>
    public string PreviousPassword
    {
      get { return m_previousPassword; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_previousPassword)
        {
          m_previousPassword = value;
          OnPreviousPasswordChanged();
        }
      }
    }

    /// <summary>
    /// Unlike the other fields, a change here leaves LastModified as it is.
    /// </summary>
    protected virtual void OnPreviousPasswordChanged()
    {
    }

    /// <summary>
    /// Gets the owning <see cref="PasswordStore"/>.
    /// </summary>
    public PasswordStore Store
    {
      get { return m_store; }
    }

    /// <summary>
    /// Gets or sets the URL for this item.
    /// </summary>
    public string UrlAddress
    {
      get { return m_urlAddress; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_urlAddress)
        {
          m_urlAddress = value;
          OnUrlAddressChanged();
        }
      }
    }

    protected virtual void OnUrlAddressChanged()
    {
      LastModified = DateTime.Now;
    }

    /// <summary>
    /// Gets or sets the user name for the secret.
    /// </summary>
    public string UserName
    {
      get { return m_userName; }
      set
      {
        value = value ?? string.Empty;

        if (value != m_userName)
        {
          m_userName = value;
          OnUserNameChanged();
        }
      }
    }

    protected virtual void OnUserNameChanged()
    {
      LastModified = DateTime.Now;
    }

    /// <summary>
    /// Loads the information for the item from an XML node
    /// and returns whether the data was loaded without error.
    /// </summary>
    /// <param name="parentNode">A <see cref="XmlNode"/> containing information
    /// for this item.</param>
    public override bool Load(XmlNode parentNode)
    {
      // If the base load fails, none of the fields below are read.
      if (!base.Load(parentNode))
      {
        return false;
      }

      m_suspendDateUpdates = true;

      try
      {
        XmlNode xn = parentNode.SelectSingleNode("Category");

        if (xn != null)
        {
          // These fields go through their setters, so each one that changes stamps LastModified
          // with the current time.
          Category = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("UserName");

        if (xn != null)
        {
          UserName = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("Email");

        if (xn != null)
        {
          Email = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("Password");

        if (xn != null)
        {
          // Password and PreviousPassword are assigned to their fields directly. This bypasses the
          // change methods, so neither stamps LastModified.
          m_password = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("PreviousPassword");

        if (xn != null)
        {
          m_previousPassword = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("UrlAddress");

        if (xn != null)
        {
          UrlAddress = xn.InnerText;
        }

        xn = parentNode.SelectSingleNode("Notes");

        if (xn != null)
        {
          Notes = xn.InnerText;
        }

        // Created and LastModified are read last. The setters above, and Title and Active in the
        // base load, may already have stamped LastModified with the current time; reading the
        // stored value afterwards replaces that stamp.
        xn = parentNode.SelectSingleNode("Created");

        if (xn != null)
        {
          try
          {
            // An unparsable value is ignored and the previous value kept.
            Created = DateTime.Parse(xn.InnerText, DateTimeFormatInfo.InvariantInfo);
          }
          catch { }
        }

        xn = parentNode.SelectSingleNode("LastModified");

        if (xn != null)
        {
          try
          {
            LastModified = DateTime.Parse(xn.InnerText, DateTimeFormatInfo.InvariantInfo);
          }
          catch { }
        }
      }
      finally
      {
        // Cleared in finally so an exception during load cannot leave it set.
        m_suspendDateUpdates = false;
      }

      return true;
    }

    /// <summary>
    /// Saves the information for the item to an XML writer.
    /// </summary>
    /// <param name="writer">A <see cref="XmlWriter"/> to save
    /// information for this item.</param>
    public override void Save(XmlWriter writer)
    {
      base.Save(writer);

      // Empty fields are not written. Load leaves a field unchanged when its element is missing,
      // so it reads back as empty on a new item.
      if (Category.Length > 0)
      {
        writer.WriteElementString("Category", Category);
      }

      if (UserName.Length > 0)
      {
        writer.WriteElementString("UserName", UserName);
      }

      if (Email.Length > 0)
      {
        writer.WriteElementString("Email", Email);
      }

      if (Password.Length > 0)
      {
        writer.WriteElementString("Password", Password);
      }

      if (PreviousPassword.Length > 0)
      {
        writer.WriteElementString("PreviousPassword", PreviousPassword);
      }

      if (UrlAddress.Length > 0)
      {
        writer.WriteElementString("UrlAddress", UrlAddress);
      }

      if (Notes.Length > 0)
      {
        writer.WriteElementString("Notes", Notes);
      }

      // Both times are always written using invariant culture, matching the invariant parse in
      // Load. The invariant general pattern has whole seconds only, so fractions of a second and
      // the DateTime kind are lost on a round trip.
      writer.WriteElementString("Created", Created.ToString(DateTimeFormatInfo.InvariantInfo));
      writer.WriteElementString("LastModified", LastModified.ToString(DateTimeFormatInfo.InvariantInfo));
    }

    /// <summary>
    /// Called after <see cref="LaunchableItem.Active"/> has changed and
    /// updates the <see cref="LastModified"/> property.
    /// </summary>
    protected override void OnActiveChanged()
    {
      LastModified = DateTime.Now;
    }

    /// <summary>
    /// Called after <see cref="LaunchableItem.Title"/> has changed
    /// and updates the <see cref="LastModified"/> property.
    /// </summary>
    protected override void OnTitleChanged()
    {
      LastModified = DateTime.Now;
      // Clears the cached Name so it picks up the new Title.
      m_name = null;
    }
  }
}
