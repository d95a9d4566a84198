/*
 * Builds the list of selectable fluorescence hardware sets, each holding light sources, dichroic
 * mirrors and emission filters. GetDevices creates two fixed entries from the Cv4Settings and
 * NyOneSciSettings tables and wraps each kept item in a Lightsource, Dichro or EmissionFilter
 * model. A second, private path reads an installation's environment configuration file and follows
 * each device's MainConfiguration file. For each device, the nested ComponentConfiguration picks
 * the light source, dichro, emission filter, objective and camera subtrees by matching substrings
 * of the device type name. Deselect clears the selection flags across all three component lists of
 * one device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Helper;
using Helper.Config;
using DeviceSettingsDatabase;

namespace FluorescenceViewer.Models
{
    /// <summary>
    /// The constructor is private, so instances come only from the factory code in this class.
    /// Deselect dereferences all three component lists, so each must be non-null before it is
    /// called.
    /// </summary>
    public class Device
    {
        public string Type { get; set; }
        public List<EmissionFilter> EmissionFilters { get; set; }
        public List<Dichro> Dichros { get; set; }
        public List<Lightsource> Lightsources { get; set; }

        /// <summary>
        /// Private so that devices are built through GetDevices, which fills every list.
        /// </summary>
        private Device() { }

        /// <summary>
        /// Clears IsSelected on every light source, dichro and emission filter. The Dichro and
        /// EmissionFilter setters raise a notification only for items that were actually selected.
        /// </summary>
        public void Deselect()
        {
            Lightsources.ForEach(l => l.IsSelected = false);
            Dichros.ForEach(d => d.IsSelected = false);
            EmissionFilters.ForEach(e => e.IsSelected = false);
        }

        public static async Task<List<Device>> GetDevices(CancellationToken ct)
        {
            var devices = new List<Device>();
            // These filters drop placeholder slots whose Abbreviation is "Empty" or "N/A". Light
            // sources also drop EXC-VIOLET and EXC-BF, so those never appear as selectable
            // sources.
            Func<LedItem, bool> ledCheck = l => l.Abbreviation != "Empty" && l.Abbreviation != "N/A" && l.Abbreviation != "EXC-VIOLET" && l.Abbreviation != "EXC-BF";
            Func<DichroItem, bool> dichroCheck = d => d.Abbreviation != "Empty" && d.Abbreviation != "N/A";
            Func<EmiFilterItem, bool> emifilterCheck = e => e.Abbreviation != "Empty" && e.Abbreviation != "N/A";

            // Both entries are built the same way: take the settings table's values, keep those
            // that pass the filters above, and wrap them in models. Each Dichro and EmissionFilter
            // constructor computes its band series at this point.
            var cv4 = new Cv4Settings();
            devices.Add(new Device() { Type = "CELLAVISTA 4 (All)", Lightsources = cv4.Leds.Values.Where(ledCheck).Select(l => new Lightsource(l)).ToList(), EmissionFilters = cv4.EmiFilter.Values.Where(emifilterCheck).Select(e => new EmissionFilter(e)).ToList(), Dichros = cv4.Dichros.Values.Where(dichroCheck).Select(d => new Dichro(d)).ToList() });
            var nyones = new NyOneSciSettings();
            devices.Add(new Device() { Type = "NYONE (All)", Lightsources = nyones.Leds.Values.Where(ledCheck).Select(l => new Lightsource(l)).ToList(), EmissionFilters = nyones.EmiFilter.Values.Where(emifilterCheck).Select(e => new EmissionFilter(e)).ToList(), Dichros = nyones.Dichros.Values.Where(dichroCheck).Select(d => new Dichro(d)).ToList() });
            // The returned list always has exactly two devices, in this order: the CELLAVISTA 4
            // set first, then NYONE.
            return devices;
        }

        /// <summary>
        /// Holds the configuration subtrees for one device, chosen by its type name. Any property
        /// whose branch is not taken, or whose lookup yields null, stays null, and callers check
        /// EmissionFilters and Lightsources.
        /// </summary>
        private class ComponentConfiguration
        {
            public string Type { get; set; }
            public Configuration Lightsources { get; set; }
            public Configuration DichroFilters { get; set; }
            public Configuration EmissionFilters { get; set; }
            public Configuration Objectives { get; set; }
            public Configuration ImageCamera { get; }

            public ComponentConfiguration(string deviceType, Configuration DeviceConfiguration)
            {
                Type = deviceType;
                // Matching is case-insensitive substring matching. For example, "CellaVista 4
                // (Installed)" lowers to "cellavista 4 (installed)", which contains "cellavista"
                // but not "basic", so the EMU\LEDs branch is taken.
                string deviceTypenameLower = deviceType.ToLower();
                var UnitsConfiguration = DeviceConfiguration.GetSubConfigurationFromTree(@"Device\Unit Manager\Units");
                // The camera subtree name comes from the device configuration's ImageCam entry and
                // is resolved for every device type, including unknown ones.
                ImageCamera = UnitsConfiguration.GetSubConfigurationFromTree($@"Units\{DeviceConfiguration["ImageCam"]}");
                if (deviceTypenameLower.Contains("cellavista"))
                {
                    // Order matters here: "basic" is tested before "cellavista 4", so a name
                    // containing both takes the BMU light source path.
                    if (deviceTypenameLower.Contains("basic"))
                    {
                        Lightsources = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\BMU\LightSources", false);
                    }
                    else if (deviceTypenameLower.Contains("cellavista 4"))
                    {
                        Lightsources = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\EMU\LEDs", false);
                    }
                    else
                    {
                        Lightsources = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\EMU\LEDAxis\LED Wheel", false);
                    }

                    DichroFilters = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\EMU\DichroAxis\Dichro Wheel", false);
                    EmissionFilters = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\EMU\FilterAxis\Filter Wheel", false);
                    Objectives = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\OCU\Wheel", true);
                }
                else if (deviceTypenameLower.Contains("nyone"))
                {
                    // Four candidate paths are tried, and the two NyOne spellings differ only in
                    // case. SingleOrDefault yields null when none resolves, which is logged, and
                    // throws if more than one resolves.
                    string[] paths = {
                        @"Units\NyOne\LEDs", @"Units\NyONE\LEDs", @"Units\EMU\LEDs", @"Units\Nanospot\LEDs"
                    };
                    // select NyOne LEDs or EMU LEDS 
                    Lightsources = paths.Select(path => UnitsConfiguration.GetSubConfigurationFromTree(path, false)).Where(cfg => cfg != null).SingleOrDefault();
                    if (Lightsources == null)
                    {
                        LogInstance.Operation.Error("Cannot find lightsources. searched in paths: " + string.Join(", ", paths));
                    }
                    // Unlike the light source lookup, Single throws when neither filter wheel path
                    // resolves or when both do. The exception leaves the constructor, so it ends
                    // the whole installed-device scan rather than skipping this device.
                    string[] filterpaths = {
                        @"Units\FilterAxis\EMI Filter Wheel", @"Units\EMU\FilterAxis\Filter Wheel"
                    };
                    // select NyOne or EMU emission filter wheel
                    EmissionFilters = filterpaths.Select(path => UnitsConfiguration.GetSubConfigurationFromTree(path, false)).Where(cfg => cfg != null).Single();
                    // DichroFilters is set only for names containing "nyone sci"; other NyOne
                    // variants leave it null.
                    if (deviceTypenameLower.Contains("nyone sci"))
                    {
                        DichroFilters = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\EMU\DichroAxis\Dichro Wheel", false);
                    }
                    // Names containing "nyone sci" use the OCU wheel path, while other NyOne names
                    // use the ObjectiveChangerUnit wheel.
                    if (deviceTypenameLower.Contains("nyone sci"))
                    {
                        Objectives = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\OCU\Wheel", true);
                    }
                    else
                    {
                        Objectives = UnitsConfiguration.GetSubConfigurationFromTree(@"Units\ObjectiveChangerUnit\Wheel", true);
                    }
                }
                else
                {
                    // Unknown types keep Lightsources and EmissionFilters null, so
                    // GetComponentConfigurations skips them.
                    s_logger.Error("unknown device type: " + deviceType);
                }
            }

            private static NLog.Logger s_logger = NLog.LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Reads the environment configuration file and returns one ComponentConfiguration per
        /// usable installed device. It throws when the file is missing or when no device qualifies.
        /// </summary>
        private static async Task<List<ComponentConfiguration>> GetComponentConfigurations(string envConfigFile, CancellationToken ct)
        {
            var deviceTypes = new List<ComponentConfiguration>();
            if (!System.IO.File.Exists(envConfigFile))
            {
                throw new Exception("Please run this software on a computer with YT Installation and connected to the device. File: " + envConfigFile + " missing.");
            }

            // Each top-level sub-configuration describes one device, except the Evaluation and
            // Automation entries, which are skipped.
            foreach (var DeviceConfiguration in new Configuration(envConfigFile, "", true).SubConfigurations)
            {
                if (DeviceConfiguration.Name == "Evaluation" || DeviceConfiguration.Name == "Automation")
                {
                    continue;
                }
                var MainConfigFilePath = DeviceConfiguration["MainConfiguration"].ValueAsString;
                // The device type name is the name of the folder holding the main configuration
                // file. For example, a main file inside a folder named NyONE gives "NyONE
                // (Installed)", which ComponentConfiguration matches through "nyone".
                var DeviceConfigurationDirInfo = new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(MainConfigFilePath));
                var mainConfiguration = new Configuration(MainConfigFilePath, "", true);
                var TheDeviceConfiguration = mainConfiguration.GetSubConfigurationByName("Device");
                var compConf = new ComponentConfiguration(DeviceConfigurationDirInfo.Name + " (Installed)", TheDeviceConfiguration);

                // A device without emission filters or light sources is logged and skipped rather
                // than failing the scan.
                if(compConf.EmissionFilters == null)
                {
                    LogInstance.Operation.Info("Can't add device: " + DeviceConfigurationDirInfo.Name + ". No Emission Filters.");
                    continue;
                }
                if(compConf.Lightsources == null)
                {
                    LogInstance.Operation.Info("Can't add device: " + DeviceConfigurationDirInfo.Name + ". No Lightsources.");
                    continue;
                }
                LogInstance.Operation.Info("Add device: "+DeviceConfigurationDirInfo.Name);
                deviceTypes.Add(compConf);
            }
            // An empty result is raised as an error, so callers never receive an empty list.
            if (deviceTypes.Count == 0)
            {
                throw new Exception("cannot find a valid configuration in " + envConfigFile + ".");
            }
            return deviceTypes;
        }
    }
}
