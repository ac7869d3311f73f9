/*
 * Holds the application's user preferences and raises PropertyChanged only when a value actually
 * changes, after clamping numbers into range and turning a null store path into an empty string.
 * Load reads each setting from an XML file under slimPASSWORDS/Settings through the same property
 * setters, so loaded values are clamped and announced like edits made in code. Save writes every
 * setting back in the same element layout. The password scheme is one object owned here, and its
 * own Load and Save read and write its element. Both methods catch every exception and report
 * failure by returning false.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace AlneNex.SlimPasswords
{
    internal class Settings : INotifyPropertyChanged
    {
        /// <summary>
        /// These strings name both the XML elements and the PropertyChanged events, so renaming one
        /// changes the file format and leaves older files' values unread.
        /// </summary>
        private const string AutoMinimizeProperty = "AutoMinimize";
        private const string AutoUpdateCharCountProperty = "AutoUpdateCharCount";
        private const string ClearClipboardOnClosePopupProperty = "ClearClipboardOnClosePopup";
        private const string CloseIfLockedProperty = "CloseIfLocked";
        private const string LastStoreProperty = "LastStore";
        private const string PasswordSchemeProperty = "PasswordScheme";
        private const string ShowPasswordByDefaultProperty = "ShowPasswordByDefault";
        private const string TimeOutProperty = "TimeOut";

        bool m_autoMinimize;
        /// <summary>
        /// Defaults to 3, which is inside the 0 to 20 range the setter enforces.
        /// </summary>
        int m_autoUpdateCharCount = 3;
        bool m_clearClipboardOnClosePopup;
        bool m_closeIfLocked;
        /// <summary>
        /// The constructor replaces this empty start value with a default path.
        /// </summary>
        string m_lastStore = String.Empty;
        /// <summary>
        /// Created once and never replaced, because there is no setter; Load fills this same
        /// instance, so anyone holding the reference sees the loaded scheme.
        /// </summary>
        PasswordScheme m_scheme = new PasswordScheme(true);
        bool m_showPasswordByDefault;
        /// <summary>
        /// Starts at 0 and is kept between 0 and 10080 by the TimeOut setter.
        /// </summary>
        int m_timeout;

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class.
        /// </summary>
        public Settings()
        {
            // Sets the default store to Passwords.skps in the user's Personal folder; a LastStore
            // element in a loaded file overrides it.
            m_lastStore = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),"Passwords.skps");
        }
        public bool AutoMinimize
        {
            get { return m_autoMinimize; }
            set
            {
                // Comparing first means that assigning the current value raises no event, and that
                // is the same in every setter.
                if (value != m_autoMinimize)
                {
                    m_autoMinimize = value;
                    OnPropertyChanged(AutoMinimizeProperty);
                }
            }
        }
        public int AutoUpdateCharCount
        {
            get { return m_autoUpdateCharCount; }
            set
            {
                // Clamping happens before the change check: setting 25 stores 20 and setting -1
                // stores 0. If the value is already 20, setting 25 raises nothing.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 20)
                {
                    value = 20;
                }
                if (value != m_autoUpdateCharCount)
                {
                    m_autoUpdateCharCount = value;
                    OnPropertyChanged(AutoUpdateCharCountProperty);
                }
            }
        }

        public bool ClearClipboardOnClosePopup
        {
            get { return m_clearClipboardOnClosePopup; }
            set
            {
                if (value != m_clearClipboardOnClosePopup)
                {
                    m_clearClipboardOnClosePopup = value;
                    OnPropertyChanged(ClearClipboardOnClosePopupProperty);
                }
            }
        }
        public bool CloseIfLocked
        {
            get { return m_closeIfLocked; }
            set
            {
                if (value != m_closeIfLocked)
                {
                    m_closeIfLocked = value;
                    OnPropertyChanged(CloseIfLockedProperty);
                }
            }
        }
        /// <summary>
        /// Holds the path of the last used store, never null.
        /// </summary>
        public string LastStore
        {
            get { return m_lastStore; }
            set
            {
                // Turning null into an empty string keeps the getter from returning null to
                // callers or to Save.
                if (value == null)
                {
                    value = String.Empty;
                }
                if (value != m_lastStore)
                {
                    m_lastStore = value;
                    OnPropertyChanged(LastStoreProperty);
                }
            }
        }
        /// <summary>
        /// Read-only, so changes made inside the scheme raise no PropertyChanged from this class.
        /// </summary>
        public PasswordScheme PasswordScheme
        {
            get { return m_scheme; }
        }
        public bool ShowPasswordByDefault
        {
            get { return m_showPasswordByDefault; }
            set
            {
                if (value != m_showPasswordByDefault)
                {
                    m_showPasswordByDefault = value;
                    OnPropertyChanged(ShowPasswordByDefaultProperty);
                }
            }
        }
        public int TimeOut
        {
            get { return m_timeout; }
            set
            {
                // Same clamp-then-compare rule as AutoUpdateCharCount: 20000 becomes 10080 and -5
                // becomes 0.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > 10080)
                {
                    value = 10080;
                }
                if (value != m_timeout)
                {
                    m_timeout = value;
                    OnPropertyChanged(TimeOutProperty);
                }
            }
        }
        /// <summary>
        /// Save writes this into the file, but Load never reads it back.
        /// </summary>
        public string Version
        {
            get { return VersionInfo.StaticVersion; }
        }

        /// <summary>
        /// Loads from the specified filename.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        public bool Load(string filename)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the document's external DTDs and entities are not fetched
                // while parsing.
                doc.XmlResolver = null;
                doc.Load(filename);

                // If the root or Settings element is missing, nothing changes and Load still
                // returns true.
                XmlNode settings = doc.SelectSingleNode("slimPASSWORDS/Settings");
                if (settings != null)
                {
                    // load the name of the last used store
                    XmlNode laststore = settings.SelectSingleNode(LastStoreProperty);
                    if (laststore != null)
                    {
                        // Loaded values go through the property setters, not the fields, so each
                        // real change raises PropertyChanged during loading.
                        LastStore = laststore.InnerText;
                    }
                    // load the value of the auto update count setting
                    XmlNode autoupdate = settings.SelectSingleNode(AutoUpdateCharCountProperty);
                    if (autoupdate != null)
                    {
                        // A non-numeric value makes XmlConvert throw. The catch then returns
                        // false, but settings assigned earlier in this method stay applied.
                        AutoUpdateCharCount = XmlConvert.ToInt32(autoupdate.InnerText);
                    }
                    // load the value of the auto minimize setting
                    XmlNode autominimize = settings.SelectSingleNode(AutoMinimizeProperty);
                    if (autominimize != null)
                    {
                        // XmlConvert accepts only "true", "false", "1" or "0" here; any other text
                        // throws and ends the load as a failure.
                        AutoMinimize = XmlConvert.ToBoolean(autominimize.InnerText);
                    }
                    // load the password scheme
                    XmlNode passwordscheme = settings.SelectSingleNode(PasswordSchemeProperty);
                    if (passwordscheme != null)
                    {
                        // The scheme gets its own element and reads its children itself.
                        m_scheme.Load(passwordscheme);
                    }
                    // load the timeout value
                    XmlNode timeout = settings.SelectSingleNode(TimeOutProperty);
                    // A file without TimeOut is taken as one from an older format. The modal
                    // message box then blocks until it is dismissed, and the remaining elements
                    // are still read afterwards.
                    if (timeout != null)
                    {
                        TimeOut = XmlConvert.ToInt32(timeout.InnerText);
                    }
                    else
                    {
                        // we are upgrading from a previous version, so let's show a nice message explaining the new options
                        MessageBox.Show("New options are available with this version of slimPASSWORDS. You can make" +
                            " slimPASSWORDS automatically close if minimized for a certain period of time, or if" +
                            " your device is locked. These new options are OFF by default.", "New feature",
                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    // load close if locked property
                    XmlNode closeiflocked = settings.SelectSingleNode(CloseIfLockedProperty);
                    if (closeiflocked != null)
                    {
                        CloseIfLocked = XmlConvert.ToBoolean(closeiflocked.InnerText);
                    }
                    // load show password by default property
                    XmlNode showpassword = settings.SelectSingleNode(ShowPasswordByDefaultProperty);
                    if (showpassword != null)
                    {
                        ShowPasswordByDefault = XmlConvert.ToBoolean(showpassword.InnerText);
                    }
                    // load auto clear clipboard property
                    XmlNode clearclipboard = settings.SelectSingleNode(ClearClipboardOnClosePopupProperty);
                    if (clearclipboard != null)
                    {
                        ClearClipboardOnClosePopup = XmlConvert.ToBoolean(clearclipboard.InnerText);
                    }
                }
                // Success only means no exception was thrown; missing elements simply leave their
                // current values.
                return true;
            }
            catch { }
            // Reached when anything throws, such as a missing file, malformed XML or a bad value,
            // after any partial assignments have already been made.
            return false;
        }
        /// <summary>
        /// Saves to the specified filename.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>Whether the settings were written.</returns>
        public bool Save(string filename)
        {
            // Any failure returns false, as in Load.
            try
            {
                // Creates the parent folder if it is missing, so a first save to a new location
                // can succeed.
                string dir = Path.GetDirectoryName(filename);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // Indentation only affects readability, because Load finds elements by name and
                // ignores whitespace.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "  ";

                // Disposing the writer flushes and closes the file, including when an exception
                // leaves the block early.
                using (XmlWriter writer = XmlWriter.Create(filename, settings))
                {
                    writer.WriteStartElement("slimPASSWORDS");

                    // The element order here does not matter to Load, because it selects each
                    // element by name.
                    writer.WriteStartElement("Settings");
                    // write the version number
                    writer.WriteElementString("Version", Version);
                    // write the name of the last loaded store
                    writer.WriteElementString(LastStoreProperty, LastStore);
                    // write the value of the auto update count value
                    writer.WriteElementString(AutoUpdateCharCountProperty, XmlConvert.ToString(AutoUpdateCharCount));
                    // write the value of the auto minimize value
                    writer.WriteElementString(AutoMinimizeProperty, XmlConvert.ToString(AutoMinimize));
                    // write time out value
                    writer.WriteElementString(TimeOutProperty, XmlConvert.ToString(TimeOut));
                    // write close if locked value
                    writer.WriteElementString(CloseIfLockedProperty, XmlConvert.ToString(CloseIfLocked));
                    // write show password by default value
                    writer.WriteElementString(ShowPasswordByDefaultProperty, XmlConvert.ToString(ShowPasswordByDefault));
                    // write auto clear clipboard option
                    writer.WriteElementString(ClearClipboardOnClosePopupProperty, XmlConvert.ToString(ClearClipboardOnClosePopup));
                    // write the password scheme
                    writer.WriteStartElement(PasswordSchemeProperty);
                    // The scheme writes its children inside the PasswordScheme element, and Load
                    // passes that same element back to it.
                    m_scheme.Save(writer);
                    writer.WriteEndElement();

                    // Closes Settings; this and the next call must match the two opening
                    // WriteStartElement calls.
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                // Returned only after the using block has disposed the writer.
                return true;
            }
            catch { }
            // Any failure, such as an invalid path or a denied write, is reported only through
            // this false result.
            return false;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Virtual, so a derived class can add behavior when a property changes.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler unsubscribed after the null
            // check cannot leave a null to invoke.
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
