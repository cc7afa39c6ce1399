/*
 * Checks that the plugin loads into the test host under its TTToolbox category with the expected
 * name, version and components. It also checks that the Time Series component turns a start and an
 * end into hour counts, hours of the year and dates, and that bad canvas lines fail with readable
 * messages. The first test reads Host.Info, Host.Proxies and Host.LoadErrors after Host.Load; the
 * others build canvases through TestHost.Canvas.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Grasshopper;
using Grasshopper.Kernel;
using Xunit;

namespace CORE.Toolbox.Grasshopper.Tests
{
    public class PluginTests
    {
        [Fact]
        public void PluginLoadFindsTheComponentsUnderTheirCategory()
        {
            Host.Load();
            Assert.Equal("CORE.Toolbox.Grasshopper", Host.Info.Name);
            Assert.Equal("2.0.7.0", Host.Info.AssemblyVersion);
            Assert.NotNull(Instances.ComponentServer.GetCategoryIcon("TTToolbox"));
            // The category's one-letter symbol is T.
            Assert.Equal('T', Instances.ComponentServer.GetCategorySymbolName("TTToolbox"));

            Assert.Empty(Host.LoadErrors);
            // 36 components in all, which is the sum of the counts below: 12 + 6 + 14 + 2 + 2.
            Assert.Equal(36, Host.Proxies.Count);
            Assert.All(Host.Proxies, p => Assert.Equal("TTToolbox", p.Category));
            var bySub = Host.Proxies.GroupBy(p => p.SubCategory).ToDictionary(g => g.Key, g => g.Count());
            Assert.Equal(new[] { "Document", "Excel", "Files", "Structural", "Utilities" }, bySub.Keys.OrderBy(k => k));
            // The counts follow the sorted subcategory names: Document 12, Excel 6, Files 14,
            // Structural 2, Utilities 2.
            Assert.Equal(new[] { 12, 6, 14, 2, 2 }, bySub.OrderBy(k => k.Key).Select(k => k.Value));
            // These four are the only components with hidden exposure.
            Assert.Equal(new[] { "Export File", "Export GLTF", "Import File", "Import GLTF" },
                Host.Proxies.Where(p => p.Exposure == GH_Exposure.hidden).Select(p => p.Name).OrderBy(n => n));
            // The component is found by its full name and also answers to its nickname Times,
            // which the later canvases use.
            var times = Host.Proxies.Single(p => p.Name == "Time Series");
            Assert.Equal(("Times", "Utilities"), (times.NickName, times.SubCategory));

            var list = new StringWriter();
            // List writes to the given writer, so the listing can be checked as text.
            new Host(list).List();
            Assert.Contains("category TTToolbox: icon 16x16, symbol T", list.ToString());
            Assert.Contains("  TTToolbox > Files > Import GLTF (GLTF In) hidden", list.ToString());
        }

        [Fact]
        public void TimeSeriesGivesTheHoursBetweenStartAndEnd()
        {
            // From midnight on 1 January to 06:00 on 2 January is 24 + 6 = 30 hours, or 30 / 24 =
            // 1.25 days.
            var host = TestHost.Canvas("a = Time Series", "a.Start = 2026-01-01 00:00", "a.End = 2026-01-02 06:00");
            Assert.Equal(new[] { "30" }, host.Texts("a.Total Hours"));
            Assert.Equal(new[] { "1.25" }, host.Texts("a.TD"));
            // One hour of the year per whole hour, from 0 up to 29; the end hour itself is not
            // included.
            Assert.Equal(Enumerable.Range(0, 30).Select(i => i.ToString()), host.Texts("a.HOYs"));
            var dates = host.Items("a.Dates").Select(g => (DateTime)g.ScriptVariable()).ToList();
            Assert.Equal(Enumerable.Range(0, 30).Select(i => new DateTime(2026, 1, 1).AddHours(i)), dates);
            // 22:00 on 31 December is hour 365 × 24 − 2 = 8758 of 2026. The three hours up to
            // 01:00 give 8758, 8759 and then 0.
            Assert.Equal(new[] { "8758", "8759", "0" }, TestHost.Canvas("a = Times", "a.S = 2026-12-31 22:00", "a.E = 2027-01-01 01:00").Texts("a.H"));   // a new year starts at 0

            // End before Start: negative totals, no hours
            host = TestHost.Canvas("a = Times", "a.S = 2026-01-02 06:00", "a.E = 2026-01-01 00:00");
            // TH, H and D are the short names of the Total Hours, HOYs and Dates outputs used
            // above.
            Assert.Equal(new[] { "-30" }, host.Texts("a.TH"));
            Assert.Equal(new[] { "-1.25" }, host.Texts("a.TD"));
            Assert.Empty(host.Items("a.H"));
            Assert.Empty(host.Items("a.D"));
        }

        [Fact]
        public void UnknownComponentOrInputIsAClearErrorWithExitCode2()
        {
            // A misspelt component name throws while the canvas is built.
            var e = Assert.Throws<HostException>(() => TestHost.Canvas("a = Time Serie"));
            Assert.Equal("unknown component \"Time Serie\" (Example.exe list shows them all)", e.Message);
            e = Assert.Throws<HostException>(() => TestHost.Canvas("a = Time Series", "a.Begin = 2026-01-01"));
            // The message lists the component's inputs with their short names.
            Assert.Equal("a (Time Series) has no input \"Begin\"; its inputs: Start (S), End (E)", e.Message);
            // Main returns exit code 2 instead of letting the failure escape; here the Start value
            // tomorrow is what fails.
            Assert.Equal(2, Host.Main(new[] { "a = Time Series", "a.Start = tomorrow" }));
        }
    }
}
