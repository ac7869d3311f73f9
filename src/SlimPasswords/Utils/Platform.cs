/*
 * Reads the device platform type string through SystemParametersInfo and reports whether it names
 * a smartphone.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace AlneNex.SlimPasswords.Utils
{
  internal static class Platform
  {
    [DllImport("coredll.dll", PreserveSig = true, SetLastError = false)]
    private static extern int SystemParametersInfo(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);
    private const uint SPI_GETPLATFORMTYPE = 257;

    private static string GetSystemParameter(uint uiParam)
    {
      StringBuilder sb = new StringBuilder(128);
      // The buffer holds 128 characters and its capacity is passed as the size; a zero return
      // gives an empty string.
      if (SystemParametersInfo(uiParam, (uint)(sb.Capacity), sb, 0) == 0)
      {
        return String.Empty;
      }
      return sb.ToString();
    }

    public static string GetPlatformType()
    {
      return GetSystemParameter(SPI_GETPLATFORMTYPE);
    }

    public static bool IsWindowsMobileStandard
    {
      get
      {
        // Lower-casing makes the comparison case-insensitive; a failed query gives an empty string
        // and so false.
        return GetPlatformType().ToLower() == "smartphone";
      }
    }
  }
}
