using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DeviceSettingsDatabase
{
    /// <summary>
    /// Semrock Filter class. We use this class to provide the filter values.
    /// </summary>
    public class Semrock
    {
        #region MEMBER
        /// <summary>
        /// First sign of a line that we use to start parsing.
        /// </summary>
        private static readonly String START_PARSING_TOKEN = "Data format:";
        #endregion
        /// <summary>
        /// Parse values of semrock textfile.
        /// </summary>
        /// <param name="streamReader">Stream of a semrock filter transmission file.</param>
        /// <returns>values, that we found in file.</returns>
        public static IEnumerable<(float, float)> GetValues(StreamReader streamReader)
        {
            // Everything up to and including the first line that starts with "Data format:" is
            // header text and is skipped.
            bool startParsing = false;
            while (!streamReader.EndOfStream)
            {
                string line = streamReader.ReadLine().Trim();

                // Searching for this start token
                if (!startParsing && line.StartsWith(START_PARSING_TOKEN))
                    startParsing = true;
                else if (startParsing)
                {

                    // Only a decimal point is allowed, so a token with a sign, exponent or
                    // thousands separator fails to parse and yields 0.
                    float[] tokens = line.Split('\t').Select(token =>
                    {
                        float.TryParse(token, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out float val);
                        return val;
                    }).ToArray();

                    // Lines with fewer than two tab-separated tokens, such as blank lines, are
                    // skipped. Columns after the second are ignored.
                    if (tokens.Length < 2)
                        continue;

                    yield return (tokens[0], tokens[1]);
                }
            }
        }
        /// <summary>
        /// Return filter operation spectrum values for a given filter.
        /// </summary>
        /// <param name="operationSpectrumFileName">Filter file name.</param>
        /// <returns>value sample pair (sample, value)</returns>
        public static IEnumerable<(float, float)> GetOperationSpectrumValues(string operationSpectrumFileName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The resource name is the default namespace plus folder path, so a spectrum file must
            // be embedded under Resources/OperationSpectrum. If no resource matches,
            // GetManifestResourceStream returns null and the StreamReader constructor throws at
            // the first enumeration.
            string resName = $"DeviceSettingsDatabase.Resources.OperationSpectrum.{operationSpectrumFileName}";
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resName)))
            {
                foreach ((float, float) vals in GetValues(reader))
                    yield return vals;
            }
        }
    }
}
