// Stand-in for the phone's Microsoft.WindowsMobile.Status (a device API). The device is never
// rotated and has no keyboard; it counts as locked only when the environment variable
// DEVICE_LOCKED is 1. Changed never fires here.
using System;

namespace Microsoft.WindowsMobile.Status
{
  public enum SystemProperty
  {
    DisplayRotation
  }

  public class ChangeEventArgs : EventArgs
  {
  }

  public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

  public class SystemState
  {
    public SystemState(SystemProperty property)
    {
    }

    public event ChangeEventHandler Changed
    {
      add { }
      remove { }
    }

    public void Dispose()
    {
    }

    public static bool KeyLocked
    {
      get { return false; }
    }

    public static bool DeviceLocked
    {
      get { return Environment.GetEnvironmentVariable("DEVICE_LOCKED") == "1"; }
    }

    public static bool KeyboardPresent
    {
      get { return false; }
    }

    public static int DisplayRotation
    {
      get { return 0; }
    }
  }
}
