using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace AlneNex.SlimPasswords
{
  /// <summary>
  /// How generated passwords are made: their length and the kinds of characters they use.
  /// </summary>
  internal class PasswordScheme
  {
    public const string LowercaseCharacters = "abcdefghijklmnopqrstuvwxyz";
    public const string UppercaseCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public const string DigitCharacters = "0123456789";
    /// <summary>
    /// Every printable ASCII symbol.
    /// </summary>
    public const string SymbolCharacters = "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";
    /// <summary>
    /// Symbols that web sites accept and that need no escaping in an address or a form.
    /// </summary>
    public const string WebSafeSymbolCharacters = "!#$*-.@_~";

    private int m_length;

    /// <param name="useDefaults">Starts from 12 characters of letters and digits; false starts
    /// from nothing chosen.</param>
    public PasswordScheme(bool useDefaults)
    {
      Length = 12;
      LowercaseLetters = UppercaseLetters = Digits = useDefaults;
    }

    /// <summary>
    /// The number of characters, from 4 to 64.
    /// </summary>
    public int Length
    {
      get { return m_length; }
      set { m_length = Math.Max(4, Math.Min(64, value)); }
    }

    public bool LowercaseLetters { get; set; }

    public bool UppercaseLetters { get; set; }

    public bool Digits { get; set; }

    public bool Symbols { get; set; }

    public bool WebSafeSymbols { get; set; }

    /// <summary>
    /// The characters a password is drawn from; all symbols win over web-safe ones.
    /// </summary>
    public string Characters
    {
      get
      {
        return (LowercaseLetters ? LowercaseCharacters : "") + (UppercaseLetters ? UppercaseCharacters : "") +
          (Digits ? DigitCharacters : "") + (Symbols ? SymbolCharacters : WebSafeSymbols ? WebSafeSymbolCharacters : "");
      }
    }

    /// <summary>
    /// Makes a password of <see cref="Length"/> characters drawn evenly, by a cryptographic random
    /// generator, from <see cref="Characters"/>; empty when no kind is chosen.
    /// </summary>
    public string Generate()
    {
      string characters = Characters;
      StringBuilder password = new StringBuilder(Length);
      byte[] random = new byte[1];
      int limit = 256 - 256 % Math.Max(1, characters.Length);
      using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
      {
        while (characters.Length > 0 && password.Length < Length)
        {
          generator.GetBytes(random);
          if (random[0] < limit)
          {
            password.Append(characters[random[0] % characters.Length]);
          }
        }
      }
      return password.ToString();
    }

    /// <summary>
    /// Reads the values in <paramref name="node"/>; a missing one keeps its value.
    /// </summary>
    public bool Load(XmlNode node)
    {
      try
      {
        Length = ReadInt(node, "Length", Length);
        LowercaseLetters = ReadBool(node, "LowercaseLetters", LowercaseLetters);
        UppercaseLetters = ReadBool(node, "UppercaseLetters", UppercaseLetters);
        Digits = ReadBool(node, "Digits", Digits);
        Symbols = ReadBool(node, "Symbols", Symbols);
        WebSafeSymbols = ReadBool(node, "WebSafeSymbols", WebSafeSymbols);
        return true;
      }
      catch (FormatException)
      {
        return false;
      }
    }

    /// <summary>
    /// Writes the values into the element the caller has opened.
    /// </summary>
    public void Save(XmlWriter writer)
    {
      writer.WriteElementString("Length", XmlConvert.ToString(Length));
      writer.WriteElementString("LowercaseLetters", XmlConvert.ToString(LowercaseLetters));
      writer.WriteElementString("UppercaseLetters", XmlConvert.ToString(UppercaseLetters));
      writer.WriteElementString("Digits", XmlConvert.ToString(Digits));
      writer.WriteElementString("Symbols", XmlConvert.ToString(Symbols));
      writer.WriteElementString("WebSafeSymbols", XmlConvert.ToString(WebSafeSymbols));
    }

    private static int ReadInt(XmlNode node, string name, int value)
    {
      XmlNode child = node.SelectSingleNode(name);
      return child == null ? value : XmlConvert.ToInt32(child.InnerText);
    }

    private static bool ReadBool(XmlNode node, string name, bool value)
    {
      XmlNode child = node.SelectSingleNode(name);
      return child == null ? value : XmlConvert.ToBoolean(child.InnerText);
    }
  }
}
