using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Helper;
using Helper.Graph;
using Xunit;

namespace Tests
{
    public class CollectionsAndColoursTests
    {
        [Fact]
        public void GraphSearchesDepthFirstWithinAComponent()
        {
            // Two components: "x"-"y" is unreachable from "a", so the search from "a" must stop at
            // d.
            var graph = new Graph<string>();
            graph.AddEdge("a", "b");
            graph.AddEdge("b", "c");
            graph.AddEdge("a", "d");
            graph.AddEdge("x", "y");
            var found = graph.DepthFirstSearch("a").ToList();
            // The order of the visited nodes is not fixed beyond the start, so they are compared
            // sorted.
            Assert.Equal(new[] { "a", "b", "c", "d" }, found.OrderBy(n => n));
            Assert.Equal("a", found[0]);
            // Starting at "y" still reaches "x", so an edge is followed in both directions.
            Assert.Equal(new[] { "y", "x" }, graph.DepthFirstSearch("y"));
            // An unknown start node gives an empty result rather than an exception.
            Assert.Empty(graph.DepthFirstSearch("z"));
        }

        public class Note : INotifyPropertyChanged
        {
            private string m_text;
            public event PropertyChangedEventHandler PropertyChanged;
            public string Text
            {
                get => m_text;
                set { m_text = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text))); }
            }
        }

        public interface IDevice
        {
            int Speed { get; set; }
            string Name { get; }
            int Double(int value);
            int Double(int value, int times);
        }

        private class Device : IDevice, INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            public int Speed { get; set; }
            public string Name { get; private set; } = "stage";
            public int Double(int value) => 2 * value;
            /// <summary>
            /// Shifts by times, so Double(3, 2) is 12, not 6.
            /// </summary>
            public int Double(int value, int times) => value << times;
            /// <summary>
            /// A null property name in PropertyChangedEventArgs stands for all properties; the
            /// proxy must still read the new Name after it.
            /// </summary>
            public void Rename(string name) { Name = name; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null)); }
        }

        private class Proxy : DelayedDynamicObject<IDevice>
        {
            public int Speed { get => (int)GetPropertyValue(); set => SetPropertyValue(value); }
            public int Double(int value) => CallMethod<int>(new object[] { value });
        }

        private class Resource : IDisposable
        {
            public bool Disposed;
            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void CollectionsAndObjectsReportAndDelay()
        {
            var notes = new AdvancedObservableCollection<Note>();
            var actions = new List<NotifyCollectionChangedAction>();
            notes.CollectionChanged += (s, e) => actions.Add(e.Action);
            var note = new Note();
            notes.Add(note);
            note.Text = "changed";
            notes.BeginBulkMode();
            notes.Add(new Note());
            notes.Add(new Note());
            notes.EndBulkMode();
            notes.Remove(note);
            note.Text = "no longer watched";
            var replaced = notes[0];
            notes[0] = note;
            replaced.Text = "replaced, no longer watched";
            // Expected events: Add for the first note, Replace when a contained note's Text
            // changes, one Reset for both bulk adds, Remove, and Replace for the indexer. Removed
            // or replaced notes raise nothing afterwards.
            Assert.Equal(new[] { "Add", "Replace", "Reset", "Remove", "Replace" }, actions.Select(a => a.ToString()));

            var proxy = new Proxy();
            proxy.Speed = 5;
            // Before a Target is set, a method call returns the default of its result type, 0
            // here.
            Assert.Equal(0, proxy.Double(3));
            var device = new Device();
            proxy.Target = device;
            // A value set before the Target existed is applied when the Target is assigned.
            Assert.Equal(5, device.Speed);
            Assert.Equal(6, proxy.Double(3));
            Assert.Equal("stage", proxy.GetPropertyValue("Name"));
            // Name has no setter on IDevice, so setting it through the proxy is refused.
            Assert.Throws<InvalidOperationException>(() => proxy.SetPropertyValue("x", "Name"));
            device.Rename("table");
            Assert.Equal("table", proxy.GetPropertyValue("Name"));
            // The type argument can also be a class rather than an interface.
            var ofClass = new DelayedDynamicObject<Device>();
            ofClass.SetPropertyValue(7, "Speed");
            ofClass.Target = device;
            Assert.Equal(7, device.Speed);

            int created = 0;
            var lazy = new UnloadableLazy<Resource>(() => { created++; return new Resource(); });
            Assert.False(lazy.IsValueCreated);
            var first = lazy.Value;
            lazy.Unload();
            Assert.True(first.Disposed);
            Assert.NotSame(first, lazy.Value);
            // One factory call for the first Value and one more for the Value after Unload.
            Assert.Equal(2, created);
        }

        [Fact]
        public void ColoursConvertAndCycle()
        {
            // Components may be separated by commas or semicolons. A fourth component is the
            // alpha.
            Assert.Equal(Color.FromArgb(10, 20, 30), ColorHelper.ColorFromString("10,20,30"));
            Assert.Equal(Color.FromArgb(128, 10, 20, 30), ColorHelper.ColorFromString("10;20;30;128"));
            // A single number gives a grey with all three components equal.
            Assert.Equal(Color.FromArgb(7, 7, 7), ColorHelper.ColorFromString("7"));
            Assert.Equal(Color.Black, ColorHelper.ColorFromString(null));
            // 300 does not fit in a byte.
            Assert.Throws<OverflowException>(() => ColorHelper.ColorFromString("300"));
            // (10 + 20 + 30) / 3 = 20.
            Assert.Equal(20, Color.FromArgb(10, 20, 30).GetIntensity());


            var colors = new CurveColors();
            var palette = CurveColors.Palette();
            Assert.Equal(palette[0], colors.NextColor());
            // Red is the second palette entry.
            Assert.Equal(Color.Red, colors.NextColor());
            for (int i = 2; i < palette.Length; i++)
                colors.NextColor();
            // After palette.Length calls, the sequence starts again at the first entry.
            Assert.Equal(palette[0], colors.NextColor());

            Assert.Equal(ImageFormat.Png, ImageFormatHelper.GetImageFormatFromFileExtension(".png"));
            Assert.Equal(".tif", ImageFormatHelper.GetFileExtensionFromImageFormat(ImageFormat.Tiff));
            // A new ImageFormat with the same Guid is recognised, so formats are matched by Guid.
            Assert.Equal(".png", ImageFormatHelper.GetFileExtensionFromImageFormat(new ImageFormat(ImageFormat.Png.Guid)));
            Assert.Throws<MelronoException>(() => ImageFormatHelper.GetFileExtensionFromImageFormat(ImageFormat.Icon));
        }
    }
}
