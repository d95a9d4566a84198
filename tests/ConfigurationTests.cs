using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Helper;
using Helper.Config;
using Xunit;
using static Helper.Config.ConfigItem;

namespace Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// One item of each kind plus a two-level nesting Root\Mid\Leaf. Count carries a 0..10
        /// check so that range failures can be tested.
        /// </summary>
        private static Configuration MakeTree()
        {
            var root = new Configuration("Root");
            root.NewItem("Count", CfgItemType.cfgInt, "a number", CfgPhysUnit.phys_none, new ConfigItemCheck_intRange(0, 10)).Value = 7;
            root.NewItem("Gain", CfgItemType.cfgDouble, "").Value = 1.25;
            root.NewItem("Label", CfgItemType.cfgString, "").Value = "text";
            root.NewItem("On", CfgItemType.cfgBool, "").Value = true;
            root.NewItem("Waves", CfgItemType.cfgDoubleList, "").Value = "405.5;488";
            var mid = new Configuration("Mid");
            var leaf = new Configuration("Leaf");
            leaf.NewItem("Depth", CfgItemType.cfgInt, "").Value = 3;
            mid.AddSubConfiguration(leaf);
            root.AddSubConfiguration(mid);
            return root;
        }

        [Fact]
        public void TreeSavedAsXmlReadsBackWithItsValuesAndChecks()
        {
            // A unique name keeps runs from sharing the file. It is deleted in finally even when
            // an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                MakeTree().SaveConfiguration(file);
                var read = new Configuration(file, "");

                Assert.Equal(7, read["Count"].Value);
                Assert.Equal(1.25, read["Gain"].Value);
                Assert.Equal("text", read["Label"].Value);
                Assert.Equal(true, read["On"].Value);
                // The double list is compared in its text form "405.5;488".
                Assert.Equal("405.5;488", read["Waves"].ValueAsString);
                Assert.Equal("a number", read["Count"].Description);
                // The tree path starts with the root's own name.
                Assert.Equal(3, read.GetSubConfigurationFromTree(@"Root\Mid\Leaf")["Depth"].ValueAsInt);
                // The range check is still active after reading back, so 11 is refused.
                Assert.Throws<MelronoValueCheckException>(() => read["Count"].Value = 11);

                // An empty configuration is written as one element, not nested in itself.
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Configuration));
                var xml = new StringWriter();
                serializer.Serialize(xml, new Configuration("Empty"));
                Assert.Single(System.Xml.Linq.XDocument.Parse(xml.ToString()).Descendants());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ValuesAreConvertedCheckedAndCopied()
        {
            var cfg = MakeTree();
            // A string is converted to the item's type, so "4" is stored as int 4.
            cfg["Count"].Value = "4";
            Assert.Equal(4, cfg["Count"].Value);
            Assert.Throws<MelronoValueCheckException>(() => cfg["Count"].Value = -1);
            // A refused value leaves the previous value in place.
            Assert.Equal(4, cfg["Count"].Value);
            Assert.Throws<MelronoException>(() => cfg["Gain"].Value = "not a number");

            var select = cfg.NewItem("Mode", CfgItemType.cfgSelect, "");
            // The third argument becomes the current selection.
            cfg.UpdateSelectableList("Mode", new[] { "fast", "slow" }, "slow");
            Assert.Equal("slow", select.ValueAsString);
            // Only entries of the selectable list are accepted.
            Assert.Throws<MelronoException>(() => select.Value = "medium");

            var host = cfg.NewItem("Host", CfgItemType.cfgIP_Adress, "");
            host.Value = "127.0.0.1";
            Assert.Throws<MelronoException>(() => host.Value = "999.1.2.300");
            // The malformed address leaves the old value.
            Assert.Equal("127.0.0.1", host.Value);

            // The checks' text is fixed word for word.
            Assert.Equal("Valid range: \"[0:10]\".", new ConfigItemCheck_intRange(0, 10).ToString());
            Assert.Equal("The path specified must exist.", new ConfigItemCheck_path().ToString());

            var target = MakeTree();
            target["Count"].Value = 1;
            // Values flow from cfg into target, so Count goes from 1 to 4.
            target.CopyValues(cfg);
            Assert.Equal(4, target["Count"].Value);

            // A replaced sub-configuration keeps its place.
            target.AddSubConfiguration(new Configuration("Last"));
            target.ReplaceSubConfiguration(new Configuration("Mid"), false);
            Assert.Equal(new[] { "Mid", "Last" }, System.Linq.Enumerable.Select(target.SubConfigurations, c => c.Name));
        }

        [Fact]
        public void ConfigurationRoundTripsThroughBinarySerialization()
        {
            // Binary serialization must keep the values, the checks and the nested tree.
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, MakeTree());
                stream.Position = 0;
                var copy = (Configuration)formatter.Deserialize(stream);

                Assert.Equal("Root", copy.Name);
                Assert.Equal(7, copy["Count"].Value);
                // The double list value can be cast to CfgType_DoubleList and compared with a
                // double array.
                Assert.Equal(new[] { 405.5, 488 }, (CfgType_DoubleList)copy["Waves"].Value);
                Assert.Throws<MelronoValueCheckException>(() => copy["Count"].Value = 20);
                Assert.Equal(3, copy.GetSubConfigurationFromTree(@"Root\Mid\Leaf")["Depth"].Value);

                // The stream is emptied and reused, and it must be rewound before every read.
                stream.SetLength(0);
                // A configuration built by an adapter serializes as well.
                formatter.Serialize(stream, new CameraSettings().GetConfiguration());
                stream.Position = 0;
                Assert.Equal(12.5, ((Configuration)formatter.Deserialize(stream))["Exposure"].Value);
            }

            using (var stream = new MemoryStream())
            {
                using (var writer = SerializationWriter.GetWriter(stream, true))
                {
                    writer.WriteObject(new byte[] { 1, 2, 3, 250 });
                    writer.WriteObject(new[] { 'a', 'ü' });
                    writer.WriteObject(7);
                    writer.WriteObject(new System.Collections.Generic.List<DayOfWeek> { DayOfWeek.Friday });
                    // This value is written but reading it back throws.
                    writer.WriteObject(new Version(1, 2));
                }
                stream.Position = 0;
                var reader = SerializationReader.GetReader(stream);
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, reader.ReadObject());
                Assert.Equal(new[] { 'a', 'ü' }, reader.ReadObject());
                Assert.Equal(7, reader.ReadObject());
                Assert.Equal(new System.Collections.Generic.List<DayOfWeek> { DayOfWeek.Friday }, reader.ReadObject());
                // A class that is not the program's is not built from a stream.
                Assert.Throws<System.Runtime.Serialization.SerializationException>(() => reader.ReadObject());
            }
        }

        [Fact]
        public void AdapterBindsAttributedPropertiesBothWays()
        {
            // The configuration's name comes from the Configuration attribute, and its values come
            // from the property defaults.
            var cfg = new CameraSettings().GetConfiguration();
            Assert.Equal("Camera", cfg.Name);
            Assert.Equal(12.5, cfg["Exposure"].Value);

            cfg["Binning"].Value = 4;
            // Constructing from a configuration loads its values into the properties.
            var settings = new CameraSettings(cfg);
            Assert.Equal(4, settings.Binning);
            // The adapter can also be read as a dictionary of its double values by item name.
            Assert.Equal(12.5, ((System.Collections.Generic.IDictionary<string, double>)settings)["Exposure"]);

            // Another type loads a configuration of the same class name with its own setter; a
            // nested type with a null text and a null list saves, and a TimeSpan is parsed.
            var second = new SecondCamera(cfg);
            Assert.Equal(12.5, second.Exposure);
            second.Cameras = null;
            var secondCfg = second.GetConfiguration();
            // A null string property is saved as an empty string.
            Assert.Equal("", secondCfg["Lens"].Value);
            secondCfg["Delay"].Value = "00:00:05";
            Assert.Equal(TimeSpan.FromSeconds(5), new SecondCamera(secondCfg).Delay);
        }

        /// <summary>
        /// It has the same configuration name as CameraSettings but sets no Class.
        /// </summary>
        [Configuration(Name = "Camera")]
        public class SecondCamera : ConfigItemAdapter
        {
            public SecondCamera(Configuration cfg) : base(cfg) { }

            [ConfigItem("Exposure", "exposure in ms", CfgItemType.cfgDouble)]
            public double Exposure { get; set; }

            [ConfigItem("Lens", "lens name", CfgItemType.cfgString)]
            public string Lens { get; set; }

            /// <summary>
            /// A TimeSpan is stored as a string item and parsed when loading.
            /// </summary>
            [ConfigItem("Delay", "delay before exposure", CfgItemType.cfgString)]
            public TimeSpan Delay { get; set; }

            public System.Collections.Generic.IEnumerable<CameraSettings> Cameras { get; set; }
        }
    }
    /// <summary>
    /// Class names the full type name of this class.
    /// </summary>
    [Configuration(Name = "Camera", Class = "Tests.CameraSettings")]
    public class CameraSettings : ConfigItemAdapter
    {
        public CameraSettings() { }

        public CameraSettings(Configuration cfg) : base(cfg) { }

        [ConfigItem("Exposure", "exposure in ms", CfgItemType.cfgDouble)]
        public double Exposure { get; set; } = 12.5;

        [ConfigItem("Binning", "pixel binning", CfgItemType.cfgInt)]
        public int Binning { get; set; } = 2;
    }
}
