/*
 * Holds the password items of one store, and a parallel list of ItemStrength entries used to rank
 * those items for searching. It also reads and writes the store as a file. Each item added, loaded
 * or deleted through this class is paired with exactly one ItemStrength, so the two lists stay in
 * step. Load and Save run the same pipeline in opposite directions: file, then an AesStream keyed
 * by the password, then Deflate compression, then an XML document of PasswordStore/Items/Item
 * elements, where each PasswordItem reads or writes its own content. The file name and main
 * password change only after a load or save completes, and any failure inside Load or Save reaches
 * callers as an ApplicationException wrapping the cause.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml;
using AlneNex.Utils;

namespace AlneNex.SlimPasswords
{
    /// <summary>
    /// An object that represents a password store.
    /// </summary>
    internal class PasswordStore
    {
        #region Private/Protected Members

        /// <summary>
        /// Items in insertion or file order; Save writes them in this order.
        /// </summary>
        private List<PasswordItem> m_passwords = new List<PasswordItem>();
        /// <summary>
        /// Holds one entry per item in m_passwords, but UpdateStrengths reorders it in place, so
        /// its order is the last ranking requested rather than the item order.
        /// </summary>
        private List<ItemStrength> m_strengths = new List<ItemStrength>();

        /// <summary>
        /// Both stay empty until the validating constructor, Load or Save sets them.
        /// </summary>
        private string m_fileName = String.Empty;
        private string m_mainPassword = String.Empty;

        #endregion

        /// <summary>
        /// Leaves the file name and password empty; a store made this way has no file until Save is
        /// given one.
        /// </summary>
        public PasswordStore()
        {
        }

        /// <summary>
        /// Creates a new <see cref="PasswordStore" /> object that represents a password store file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="password">The password.</param>
        public PasswordStore(string fileName, string password)
        {
            // Only records the name and password; the file is not opened here, so a missing file
            // or a wrong password shows up later, when Load is called.
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName.Length == 0)
            {
                throw new ArgumentException("The fileName cannot be empty.", "fileName");
            }

            if (password == null)
            {
                throw new ArgumentNullException("password");
            }
            if (password.Length == 0)
            {
                throw new ArgumentException("The password cannot be empty.", "password");
            }

            m_fileName = fileName;
            m_mainPassword = password;
        }

        #region Properties

        /// <summary>
        /// Gets the filename of the store.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get
            {
                return m_fileName;
            }
        }

        /// <summary>
        /// Holds the password of the last successful Load or Save, or the one given to the
        /// constructor.
        /// </summary>
        internal string MainPassword
        {
            get
            {
                return m_mainPassword;
            }
        }

        /// <summary>
        /// Gets the strengths of items in the store.
        /// </summary>
        /// <value>The strengths.</value>
        public IEnumerable<ItemStrength> Strengths
        {
            get
            {
                // Returns the list itself, so enumeration follows the order left by the latest
                // UpdateStrengths call.
                return m_strengths;
            }
        }

        /// <summary>
        /// Gets the data items in the store.
        /// </summary>
        /// <value>The passwords.</value>
        public IEnumerable<PasswordItem> Passwords
        {
            get
            {
                return m_passwords;
            }
        }

        #endregion

        /// <summary>
        /// Adds an item to the password collection
        /// </summary>
        public void AddPasswordItem(PasswordItem item)
        {
            // There is no duplicate check: adding the same item twice gives it two entries in each
            // list.
            m_passwords.Add(item);
            m_strengths.Add(new ItemStrength(item));
        }

        /// <summary>
        /// Removes an item from the password collection
        /// </summary>
        public void DeletePasswordItem(PasswordItem item)
        {
            // The strength entry is looked up only when the item was actually in the list;
            // List.Remove drops just the first match.
            if (m_passwords.Remove(item))
            {
                ItemStrength itemStrength = m_strengths.Find(itemStrength => (itemStrength.Item == item));

                if (itemStrength != null)
                {
                    m_strengths.Remove(itemStrength);
                }
            }
        }

        /// <summary>
        /// With a null or empty command the strengths are not recomputed, and the list is sorted by
        /// item name ignoring case, e.g. "bank", "Email", "forum". Otherwise every entry recomputes
        /// its strength against the command, and the list is sorted by ItemStrength's own
        /// comparison.
        /// </summary>
        public void UpdateStrengths(string command)
        {
            if (String.IsNullOrEmpty(command))
            {
                m_strengths.Sort(delegate(ItemStrength first, ItemStrength second)
                {
                    return String.Compare(first.Item.Name, second.Item.Name, true);
                });
            }
            else
            {
                foreach (var strength in m_strengths)
                {
                    strength.UpdateStrength(command);
                }

                m_strengths.Sort();
            }
        }

        /// <summary>
        /// Loads the specified password file into this store.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="password">The password.</param>
        public void Load(string fileName, string password)
        {
            try
            {
                // FileMode.Open makes a missing file throw FileNotFoundException, which gets its
                // own message below.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
                {
                    using (AesStream aesStream = new AesStream(fileStream, password, 256, false))
                    {
                        using (DeflateStream deflateStream = new DeflateStream(aesStream, CompressionMode.Decompress))
                        {
                            XmlDocument document = new XmlDocument();
                            // With no resolver, the parser does not fetch external DTDs or
                            // entities named in the file.
                            document.XmlResolver = null;

                            document.Load(deflateStream);
                            // Closing checks the file's authentication tag, so a tampered file that
                            // still parses is refused here, before anything below is adopted.
                            deflateStream.Close();

                            // The path matches the layout Save writes: a PasswordStore root, one
                            // Items element, and an Item element per entry.
                            XmlNodeList items = document.SelectNodes("//PasswordStore/Items/Item");

                            // The current items are discarded only after the whole file has
                            // decrypted, parsed and closed, so a load that fails before this point
                            // leaves the store as it was.
                            m_passwords.Clear();
                            m_strengths.Clear();
                            foreach (XmlNode itemNode in items)
                            {
                                // Each item is guarded on its own: an item whose Load returns
                                // false is skipped silently, one that throws is traced and
                                // skipped, and the remaining items still load.
                                try
                                {
                                    PasswordItem item = new PasswordItem(this);

                                    if (item.Load(itemNode))
                                    {
                                        m_passwords.Add(item);
                                        m_strengths.Add(new ItemStrength(item));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.WriteLine("[EX] PasswordStore.Load: Loading an item threw an error.");
                                    Trace.WriteLine(ex.Message);
                                }
                            }
                            // Reached only after every item node has been processed.
                            m_fileName = fileName;
                            m_mainPassword = password;
                        }
                    }
                }
            }
            catch (CryptographicException cex)
            {
                // Any cryptographic failure is reported to the user as a wrong password.
                Trace.WriteLine("[EX] PasswordStore.Load: CryptographicException.");
                Trace.WriteLine(cex.Message);
                throw new ApplicationException(
                    "Could not decrypt the password store file. The password is invalid.", cex);
            }
            catch (FileNotFoundException fex)
            {
                Trace.WriteLine("[EX] PasswordStore.Load: FileNotFoundException.");
                Trace.WriteLine(fex.Message);
                throw new ApplicationException(
                    "The specified password store file does not exist.", fex);
            }
            catch (XmlException xmlEx)
            {
                // Raised when the decompressed content is not readable XML.
                Trace.WriteLine("[EX] PasswordStore.Load: XmlException.");
                Trace.WriteLine(xmlEx.Message);
                throw new ApplicationException(
                    "The specified file does not seem to be a valid slimKEYS password store file.", xmlEx);
            }
            catch (Exception ex)
            {
                // Anything not matched above becomes a generic error, with the original exception
                // kept as the inner exception.
                Trace.WriteLine("[EX] PasswordStore.Load: Loading and decrypting the password store threw an error.");
                Trace.WriteLine(ex.Message);
                throw new ApplicationException("An unexpected error occurred reading your password store file.", ex);
            }
        }

        /// <summary>
        /// Saves the data to the store.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="password">The password.</param>
        public void Save(string fileName, string password)
        {
            try
            {
                // FileMode.Create creates the file, or truncates an existing one before anything
                // is written.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
                {
                    using (AesStream aesStream = new AesStream(fileStream, password, 256, true))
                    {
                        using (DeflateStream deflateStream = new DeflateStream(aesStream, CompressionMode.Compress))
                        {
                            // Disposal runs innermost first: the writer flushes into the
                            // DeflateStream, and the DeflateStream writes its last block into the
                            // AesStream before that stream and the file close. This nesting order
                            // must be kept.
                            using (XmlWriter writer = XmlWriter.Create(deflateStream))
                            {
                                writer.WriteStartDocument();
                                writer.WriteStartElement("PasswordStore");
                                writer.WriteStartElement("Items");
                                // Each item writes its own content inside the Item element opened
                                // for it here.
                                foreach (PasswordItem item in m_passwords)
                                {
                                    writer.WriteStartElement("Item");
                                    item.Save(writer);
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }
                        }
                    }
                }
                // These are set only after the using blocks have closed every stream, so a failure
                // while finishing the file keeps the previous name and password.
                m_fileName = fileName;
                m_mainPassword = password;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[EX] PasswordStore.Save: Encrypting and saving the password store threw an error.");
                Trace.WriteLine(ex.Message);
                throw new ApplicationException("An unexpected error occurred writing your password store file.", ex);
            }
        }
    }
}
