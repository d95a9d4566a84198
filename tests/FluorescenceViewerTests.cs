using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using FluorescenceViewer.Models;
using Helper;
using Xunit;

namespace Tests
{
    public class FluorescenceViewerTests
    {
        [Fact]
        public void BandFinderFindsEachPassBandInOrderWithItsOpticalDensity()
        {
            // Wavelengths 400 to 599: plateaus at 450–470 (90 %) and 540–560 (80 %), shoulders at
            // 471 and 539 (30 %), and 10 % elsewhere.
            Func<IEnumerable<(float, float)>> spectrum = () => Enumerable.Range(400, 200).Select(w =>
                ((float)w, (w >= 450 && w <= 470) ? 90f : (w >= 540 && w <= 560) ? 80f : (w == 471 || w == 539) ? 30f : 10f));

            var bands = BandFinder.FindBands(spectrum);

            Assert.Equal(2, bands.Count);
            // Each band is widened while the transmission still falls beside it.
            Assert.Equal(449, bands[0].XValues.First());
            // 471 at 30 % is above 472 at 10 %, so the first band ends at 472.
            Assert.Equal(472, bands[0].XValues.Last());
            Assert.Equal(538, bands[1].XValues.First());
            var od = BandFinder.GetOpticalDensity(bands[0]);
            // Optical density is -log10(T/100): 10 % gives 1 and 90 % gives about 0.046.
            Assert.Equal(1, od.YValues[0], 6);
            Assert.Equal(-Math.Log10(0.9), od.YValues[1], 6);
            Assert.Equal(1, od.YValues.Last(), 6);
        }

        [Fact]
        public void ShippedFilterSpectraGiveOneBandPerListedWavelength()
        {
            var dichro = new DeviceSettingsDatabase.Cv4Settings().Dichros[0];
            var bands = BandFinder.FindBands(dichro.GetOperationSpectrumValues);
            var centres = bands.Select(b => b.XValues[b.YValues.IndexOf(b.YValues.Max())]).ToList();
            Assert.Equal(dichro.Wavelength.Split('/').Length, bands.Count);
            // Each band's peak must lie within 12 nm of the wavelength listed for it.
            Assert.All(dichro.Wavelength.Split('/').Zip(centres, (w, c) => Math.Abs(int.Parse(w) - c)), d => Assert.True(d <= 12));
        }

        [Fact]
        public void RgbCalculatorGivesTheVisibleColourOfAWavelength()
        {
            var blue = RgbCalculator.Calc(450);
            Assert.True(blue[2] > blue[0] && blue[2] > blue[1]);
            var green = RgbCalculator.Calc(530);
            Assert.True(green[1] > green[0] && green[1] > green[2]);
            var red = RgbCalculator.Calc(650);
            // 650 nm gives pure red. 365 nm, outside the visible range, still gives some blue.
            Assert.Equal(new byte[] { 255, 0, 0 }, red);
            Assert.True(RgbCalculator.Calc(365)[2] > 0);
        }

        [Fact]
        public void FluorophoreInfoReadsTheTooltipSheet()
        {
            var infos = FluorophoreInfo.Create();
            // Fluorophore infos keep the order of the sheet.
            Assert.Equal(new[] { "DAPI", "FITC", "TRITC", "Cy5" }, infos.Select(i => i.Name));
            // A missing note reads as NA.
            Assert.Equal(FluorophoreInfo.NA, infos.Single(i => i.Name == "TRITC").Notes);
            Assert.Contains("Live cells", FluorophoreInfo.Applications);
            Assert.Contains("Immunofluorescence", FluorophoreInfo.Applications);
        }

        [Fact]
        public void FluorophoresLoadTheirSpectraAndTooltips()
        {
            var fluorophores = Fluorophore.Get();
            // Fluorophores are sorted by name, unlike the infos.
            Assert.Equal(new[] { "Cy5", "DAPI", "FITC", "TRITC" }, fluorophores.Select(f => f.Name));
            var fitc = fluorophores.Single(f => f.Name == "FITC");
            Assert.Equal("Fades quickly", fitc.FluorophoreInfo.Notes);
            Assert.Equal(251, fitc.Excitation.Count);
            // The excitation maximum lies at 494 nm.
            Assert.Equal(494, fitc.Excitation.XValues[fitc.Excitation.YValues.IndexOf(fitc.Excitation.YValues.Max())], 0);
        }

        [Fact]
        public void TheUserGuideShipsAsAPdfInDocsBesideTheProgram()
        {
            var docs = new DirectoryInfo(Path.Combine(AssemblyHelper.AppDirectory, "docs"));
            var guide = docs.GetFiles().First(f => f.Extension.EndsWith("pdf", StringComparison.InvariantCultureIgnoreCase));
            Assert.StartsWith("%PDF-", File.ReadAllText(guide.FullName));
        }
    }
}
