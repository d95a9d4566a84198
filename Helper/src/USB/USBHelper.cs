/*
 * Reports and turns off USB power saving through WMI and the registry. Hub IDs from Win32_USBHub
 * are matched against root\WMI MSPower_DeviceEnable instances to list which hubs allow power
 * saving, and DisablePowerSaving sets Enable to false on chosen instances. Renesas controllers
 * found through Win32_USBController are handled through the DisableSSLinkPM value under each
 * device's Device Parameters registry key. Most query helpers are lazy iterators, so their work
 * runs only when a caller enumerates them, and both disable paths demand admin rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using Helper.Exceptions;
using Microsoft.Win32;
using quateLor.Extensions;

namespace Helper.USB
{
  [System.Diagnostics.DebuggerDisplay("S/N={SerialNumber}, VID={VID}, PID={PID}")]
  public class UsbDeviceInfo
  {
    /// <summary>
    /// Splits the ID on backslashes: only with exactly three tokens is the third taken as the
    /// serial number and VID and PID read as the four characters after "VID_" and "PID_"; otherwise
    /// the whole ID becomes the serial number and both stay empty. Example:
    /// "USB\VID_1234&amp;PID_ABCD\SN01" gives VID "1234", PID "ABCD", SerialNumber "SN01".
    /// </summary>
    public UsbDeviceInfo(string deviceId)
    {
      this.VID = string.Empty;
      this.PID = string.Empty;

      string[] tokens = deviceId.Split('\\');

      if (tokens.Count() == 3)
      {
        this.SerialNumber = tokens[2];

        var vid_index = deviceId.IndexOf("VID_");
        if (vid_index >= 0)
        {
          var sub = deviceId.Substring(vid_index + 4);
          this.VID = sub.Substring(0, 4);
        }

        var pid_index = deviceId.IndexOf("PID_");
        if (pid_index >= 0)
        {
          var sub = deviceId.Substring(pid_index + 4);
          this.PID = sub.Substring(0, 4);
        }
      }
      else
      {
        this.SerialNumber = deviceId;
      }
    }

    public string VID { get; }

    public string PID { get; }

    public string SerialNumber { get; }
  }

  public static class USB_Helper
  {
    /// <summary>
    /// Keeps each MSPower_DeviceEnable instance whose name, with its trailing underscore-digit
    /// suffix stripped, matches a hub ID by a case-insensitive substring test. The returned tuples
    /// carry the unstripped instance name, which is what the DisablePowerSaving overload compares
    /// against.
    /// </summary>
    public static IList<(string device, bool powerSaveEnabled)> GetUSBPowerSavingEntries()
    {
        // ReSharper disable once InconsistentNaming
        IList<string> usbHubs = GetUsbHubs().ToList();

        // ReSharper disable once InconsistentNaming
        IList<(string device, bool powerSaveEnabled)> powerSavingEntries =
            GetPowerSavingEnabledState().Where(elem => usbHubs.Contains(StripInstanceSuffix(elem.property), (a, b) => a.IndexOf(b, StringComparison.OrdinalIgnoreCase) >= 0))
                                        .ToList();

        LogInstance.SystemInformation.Info("Found the following USB power saving entries:");

        foreach ((var device, var powerSaveEnabled) in powerSavingEntries)
        {
            LogInstance.SystemInformation.Info($"{device} - Power saving enabled: {powerSaveEnabled}");
        }

        return powerSavingEntries;
    }

    public static IList<(string controller, bool? powerSaveEnabled)> GetRenesasUSBPowerSavingEntries()
    {
      return LogRenesasPowerSavingEntries().ToList();
    }

    /// <summary>
    /// Nothing is read until the sequence is enumerated. For each controller whose manufacturer
    /// contains "Renesas", opens its Device Parameters key in the 64-bit HKLM view and calls
    /// accessor with the ID, derived state and key before yielding; the key is disposed once the
    /// iterator moves on, so accessor must finish inside the call, and it receives null when the
    /// subkey is missing.
    /// </summary>
    private static IEnumerable<(string, bool?)> AccessRenesasRegEntries(Action<string, bool?, RegistryKey> accessor, bool writable = false)
    {
      // ReSharper disable once InconsistentNaming
      var usbController = GetUsbController().Where(item => item.Manufacturer.Contains("Renesas", StringComparison.OrdinalIgnoreCase));

      foreach ((var mf, var id) in usbController)
      {
        using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
        {
          using (RegistryKey key = root.OpenSubKey($@"SYSTEM\CurrentControlSet\Enum\{id}\Device Parameters", writable))
          {
              // ReSharper disable once InconsistentNaming
              object value = key?.GetValue("DisableSSLinkPM", null);
              // A stored 0 maps to true, any other number to false, and a missing key or value to
              // null, which the log callback reports as not supported.
              bool? enabled = (value != null) ? Convert.ToUInt32(value) == 0 : null;
              accessor(id, enabled, key);
              yield return (id, enabled);
          }
        }
      }
    }
    
    /// <summary>
    /// Yields each DeviceID, possibly null; searcher and collection are disposed when enumeration
    /// completes or is abandoned.
    /// </summary>
    private static IEnumerable<string> GetUsbHubs()
    {
        LogInstance.Operation.Debug("SELECT * FROM Win32_USBHub:");

        using (var searcher = new ManagementObjectSearcher(QUERY_USB_HUBS))
        using (ManagementObjectCollection collection = searcher.Get())
        {
            foreach (ManagementBaseObject objUSB in collection)
            {
                var deviceID = (string)objUSB.GetPropertyValue(DEVICE_ID);

                LogInstance.Operation.Debug(deviceID ?? "");

                yield return deviceID;
            }
        }
    }

    private static IEnumerable<(string Manufacturer, string PNPDeviceID)> GetUsbController()
    {
      LogInstance.Operation.Debug("SELECT * FROM Win32_USBController:");

      using (var searcher = new ManagementObjectSearcher(QUERY_USB_CONTROLLER))
      using (ManagementObjectCollection collection = searcher.Get())
      {
        foreach (var objUSB in collection)
        {
          var mf = (string)objUSB.GetPropertyValue(PropertyName);
          var id = (string)objUSB.GetPropertyValue(DEVICE_ID);

          LogInstance.Operation.Debug($"{mf}: {id}");

          yield return (mf, id);
        }
      }
    }

    /// <summary>
    /// Queries the root\WMI namespace rather than the default one; a true Enable is what callers
    /// treat as power saving enabled.
    /// </summary>
    private static IEnumerable<(string property, bool enabled)> GetPowerSavingEnabledState()
    {
      LogInstance.Operation.Debug("SELECT * FROM MSPower_DeviceEnable:");

      using (var searcher = new ManagementObjectSearcher(new ManagementScope(ROOT_WMI), new ObjectQuery(QUERY_MSPOWER_DEVICE_ENABLE)))
      {
        using (var queryCollection = searcher.Get())
        {
          foreach (ManagementObject m in queryCollection)
          {
            var instanceName = (string)m.GetPropertyValue(INSTANCE_NAME);
            var enable       = (bool)m.GetPropertyValue(ENABLE);

            LogInstance.Operation.Debug($"{instanceName} - Enabled : {enable}");

            yield return (instanceName, enable);
          }
        }
      }
    }

    /// <summary>
    /// Throws before touching WMI when the user is not an admin. Re-queries every instance and, for
    /// those whose full name appears in instances, sets Enable to false and writes it back with
    /// Put. A lazy instances sequence is re-run for every WMI instance checked.
    /// </summary>
    public static void DisablePowerSaving(IEnumerable<string> instances)
    {
      if (!ProcessHelper.IsUserAdmin)
      {
          LogInstance.Operation.Error("Current user has no admin permissions. Disabling power saving not possible.");
          throw new UserHasNoAdminRightsException();
      }

      LogInstance.Operation.Info("Disabling power saving for USB hubs...");

      using (var searcher = new ManagementObjectSearcher(new ManagementScope(ROOT_WMI), new ObjectQuery(QUERY_MSPOWER_DEVICE_ENABLE)))
      {
        using (var queryCollection = searcher.Get())
        {
          foreach (ManagementObject m in queryCollection)
          {
            var instanceName = (string)m.GetPropertyValue(INSTANCE_NAME);

            if (instances.Contains(instanceName))
            {
              m.SetPropertyValue(ENABLE, false);
              m.Put();

              LogInstance.Operation.Info($"{instanceName}: Disabled power saving.");
            }
          }
        }
      }
    }

    /// <summary>
    /// The lazy Select runs over an already built list, so the repeated enumeration in the overload
    /// stays cheap.
    /// </summary>
    public static void DisablePowerSaving()
    {
      // ReSharper disable once InconsistentNaming
      var entriesWithPowerSaveEnabled = GetUSBPowerSavingEntries().Where(item => item.powerSaveEnabled);

      DisablePowerSaving(entriesWithPowerSaveEnabled.Select(item => item.device));
    }

    public static void DisableRenesasUSBPowerSaving()
    {
      if (!ProcessHelper.IsUserAdmin)
      {
        LogInstance.Operation.Error("Current user has no admin permissions. Disabling power saving not possible.");
        throw new UserHasNoAdminRightsException();
      }

      // ToList forces the lazy iterator; without it no registry key would be opened or written.
      DisableRenesasPowerSavingEntries().ToList();
    }

    /// <summary>
    /// Returns an eager list. With vendors null or empty every hub is kept; otherwise a hub is kept
    /// when any vendor string contains its VID ignoring case, so "vid_1234" matches VID "1234", and
    /// a hub with an empty VID matches every vendor string.
    /// </summary>
    public static IEnumerable<UsbDeviceInfo> GetAllUSBDevices(IList<string> vendors)
    {
      ManagementObjectCollection usb_hubs;

      using (var searcher = new ManagementObjectSearcher("Select * From Win32_USBHub"))
      {
        usb_hubs = searcher.Get();
      }

      List<UsbDeviceInfo> deviceInfos = new List<UsbDeviceInfo>();

      var filter = vendors != null && vendors.Count() > 0;

      foreach (ManagementBaseObject device in usb_hubs)
      {
        UsbDeviceInfo info = new UsbDeviceInfo((string)device.GetPropertyValue(DEVICE_ID));

        var filtered = filter && vendors.Where(v => v.Contains(info.VID, StringComparison.InvariantCultureIgnoreCase)).Any();

        if (filter)
        {
          if (filtered)
          {
            deviceInfos.Add(info);
          }
        }
        else
        {
          deviceInfos.Add(info);
        }
      }

      // Disposed here because the collection outlives the searcher's using block.
      usb_hubs.Dispose();

      return deviceInfos;
    }

    private static void LogManagementObjectProperties(ManagementBaseObject mgm)
    {
      foreach (PropertyData prop in mgm.Properties)
      {
        var val = mgm.GetPropertyValue(prop.Name);

        LogInstance.Operation.Info($"PlateHandler: {prop.Name,-30}: {(val != null ? val.ToString() : "null")}");
      }
    }

    /// <summary>
    /// Removes only a single trailing underscore-digit pair: "ABC_0" becomes "ABC", while "ABC_12"
    /// stays unchanged because the pattern allows one digit before the end.
    /// </summary>
    internal static string StripInstanceSuffix(string path)
    {
      Regex  re     = new Regex("_[0-9]$");
      var    tokens = re.Split(path);
      return tokens[0];
    }

    /// <summary>
    /// The header is logged at once, but per-controller lines appear only as the returned sequence
    /// is enumerated; keys are opened read-only.
    /// </summary>
    internal static IEnumerable<(string controller, bool? powerSaveEnabled)> LogRenesasPowerSavingEntries()
    {
      LogInstance.SystemInformation.Info("Found the following Renesas USB power saving entries:");

      return AccessRenesasRegEntries((deviceId, enabled, key) =>
      {
        var enabledStatus = (enabled.HasValue) ? $"{enabled}" : "not supported";
        LogInstance.SystemInformation.Info($"{deviceId} - Power saving enabled: {enabledStatus}");
      }, false);
    }

    /// <summary>
    /// Opens keys writable and writes 1 only where the value currently reads 0; controllers without
    /// key or value are skipped. Nothing runs until enumerated, which DisableRenesasUSBPowerSaving
    /// does after its admin check.
    /// </summary>
    internal static IEnumerable<(string controller, bool? powerSaveEnabled)> DisableRenesasPowerSavingEntries()
    {
      LogInstance.Operation.Info("Disabling power saving for Renesas controller...");

      return AccessRenesasRegEntries((deviceId, enabled, key) =>
      {
        if (enabled.HasValue && enabled.Value)
        {
          // An int is stored as a REG_DWORD, so the next read yields 1 and reports false.
          key.SetValue("DisableSSLinkPM", 1);

          LogInstance.Operation.Info($"{deviceId}: Disabled power saving.");
        }
      }, true);
    }

    // ReSharper disable InconsistentNaming
    private const string ROOT_WMI = @"\\.\ROOT\WMI";

    private const string INSTANCE_NAME = "InstanceName";

    // ReSharper disable once InconsistentNaming
    private const string ENABLE = "Enable";

    private const string DEVICE_ID = "DeviceID";

    private const string QUERY_MSPOWER_DEVICE_ENABLE = "SELECT * FROM MSPower_DeviceEnable";

    private const string QUERY_USB_HUBS = "SELECT * FROM Win32_USBHub";

    private const string QUERY_USB_CONTROLLER = "SELECT * FROM Win32_USBController";

    private const string PropertyName = "Manufacturer";

    private const string DISABLE_POWER_SAVING_RENESAS = "DisableSSLinkPM";
    // ReSharper restore InconsistentNaming
  }
}
