/*
 * Loads fluorophore descriptions from the FluorophoreTooltips.xlsx workbook beside the calling
 * assembly and turns each data row into a record with a name, applications and notes. Create also
 * collects every distinct comma-separated application into the shared, sorted Applications set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Helper;
using OfficeOpenXml;

namespace FluorescenceViewer.Models
{
    public class FluorophoreInfo
    {
        public const string NA = "n.a.";
        public string Name { get; private set; }
        public string Apps { get; private set; }
        public string Notes { get; private set; }

        public override string ToString()
        {
            return "Apps: " + Apps + "\nNotes: " + Notes;
        }


        /// <summary>
        /// Groups the sheet's cells by row, drops the first row group as the header along with any
        /// row whose cells are all empty, and returns the trimmed text of columns 1 to 3.
        /// </summary>
        private static List<(string, string, string)> GetFluorophoreTooltipData()
        {
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "FluorophoreTooltips.xlsx");
            var file = new FileInfo(path);
            LogInstance.Operation.Info("fluorophore file: " + file.FullName);
            using (ExcelPackage package = new ExcelPackage(file))
            {
                ExcelWorksheet worksheet = package.Workbook.Worksheets[1];
                // get rows, skip header and skip empty
                return worksheet.Cells
                    .GroupBy(c => c.Start.Row)
                    .Skip(1)
                    .Where(r => !r.All(c => c.Value == null))
                    .Select(r => (worksheet.Cells[r.Key, 1].Text.Trim(), worksheet.Cells[r.Key, 2].Text.Trim(), worksheet.Cells[r.Key, 3].Text.Trim()))
                    .ToList();


            }
        }

        /// <summary>
        /// This set is static and never cleared, so repeated Create calls keep adding to it, while
        /// the set drops duplicates and keeps names sorted.
        /// </summary>
        public static SortedSet<string> Applications { get; } = new SortedSet<string>();
        public static List<FluorophoreInfo> Create()
        {
            List<FluorophoreInfo> result = new List<FluorophoreInfo>();

            foreach (var (name, apps, notes) in GetFluorophoreTooltipData())
            {
                result.Add(new FluorophoreInfo
                {
                    Name = string.IsNullOrEmpty(name) ? NA : name.Trim(),
                    Apps = string.IsNullOrEmpty(apps) ? NA : apps,
                    Notes = string.IsNullOrEmpty(notes) ? NA : notes.Trim()
                });
                // For example, apps "Live cells, Viability" adds "Live cells" and "Viability".
                // Blank pieces are skipped, so an empty apps cell, which splits into one empty
                // piece, adds nothing.
                foreach (var app in apps.Split(','))
                {
                    if(!string.IsNullOrWhiteSpace(app)  && app != NA) Applications.Add(app.Trim());
                }
            }
            return result;
        }
    }
}
