/*
 * Checks string parsing and formatting helpers, path helpers on Windows- and Unix-style paths, and
 * the enumerable, type-converter, cast and attribute-cache helpers. Speed gives one enum member a
 * Description and leaves the other without one. Item is a plain class for the multiple-enumerator
 * case. Only the path fact touches disk, in a temp folder it deletes afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Helper;
using Xunit;

namespace Tests
{
    public class StringPathEnumerableTests
    {
        public enum Speed
        {
            [Description("very slow")] Slow,
            Fast
        }

        [Fact]
        public void StringHelpersParseFormatAndCut()
        {
            Assert.Equal("123.46", StringHelper.RelevantNumerals(123.456, 5, CultureInfo.InvariantCulture));
            Assert.Equal("-123.46", StringHelper.RelevantNumerals(-123.456, 5, CultureInfo.InvariantCulture));
            // A small value can show fewer significant digits than the count: 3 for 0.012345
            // yields '0.012'.
            Assert.Equal("0.012", StringHelper.RelevantNumerals(0.012345, 3, CultureInfo.InvariantCulture));
            Assert.Equal("", StringHelper.RelevantNumerals(double.NaN, 3));
            // Group separators are accepted, and blank input gives NaN instead of throwing.
            Assert.Equal(1234.5, StringHelper.ParseNumeralString("1,234.5", CultureInfo.InvariantCulture));
            Assert.True(double.IsNaN(StringHelper.ParseNumeralString(" ", CultureInfo.InvariantCulture)));
            Assert.Equal("mid", StringHelper.GetMiddleString("pre-mid-post", "pre-", "-post"));
            Assert.Equal(42, StringHelper.GetIntFromString("id=42;", "id=", ";"));
            // A missing start marker throws MelronoException.
            Assert.Throws<MelronoException>(() => StringHelper.GetMiddleString("abc", "x", "c"));
            // Placeholders are counted even when they carry a format part such as {1:F4}.
            Assert.Equal(2, StringHelper.GetNumberOfArguments("{0} and {1:F4}"));
            // 'Plate_012' splits into name and index 12, a name without an underscore gives -1,
            // and 'Plate_1', with a single digit after the underscore, throws
            // IndexOutOfRangeException.
            Assert.Equal(("Plate", 12), StringHelper.SplitIndexedName("Plate_012"));
            Assert.Equal(("Plate", -1), StringHelper.SplitIndexedName("Plate"));
            Assert.Throws<IndexOutOfRangeException>(() => StringHelper.SplitIndexedName("Plate_1"));
            // The first match is found case-insensitively and only it is replaced: 'OLD' becomes
            // 'NEW' while the later 'old' stays.
            Assert.Equal("a NEW b old", "a OLD b old".ReplaceStringIgnoreCase("old", "NEW"));
            // An empty search string is not reported as found.
            Assert.False("abc".Contains("", StringComparison.Ordinal));
            Assert.True("ABC".Contains("b", StringComparison.OrdinalIgnoreCase));
            // 'b-03_CELLBLOB_12' becomes 'B-03': upper-cased, with everything from the first
            // underscore dropped.
            Assert.Equal("B-03", StringHelper.ROINameToWellName("b-03_CELLBLOB_12"));
            // The hash comes back as uppercase hex; this is the standard MD5 digest of 'abc'.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", StringHelper.GetMD5Hash("abc"));
        }

        [Fact]
        public void PathHelpersWorkOnFolders()
        {
            // The result uses forward slashes and keeps the space unescaped, even though both
            // inputs use backslashes.
            Assert.Equal("sub/a b.txt", PathHelper.RelativePath(@"C:\data\root", @"C:\data\root\sub\a b.txt"));
            // The overlap is matched case-insensitively and removed along with the separator after
            // it; '\\' is not a prefix of 'C:\\x', so that path is left as it is.
            Assert.Equal("rest\\file", PathHelper.RemoveOverlappingPath("C:\\Data\\rest\\file", "c:\\data"));
            Assert.Equal("C:\\x", PathHelper.RemoveOverlappingPath("C:\\x", "\\"));
            Assert.False(PathHelper.IsPathRelative(Path.GetTempPath()));
            Assert.True("a\0b".HasInvalidPathChars());
            Assert.False("a_b".HasInvalidFileChars());
            Assert.Equal(("/data/runs", "exp1"), PathHelper.SplitExperimentNameFromPath("/data/runs/exp1"));
            // %UserProfile% is replaced with the user profile folder, and the text around it is
            // left alone.
            Assert.Equal("logs/" + Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/app", PathHelper.ExpandEnvironmentVariables("logs/%UserProfile%/app"));

            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "a.txt"), "");
                File.WriteAllText(Path.Combine(dir, "b.csv"), "");
                // Extensions are given without a dot, and only files with a matching extension are
                // returned.
                Assert.Equal(new[] { "a.txt" }, PathHelper.FindFiles(dir, new[] { "txt" }).Select(f => f.Name));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private class Item
        {
            public string Name;
        }

        [Fact]
        public void EnumerablesConvertersCastsAndAttributes()
        {
            Assert.Equal(typeof(int), EnumerableHelper.GetEnumerableType(typeof(List<int>)));
            Assert.True(EnumerableHelper.IsEnumerableOfType<string>(typeof(string[])));
            Assert.True(EnumerableHelper.IsEnumerableOfInterface<IComparable>(typeof(List<string>)));
            // Cast(Type) turns a non-generic sequence into one typed by the given element type.
            Assert.Equal(new[] { "a", "b" }, ((System.Collections.IEnumerable)new object[] { "a", "b" }).Cast(typeof(string)).Cast<string>());
            Assert.Equal(new[] { 7 }, 7.Yield());
            Assert.Equal(new[] { 1, 2 }, new List<int> { 1, 2 }.GetEnumerator().ToEnumerable());

            // The added enumerators are run through in order and empty ones are skipped; once
            // enumeration has happened, adding another throws InvalidOperationException.
            var multiple = new MultipleEnumerator<Item>();
            multiple.Add(new List<Item> { new Item { Name = "a" } }.GetEnumerator());
            multiple.Add(new List<Item>().GetEnumerator());
            multiple.Add(new List<Item> { new Item { Name = "b" }, new Item { Name = "c" } }.GetEnumerator());
            Assert.Equal(new[] { "a", "b", "c" }, multiple.Select(i => i.Name));
            Assert.Throws<InvalidOperationException>(() => multiple.Add(new List<Item>().GetEnumerator()));

            // ConvertTo shows the Description where there is one; ConvertFrom looks up the shown
            // text, so 'Fast' resolves but 'Slow', shown as 'very slow', throws
            // KeyNotFoundException.
            var converter = new EnumDescriptionTypeConverter(typeof(Speed));
            Assert.Equal("very slow", converter.ConvertTo(Speed.Slow, typeof(string)));
            Assert.Equal(Speed.Fast, converter.ConvertFrom("Fast"));
            Assert.Throws<KeyNotFoundException>(() => converter.ConvertFrom("Slow"));

            // Converts between numeric types with overflow checked: 3.0 becomes 3, and 300 as a
            // byte throws.
            Assert.Equal(3, CastTo<int>.From(3.0));
            Assert.Throws<OverflowException>(() => CastTo<byte>.From(300));

            // Get returns the attribute declared on a member, and IsDefined is false where there
            // is none.
            var cache = new AttributeCache<DescriptionAttribute>();
            Assert.Equal("very slow", cache.Get(typeof(Speed).GetField("Slow")).Description);
            Assert.False(cache.IsDefined(typeof(Speed).GetField("Fast")));
        }
    }
}
