using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DeviceSettingsDatabase;
using Helper.Config;
using WPFHelper;

namespace Example
{
    /// <summary>
    /// Shows the three libraries at work: a filter table, a configuration saved as XML and read
    /// back, and two lists side by side.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var cv4 = new Cv4Settings();
            Console.WriteLine("CV4 filter table");
            Print("LEDs", cv4.Leds.Values.Select(i => (i.Abbreviation, i.Wavelength, i.DeviceXML_ID)));
            Print("Dichroic mirrors", cv4.Dichros.Values.Select(i => (i.Abbreviation, i.Wavelength, i.DeviceXML_ID)));
            Print("Emission filters", cv4.EmiFilter.Values.Select(i => (i.Abbreviation, i.Wavelength, i.DeviceXML_ID)));

            var cfg = new Configuration("Camera");
            cfg.NewItem("Exposure", ConfigItem.CfgItemType.cfgDouble, "exposure in ms").Value = 12.5;
            cfg.NewItem("Binning", ConfigItem.CfgItemType.cfgInt, "pixel binning", ConfigItem.CfgPhysUnit.phys_none, new ConfigItemCheck_intRange(1, 4)).Value = 2;
            string file = Path.Combine(Path.GetTempPath(), "example-camera.xml");
            cfg.SaveConfiguration(file);
            var read = new Configuration(file, "");
            Console.WriteLine($"Configuration read back from {file}:");
            foreach (ConfigItem item in read)
                Console.WriteLine($"  {item.Name} = {item.ValueAsString} ({item.Description})");
            File.Delete(file);

            var parallel = new ParallelObservableCollections();
            parallel.AddCollection(new ObservableCollection<string> { "DAPI", "FITC", "Cy5" });
            parallel.AddCollection(new ObservableCollection<int> { 461, 519 });
            Console.WriteLine("Two lists side by side:");
            foreach (var row in parallel)
                Console.WriteLine("  " + string.Join(" | ", row.Cast<object>().Select(v => v ?? "-")));
        }

        private static void Print(string title, System.Collections.Generic.IEnumerable<(string Abbreviation, string Wavelength, string Name)> items)
        {
            Console.WriteLine("  " + title);
            foreach (var item in items)
            {
                int bands = item.Wavelength == DeviceSettings.NA || item.Wavelength.Length == 0 ? 0 : item.Wavelength.Split('/').Length;
                Console.WriteLine($"    {item.Abbreviation,-8} {item.Name,-26} bands: {bands}");
            }
        }
    }
}
