/*
 * Tests the Excel components on new .xlsx files and checks the results by reopening them with
 * ClosedXML. Book makes a fresh workbook for each use, and Sheet reopens one for assertions. The
 * Save setting has to be true for a component's changes to reach the file, and the other settings
 * text decides whether values or formatting are cleared and whether the workbook is closed. Flags
 * reads, through reflection, what the settings parser set. The last tests check address conversion
 * beyond column Z, that a failing component still releases its workbook, and that a live read
 * updates when an open sheet changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Xunit;

namespace CORE.Toolbox.Grasshopper.Tests
{
    // Issue 6: the Excel components on .xlsx files made here, read back through ClosedXML.
    public class ExcelTests
    {
        // A new workbook: sheets Alpha, Beta (a table at B2:D5, D5 empty), Gamma.
        static string Book()
        {
            // A GUID in the file name gives each call its own workbook, so a test can change it
            // freely.
            var path = Path.Combine(Path.GetTempPath(), "xl-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var wb = new XLWorkbook())
            {
                wb.AddWorksheet("Alpha").Cell("A1").Value = "alpha";
                var b = wb.AddWorksheet("Beta");
                // InsertData writes the four rows starting at B2, so the table spans B2:D5, and
                // the empty string leaves D5 blank.
                b.Cell("B2").InsertData(new[] { new object[] { "Name", "Load", "Span" }, new object[] { "B1", 12.5, 6 }, new object[] { "B2", 30, 8 }, new object[] { "B3", 7, "" } });
                wb.AddWorksheet("Gamma");
                // The using block disposes the workbook after saving, so the file is not held open
                // by this process.
                wb.SaveAs(path);
            }
            return path;
        }

        /// <summary>
        /// Opens a fresh copy from disk, so assertions see what the component saved and not a
        /// cached state.
        /// </summary>
        static IXLWorksheet Sheet(string path, string name) => new XLWorkbook(path).Worksheet(name);

        // The flags SetSettings sets (protected; by reflection, since a test type deriving from a plug-in type breaks test discovery)
        static bool[] Flags(string settings)
        {
            // The plug-in type is created and inspected by reflection; the two empty strings are
            // the constructor's arguments.
            var excel = Activator.CreateInstance(Example.Host.Plugin.GetType("CORE.Grasshopper.Excel"), "", "");
            excel.GetType().GetMethod("SetSettings").Invoke(excel, new object[] { settings });
            // Flags come back in this order: clear values, clear formatting, save, close.
            return new[] { "canClearValues", "canClearFormatting", "canSave", "canClose" }
                .Select(f => (bool)excel.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(excel)).ToArray();
        }

        [Fact]
        public void SettingsGiveTheTextTheOtherComponentsParse()
        {
            // Only V and Save are set; the other settings stay false in the text.
            var host = TestHost.Canvas("s = Excel Settings", "s.V = true", "s.Save = true");
            Assert.Equal(new[] { "clearValues:true,clearFormatting:false,save:true,close:false" }, host.Texts("s.O"));
            Assert.Equal(new[] { true, false, true, false }, Flags(host.Texts("s.O")[0]));
            // The key Clear sets both clear flags, values are read without regard to case, and
            // close, left out of the earlier text, is set here.
            Assert.Equal(new[] { true, true, false, true }, Flags("Clear:TRUE,save:false,close:True"));
        }

        [Fact]
        public void ReadGivesOneBranchPerRowBySheetNameOrIndex()
        {
            var path = Book();
            var read = new[] { "r = Read From Excel", "r.Wb = " + path, "r.R = B2:D5", "r._S = true" };
            var host = TestHost.Canvas(read.Concat(new[] { "r.Ws = 2" }).ToArray());   // 1-based index of an existing sheet
            // The tree is read directly to check branch paths, which Texts would flatten.
            var data = host.Output("r", "D").VolatileData;
            // Each worksheet row is its own branch, numbered from 1 under {0;0}.
            Assert.Equal(new[] { "{0;0;1}", "{0;0;2}", "{0;0;3}", "{0;0;4}" }, Enumerable.Range(0, data.PathCount).Select(i => data.get_Path(i).ToString()));
            // Numbers come back as text, and the empty D5 reads as an empty string.
            Assert.Equal(new[] { "Name", "Load", "Span", "B1", "12.5", "6", "B2", "30", "8", "B3", "7", "" }, host.Texts("r.D"));

            // With no range given, the sheet's used range is read, which here is the same table.
            Assert.Equal(host.Texts("r.D"), TestHost.Canvas("r = XL In", "r.Wb = " + path, "r.Ws = Beta", "r._S = true").Texts("r.D"));   // used range
            Assert.Equal(new[] { "alpha" }, TestHost.Canvas("r = XL In", "r.Wb = " + path, "r.Ws = Alpha", "r._S = true").Texts("r.D"));   // one cell
            // Without the stream input _S the component reads nothing.
            Assert.Empty(TestHost.Canvas(read.Take(3).Concat(new[] { "r.Ws = Beta" }).ToArray()).Items("r.D"));                      // Stream false

            TestHost.Canvas("s = XL Settings", "s.S = true", "r = XL In", "r.Wb = " + path, "r.Ws = Delta", "r.O <- s.O", "r._S = true");
            // Save true writes the new sheet into the file.
            Assert.Contains("Delta", new XLWorkbook(path).Worksheets.Select(w => w.Name));   // a missing sheet is added
            TestHost.Canvas("s = XL Settings", "s.S = true", "r = XL In", "r.Wb = " + path, "r.Ws = 6", "r.O <- s.O", "r._S = true");
            // Alpha, Beta, Gamma and Delta are four sheets, so asking for index 6 adds two more.
            Assert.Equal(6, new XLWorkbook(path).Worksheets.Count);   // a missing index adds the sheets up to it
        }

        [Fact]
        public void WriteGivesAttributesAsATable()
        {
            var path = Book();
            // a's two names give two attributes that share Mark=B1 and Load=12; b gives one with
            // Mark and Span.
            var host = TestHost.Canvas("a = Construct Attributes", "a.N = b1;b2", "a.K = Mark;Load", "a.V = B1;12",
                "b = Construct Attributes", "b.N = b3", "b.K = Mark;Span", "b.V = B3;6", "s = XL Settings", "s.S = true",
                "w = Write To Excel", "w.Wb = " + path, "w.Ws = Gamma", "w.A = C3", "w.D <- a.A", "w.D <- b.A", "w.O <- s.O", "w._S = true");
            // Three key columns and one header row plus three records give C3:E6 when starting at
            // C3.
            Assert.Equal(new[] { "C3:E6" }, host.Texts("w.R"));
            var ws = Sheet(path, "Gamma");
            // Cells are read row by row: header, two B1 rows with no Span, then B3 with no Load.
            Assert.Equal("Mark|Load|Span|B1|12||B1|12||B3||6", string.Join("|", ws.Range("C3:E6").Cells().Select(c => c.Value.ToString())));
            Assert.Equal(12.0, ws.Cell("D4").Value.GetNumber());   // number text is stored as a number, as in Excel
        }

        [Fact]
        public void WriteClassicClearsTheSheetAndWritesRows()
        {
            var path = Book();
            // s.V clears the sheet's existing values before writing; the "|" separates rows and
            // ";" separates cells.
            var host = TestHost.Canvas("s = XL Settings", "s.V = true", "s.S = true",
                "w = Write To Excel Classic", "w.Wb = " + path, "w.Ws = Beta", "w.D = Mark;Load|B7;5", "w.C = 2", "w.O <- s.O", "w._S = true");
            // The written range starts at A1 because no start address is given.
            Assert.Equal(new[] { "A1:B2" }, host.Texts("w.R"));
            var ws = Sheet(path, "Beta");
            // The Beta table from Book is gone, so only the new rows remain in the used range.
            Assert.Equal("A1:B2", ws.RangeUsed().RangeAddress.ToString());
            Assert.Equal("Mark Load B7 5", string.Join(" ", ws.Range("A1:B2").Cells().Select(c => c.Value.ToString())));

            // a read's rows {0;0;n} are one group: written as they were read
            var copy = Book();
            // Reads the rewritten Beta from path and writes it to the copy at C2 using the starred
            // writer.
            TestHost.Canvas("r = XL In", "r.Wb = " + path, "r.Ws = Beta", "r._S = true", "s = XL Settings", "s.S = true",
                "w = XL Out*", "w.Wb = " + copy, "w.Ws = Alpha", "w.A = C2", "w.D <- r.D", "w.O <- s.O", "w._S = true");
            Assert.Equal("Mark Load B7 5", string.Join(" ", Sheet(copy, "Alpha").Range("C2:D3").Cells().Select(c => c.Value.ToString())));

            // rows under {1;0} and {1;1}: the first run writes that group
            host = TestHost.Canvas("s = XL Settings", "s.S = true", "w = XL Out*", "w.Wb = " + copy, "w.Ws = Gamma", "w.O <- s.O", "w._S = true");
            // A tree built directly, because the input text cannot set branch paths.
            var tree = new GH_Structure<IGH_Goo>();
            tree.AppendRange(new[] { new GH_String("Mark"), new GH_String("Load") }, new GH_Path(1, 0));
            tree.AppendRange(new[] { new GH_String("B8"), new GH_String("9") }, new GH_Path(1, 1));
            ((IGH_PersistentParam)host.Input("w", "D")).SetPersistentData(tree);
            // Expiring the component makes it solve again with the new persistent data.
            host.Get("w").ExpireSolution(true);
            Assert.Equal("Mark Load B8 9", string.Join(" ", Sheet(copy, "Gamma").Range("A1:B2").Cells().Select(c => c.Value.ToString())));
        }

        [Fact]
        public void ConditionalScaleAddsAColourScale()
        {
            var path = Book();
            // Builds the Conditional Scale component wired to settings s; each argument is split
            // on newlines into extra lines.
            Func<string, string[]> scale = args => new[] { "c = Excel Conditional Scale", "c.Wb = " + path, "c.Ws = Beta", "c.O <- s.O", "c._S = true" }.Concat(args.Split('\n')).ToArray();
            // The rule over C3:D5 is stored per column, as C3:C5 and D3:D5, as the keys below
            // show.
            TestHost.Canvas(new[] { "s = XL Settings", "s.S = true", "s.F = true" }.Concat(scale("c.R = C3:D5\nc.C = 255,0,0;255,255,0;0,128,0")).ToArray());
            TestHost.Canvas(new[] { "s = XL Settings", "s.S = true", "s.F = true" }.Concat(scale("c.R = D3:D5\nc.C = red")).ToArray());   // clears D3:D5 first
            // No colour input and no formatting clear, so B3:B5 only gets the default rule added.
            TestHost.Canvas(new[] { "s = XL Settings", "s.S = true" }.Concat(scale("c.R = B3:B5")).ToArray());

            // Rules keyed by address; ToDictionary would throw if two rules had the same range, so
            // this also proves D3:D5 was replaced and not duplicated.
            var rules = Sheet(path, "Beta").ConditionalFormats.ToDictionary(f => f.Range.RangeAddress.ToString());
            Assert.Equal(new[] { "B3:B5", "C3:C5", "D3:D5" }, rules.Keys.OrderBy(k => k));
            Assert.All(rules.Values, f => Assert.Equal(XLConditionalFormatType.ColorScale, f.ConditionalFormatType));
            Func<string, string> colours = r => string.Join(" ", rules[r].Colors.Values.Select(c => c.Color.ToArgb().ToString("X8")));
            Assert.Equal("FFFF0000 FFFFFF00 FF008000", colours("C3:C5"));
            // The third colour point is a percentile.
            Assert.Equal(XLCFContentType.Percentile, rules["C3:C5"].ContentTypes[2]);
            Assert.Equal("FFFFFFFF FFFF0000", colours("D3:D5"));   // one colour: white first
            Assert.Equal("FFFFFFFF FF6495ED", colours("B3:B5"));   // none: white to cornflower blue
        }

        [Fact]
        public void ConditionalValueAddsACellValueRule()
        {
            var path = Book();
            // g compares with type 0 and u with type 6; u has no colour input.
            var host = TestHost.Canvas("s = XL Settings", "s.S = true",
                "g = Excel Conditional Value", "g.Wb = " + path, "g.Ws = Beta", "g.R = C3:C5", "g.T = 0", "g.V = 10", "g.C = 255,128,0", "g.O <- s.O", "g._S = true",
                "u = XL Value", "u.Wb = " + path, "u.Ws = Beta", "u.R = B3:B5", "u.T = 6", "u.V = x", "u.O <- s.O", "u._S = true");
            Assert.Equal(new[] { "C3:C5" }, host.Texts("g.R"));
            var rules = Sheet(path, "Beta").ConditionalFormats.ToDictionary(f => f.Range.RangeAddress.ToString());
            // Type 0 becomes a greater-than rule; the compared value is at index 1 of Values.
            Assert.Equal((XLConditionalFormatType.CellIs, XLCFOperator.GreaterThan, "10"), (rules["C3:C5"].ConditionalFormatType, rules["C3:C5"].Operator, rules["C3:C5"].Values[1].Value));
            Assert.Equal("FFFF8000", rules["C3:C5"].Style.Fill.BackgroundColor.Color.ToArgb().ToString("X8"));
            // Type 6 becomes a rule for unique values, with no comparison.
            Assert.Equal(XLConditionalFormatType.IsUnique, rules["B3:B5"].ConditionalFormatType);
            // With no colour given the fill is cornflower blue, as in the colour scale default.
            Assert.Equal("FF6495ED", rules["B3:B5"].Style.Fill.BackgroundColor.Color.ToArgb().ToString("X8"));
        }

        [Fact]
        public void AComponentThatFailsStillClosesItsWorkbook()
        {
            // a bad address throws after the workbook is open: set to close, it is closed all the same, so a later read sees the file
            foreach (var failing in new[] { "x = XL Out\nx.D <- a.A\nx.A = ZZ\nx.C = 2", "x = XL Out*\nx.D = p;q\nx.A = ZZ\nx.C = 2",
                "x = XL Value\nx.R = B2:C\nx.V = 1", "x = XL Scale\nx.R = B2:C", "x = XL In\nx.R = B2:C" })
            {
                // A new workbook for each case, so a file left open by one case cannot affect the
                // next.
                var path = Book();
                // Settings set V, S and C, so each failing component was going to clear, save and
                // close.
                var host = TestHost.Canvas("a = Attributes", "a.K = k", "a.V = v", "s = XL Settings", "s.V = true", "s.S = true", "s.C = true",
                    failing, "x.Wb = " + path, "x.Ws = Beta", "x.O <- s.O", "x._S = true");
                // Every case fails with exactly one error: a column-only or half-complete address
                // cannot be parsed.
                Assert.Single(host.Messages("x", GH_RuntimeMessageLevel.Error));
                // Opening and saving here succeeds only if the failed component released the file.
                using (var wb = new XLWorkbook(path)) { wb.Worksheet("Beta").Cell("B3").Value = "edited"; wb.Save(); }
                Assert.Equal(new[] { "edited" }, TestHost.Canvas("r = XL In", "r.Wb = " + path, "r.Ws = Beta", "r.R = B3:B3", "r._S = true").Texts("r.D"));
            }
        }

        [Fact]
        public void CellAddressesRoundTripPastColumnZ()
        {
            // Addresses take a zero-based column and row: column 25 is Z, 26 starts AA, 701 is ZZ
            // and 702 starts AAA.
            Assert.Equal(new[] { "A1", "Z1", "AA2", "AZ3", "ZZ10", "AAA1" },
                new[] { (0, 0), (25, 0), (26, 1), (51, 2), (701, 9), (702, 0) }.Select(a => CORE.Grasshopper.Excel.GetCellAddress(a.Item1, a.Item2)));
            // The two flags put a $ before the column and before the row.
            Assert.Equal("$AB$5", CORE.Grasshopper.Excel.GetCellAddress(27, 4, true, true));
            Assert.Equal("AB$5", CORE.Grasshopper.Excel.GetCellAddress(27, 4, false, true));
            // The reverse conversion ignores $ and gives one-based column and row, so AB5 becomes
            // (28, 5).
            Assert.Equal(Tuple.Create(28, 5), CORE.Grasshopper.Excel.GetCellLocation("$AB$5"));
            // 16383 is the last Excel column, XFD; each address round-trips with both parts
            // shifted by one.
            foreach (var c in new[] { 0, 25, 26, 700, 16383 })
                Assert.Equal(Tuple.Create(c + 1, c + 7), CORE.Grasshopper.Excel.GetCellLocation(CORE.Grasshopper.Excel.GetCellAddress(c, c + 6)));
        }

        [Fact]
        public void LiveReadReadsAgainWhenTheSheetChanges()
        {
            var path = Book();
            // r has L true and reads live; k reads the same cells once.
            var host = TestHost.Canvas("r = XL In", "r.Wb = " + path, "r.Ws = Beta", "r.R = B3:C3", "r.L = true", "r._S = true",
                "k = XL In", "k.Wb = " + path, "k.Ws = Beta", "k.R = B3:C3", "k._S = true");
            Assert.Equal(new[] { "B1", "12.5" }, host.Texts("r.D"));

            // the workbook is still open in this process: another Excel hands it back, and setting a value is a change
            var open = new Microsoft.Office.Interop.Excel.Application().Workbooks.Open(path);
            // Worksheet index 2 is Beta; writing C3 is the change the live read responds to.
            open.Worksheets[2].Range["C3", "C3"].Value = "99";
            Assert.Equal(new[] { "B1", "99" }, host.Texts("r.D"));
            // k reads once and still shows the old value.
            Assert.Equal(new[] { "B1", "12.5" }, host.Texts("k.D"));   // not live: not read again
        }
    }
}
