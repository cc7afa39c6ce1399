/*
 * Tests the steel section code: the SteelCatalog tables filled by Init_SteelCatalog, the Profile
 * Selector and Profile by Name components, ShapeSweeper.GenerateBrep and the CustomMenu dialog.
 * Sweep creates a host, sets the active document's model units, then sweeps a named or given
 * section along a 100-unit rail on the Z axis and flattens the returned Brep lists. Box and Spans
 * reduce curves or Breps to a bounding box and its three extents, largest first, so most checks
 * compare sizes regardless of orientation. Several tests call Example.Host.Load first so the
 * shared static catalog is filled; the culture test empties and reloads part of it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CORE.Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace CORE.Toolbox.Grasshopper.Tests
{
    public class SteelTests
    {
        /// <summary>
        /// Searches the whole control tree under the form, nested containers included; Single
        /// throws if the name is missing or repeated.
        /// </summary>
        static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Passes when actual lies within tolerance of expected, both ends included.
        /// </summary>
        static void Near(double expected, double actual, double tolerance = 1e-3) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        /// <summary>Spans of a box, largest first.</summary>
        static double[] Spans(BoundingBox b) => new[] { b.Max.X - b.Min.X, b.Max.Y - b.Min.Y, b.Max.Z - b.Min.Z }.OrderByDescending(v => v).ToArray();

        /// <summary>GenerateBrep as a script component calls it, along the rail (0,0,0)-(0,0,100) in the given document units.</summary>
        static (List<Curve> curves, List<Brep> breps, bool isLL) Sweep(string name, UnitSystem units = UnitSystem.Inches, Curve section = null,
            int justification = 4, int rotation = 0, GH_Plane rotationPlane = null, GH_Plane alignPlane = null)
        {
            // The host is created before RhinoDoc.ActiveDoc is used, so a document is there to
            // take the units; its output is discarded.
            new Example.Host(new StringWriter());
            RhinoDoc.ActiveDoc.ModelUnitSystem = units;
            var curves = new List<Curve>();
            var debugCurves = new List<Curve>();
            bool isLL = false;
            var debugPlane = Plane.WorldXY;
            // The rail rises 100 units from the origin along Z, so the start plane is z = 0 and
            // every swept Brep is 100 tall.
            var rail = new GH_Curve(new LineCurve(new Line(new Point3d(0, 0, 0), new Point3d(0, 0, 100))));
            // Justification 4, the default here, centres the section on the rail, as the W44X335
            // check below shows; the debug plane and curves are filled but not returned.
            var breps = new ShapeSweeper().GenerateBrep(rail, 0, name, section, justification, rotation, rotationPlane, alignPlane,
                ref curves, ref isLL, ref debugPlane, ref debugCurves);
            // Flattening gives one Brep per profile curve in these tests.
            return (curves, breps.SelectMany(b => b).ToList(), isLL);
        }

        static BoundingBox Box(IEnumerable<GeometryBase> geometry)
        {
            // Starting from Empty lets the first Union take the first box as it is; with no
            // geometry the result stays Empty.
            var box = BoundingBox.Empty;
            foreach (var g in geometry) box.Union(g.GetBoundingBox(true));
            return box;
        }

        [Fact]
        public void CatalogLoadsEveryFamilyInBothUnitsWhateverTheCulture()
        {
            Example.Host.Load();
            Assert.True(SteelCatalog.SteelCatalogInitialized);
            // The W family has 283 entries in each unit system.
            Assert.Equal(283, SteelCatalog.myWShapes.Count);
            Assert.Equal(283, SteelCatalog.myWShapesMetric.Count);
            var others = new[] { SteelCatalog.myWTShapes.Count, SteelCatalog.mySTShapes.Count, SteelCatalog.mySShapes.Count, SteelCatalog.myPipes.Count,
                SteelCatalog.myMTShapes.Count, SteelCatalog.myMShapes.Count, SteelCatalog.myMCChannels.Count, SteelCatalog.myLLShapes.Count,
                SteelCatalog.myHSSPipes.Count, SteelCatalog.myHSSTubes.Count, SteelCatalog.myHSSTubesDecimal.Count, SteelCatalog.myHPShapes.Count,
                SteelCatalog.myCChannels.Count, SteelCatalog.myAngles.Count, SteelCatalog.myWTShapesMetric.Count, SteelCatalog.mySTShapesMetric.Count,
                SteelCatalog.mySShapesMetric.Count, SteelCatalog.myPipesMetric.Count, SteelCatalog.myMTShapesMetric.Count, SteelCatalog.myMShapesMetric.Count,
                SteelCatalog.myMCChannelsMetric.Count, SteelCatalog.myLLShapesMetric.Count, SteelCatalog.myHSSPipesMetric.Count,
                SteelCatalog.myHSSTubesMetric.Count, SteelCatalog.myHPShapesMetric.Count, SteelCatalog.myCChannelsMetric.Count, SteelCatalog.myAnglesMetric.Count };
            // Every other list, 27 in all, has 12 entries.
            Assert.All(others, n => Assert.Equal(12, n));
            // Keys keep the table's order: W14X211 is at index 191, the index the menu test opens
            // with.
            Assert.Equal("W14X211", SteelCatalog.myWShapes.Keys.ElementAt(191));

            var tube = SteelCatalog.myHSSTubesDecimal["HSS24X12X.750"];
            // The decimal-named tube is 24 by 12 with TDES 0.698, the fillet radius the tube sweep
            // below uses.
            Assert.Equal((24, 12, 0.698), (tube.HT, tube.B, tube.TDES));
            var angle = SteelCatalog.myAnglesMetric["L305X305X34.9"];
            Assert.Equal((305, 305, 35.1, 88.9, 88.9), (angle.D, angle.B, angle.T, angle.X, angle.Y));

            // the tables are read again under a culture whose decimal separator is a comma: same values, culture given back
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // fr-FR writes decimals with a comma, so parsing that followed the thread culture
                // would misread values such as 15.9.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
                SteelCatalog.myWShapes.Clear();
                SteelCatalog.myWShapesMetric.Clear();
                // The flag is reset along with the emptied W tables so that the constructor below
                // loads them again.
                SteelCatalog.SteelCatalogInitialized = false;
                new Init_SteelCatalog();
                // Loading must leave the thread's culture as it found it.
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentCulture.Name);
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            var w = SteelCatalog.myWShapes["W44X335"];
            // Values read under fr-FR match the table's decimal points.
            Assert.Equal((44, 15.9, 1.03, 1.77, 1.75, 2.56), (w.D, w.BF, w.TW, w.TF, w.K1, w.KDES));
            var m = SteelCatalog.myWShapesMetric["W1100X499"];
            Assert.Equal((1120, 404, 26.2, 45, 44.5, 65), (m.D, m.BF, m.TW, m.TF, m.K1, m.KDES));
            // Still 283 after the reload, not doubled.
            Assert.Equal(283, SteelCatalog.myWShapesMetric.Count);
        }

        [Fact]
        public void ProfileSelectorGivesTheFamilysNamesAndFiltersThem()
        {
            // System 1 with shape type 0 lists metric W names, and shape type 12 on b gives metric
            // pipes. c, with no system, filters its given names against type 10.
            var host = TestHost.Canvas("a = Profile Selector", "a.System = 1", "a.Shape Type = 0",
                "b = SelProf", "b.S = 1", "b.T = 12",
                "c = SelProf", "c.T = 10", "c.N = HSS24X12X3/4;HSS1X1X1/8;HSS22X22X7/8;W44X335");
            Assert.Equal(SteelCatalog.myWShapesMetric.Keys, host.Texts("a.S"));
            Assert.Equal("W1100X499", host.Texts("a.S")[0]);
            Assert.Equal(SteelCatalog.myPipesMetric.Keys, host.Texts("b.S"));
            Assert.Equal("Pipe650STD", host.Texts("b.S")[0]);
            // The names that exist keep their given order; the others are dropped.
            Assert.Equal(new[] { "HSS24X12X3/4", "HSS22X22X7/8" }, host.Texts("c.S"));
            Assert.Equal(new[] { "Warning: The following profile types do not exist in this collection (HSS1X1X1/8, W44X335)." },
                host.Messages("c", GH_RuntimeMessageLevel.Warning));
            // A selector without names to filter gives no warning.
            Assert.Empty(host.Messages("a", GH_RuntimeMessageLevel.Warning));
        }

        [Fact]
        public void ProfileByNameOutputsTheDialogsSelectionCyclesItAndKeepsItInTheFile()
        {
            // Before the dialog has run nothing is selected, so nothing is output.
            var host = TestHost.Canvas("a = Profile by Name", "a.U = u1;u2;u3");
            Assert.Empty(host.Items("a.S"));
            var shown = new List<string>();
            // The handler runs when the component opens its dialog. It drives the form through
            // named controls and records what it saw in shown.
            host.Dialog = form =>
            {
                var available = Find<ListBox>(form, "availableSectionsListBox");
                var selected = Find<ListBox>(form, "selectedSectionsListBox");
                var type = Find<ComboBox>(form, "sectionTypeComboBox");
                void Press(string button) => Find<Button>(form, button).PerformClick();
                // Recorded first: the form is visible, with 2 unit choices, 15 section types with
                // UserStrings among them, and the 283 W names.
                shown.Add(form.Visible + " " + Find<ComboBox>(form, "unitsComboBox").Items.Count + " " + type.Items.Count + " " + available.Items.Count);
                Press("selectAllSectionButton");
                // Select all moves all 283 names into the selected list.
                shown.Add(selected.Items.Count.ToString());
                Press("deleteAllSectionButton");
                available.ClearSelected();
                available.SetSelected(1, true);
                Press("selectSectionButton");                            // [W second from the end]
                Find<ComboBox>(form, "unitsComboBox").SelectedIndex = 1;
                type.SelectedItem = "HSSTube";
                // Index 0 of the metric HSS tube list is its last catalogue key, the hss expected
                // below.
                available.SetSelected(0, true);
                Press("selectSectionButton");                            // [W, metric HSS]
                type.SelectedItem = "UserStrings";
                // The UserStrings type lists the component's U input, u1,u2,u3.
                shown.Add(string.Join(",", available.Items.Cast<string>()));
                available.ClearSelected();
                available.SetSelected(2, true);
                Press("selectSectionButton");                            // [W, HSS, u3]
                selected.SelectedIndex = 2;
                Press("moveTopButton");                                  // [u3, W, HSS]
                selected.SelectedIndex = 1;
                Press("deleteSectionButton");                            // [u3, HSS]
                Press("OKbutton");
            };
            host.Click("a", "Section Selector...");
            host.Solve();
            var hss = SteelCatalog.myHSSTubesMetric.Keys.Last();
            Assert.Equal(new[] { "True 2 15 283", "283", "u1,u2,u3" }, shown);
            Assert.Equal(new[] { "u3", hss, "u3" }, host.Texts("a.S"));  // cycled over the 3 user strings

            // The component is written to a .gh file and read into a fresh one that has four user
            // strings.
            var file = Path.Combine(Path.GetTempPath(), "steel-profile-" + Guid.NewGuid() + ".gh");
            host.Write("a", file);
            var read = TestHost.Canvas("b = Profile", "b.U = x;y;z;w");
            read.Read("b", file);
            read.Solve();
            File.Delete(file);
            Assert.Equal(new[] { "u3", hss, "u3" }, read.Texts("b.S"));  // the saved selection and output length
        }

        [Fact]
        public void ShapeSweeperGivesProfilesInTheRailsStartPlaneAndSweptBrepsForEveryFamily()
        {
            Example.Host.Load();
            var families = new IEnumerable<string>[] { SteelCatalog.myWShapes.Keys, SteelCatalog.myWTShapes.Keys, SteelCatalog.mySTShapes.Keys,
                SteelCatalog.mySShapes.Keys, SteelCatalog.myPipes.Keys, SteelCatalog.myMTShapes.Keys, SteelCatalog.myMShapes.Keys,
                SteelCatalog.myMCChannels.Keys, SteelCatalog.myLLShapes.Keys, SteelCatalog.myHSSPipes.Keys, SteelCatalog.myHSSTubes.Keys,
                SteelCatalog.myHPShapes.Keys, SteelCatalog.myCChannels.Keys, SteelCatalog.myAngles.Keys };
            var metric = new IEnumerable<string>[] { SteelCatalog.myWShapesMetric.Keys, SteelCatalog.myWTShapesMetric.Keys, SteelCatalog.mySTShapesMetric.Keys,
                SteelCatalog.mySShapesMetric.Keys, SteelCatalog.myPipesMetric.Keys, SteelCatalog.myMTShapesMetric.Keys, SteelCatalog.myMShapesMetric.Keys,
                SteelCatalog.myMCChannelsMetric.Keys, SteelCatalog.myLLShapesMetric.Keys, SteelCatalog.myHSSPipesMetric.Keys, SteelCatalog.myHSSTubesMetric.Keys,
                SteelCatalog.myHPShapesMetric.Keys, SteelCatalog.myCChannelsMetric.Keys, SteelCatalog.myAnglesMetric.Keys };
            // Only the last section of each family is swept, imperial and metric, with
            // justification 7.
            foreach (var name in families.Concat(metric).Select(f => f.Last()))
            {
                var (curves, breps, isLL) = Sweep(name, justification: 7);
                // Every family yields closed profile curves, with one swept Brep per curve.
                Assert.True(curves.Count > 0 && curves.All(c => c.IsClosed), name);
                Assert.Equal(curves.Count, breps.Count);
                Near(0, Spans(Box(curves))[2]);                                   // in the start plane z = 0
                Assert.All(breps, b => Near(100, b.GetBoundingBox(true).Max.Z - b.GetBoundingBox(true).Min.Z));
                // isLL is set only for double-angle names, which start with 2L.
                Assert.Equal(name.StartsWith("2L"), isLL);
            }

            // dimensions follow the document's units; metric sections are millimetres
            Assert.Equal(new double[] { 15.8, 15.7, 0 }, Spans(Box(Sweep("W14X211").curves)).Select(v => Math.Round(v, 4)));
            Assert.Equal(new double[] { 401.32, 398.78, 0 }, Spans(Box(Sweep("W14X211", UnitSystem.Millimeters).curves)).Select(v => Math.Round(v, 2)));
            Assert.Equal(new double[] { 0.40132, 0.39878, 0 }, Spans(Box(Sweep("W14X211", UnitSystem.Meters).curves)).Select(v => Math.Round(v, 5)));
            // A metric section in a millimetre document keeps its table sizes; in the default inch
            // document its 1120 mm depth becomes 1120 / 25.4 ≈ 44.09.
            Assert.Equal(new double[] { 1120, 404, 0 }, Spans(Box(Sweep("W1100X499", UnitSystem.Millimeters).curves)).Select(v => Math.Round(v, 2)));
            Near(1120 / 25.4, Spans(Box(Sweep("W1100X499").curves))[0], 1e-3);

            // justification: centroid on the rail, or a corner of the section
            var centred = Box(Sweep("W44X335").curves);
            Near(0, centred.Center.X); Near(0, centred.Center.Y);
            var corner = Box(Sweep("W44X335", justification: 6).curves);
            Assert.Contains(new[] { corner.Min.X, corner.Max.X }, v => Math.Abs(v) < 1e-6);
            Assert.Contains(new[] { corner.Min.Y, corner.Max.Y }, v => Math.Abs(v) < 1e-6);

            // rotation turns the profile in the start plane; a rotation plane or an align plane places it
            var upright = Box(Sweep("W44X335").curves);
            // Turning by 90 degrees swaps the section's extents in x and y.
            var turned = Box(Sweep("W44X335", rotation: 90).curves);
            Near(upright.Max.X - upright.Min.X, turned.Max.Y - turned.Min.Y);
            Near(upright.Max.Y - upright.Min.Y, turned.Max.X - turned.Min.X);
            // A rotation plane spanned by Y and Z puts the section into that plane, so its x
            // extent is zero.
            var inPlane = Sweep("W44X335", rotationPlane: new GH_Plane(new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis)));
            Near(0, Box(inPlane.curves).Max.X - Box(inPlane.curves).Min.X);
            Assert.Single(inPlane.breps);
            // An align plane spanned by Y and Z still gives 44 by 15.9 profiles and a Brep 100
            // tall.
            var aligned = Sweep("W44X335", alignPlane: new GH_Plane(new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis)));
            Assert.Equal(new double[] { 44, 15.9, 0 }, Spans(Box(aligned.curves)).Select(v => Math.Round(v, 4)));
            Near(100, Box(aligned.breps).Max.Z - Box(aligned.breps).Min.Z);
            var parallel = Box(Sweep("W44X335", alignPlane: new GH_Plane(Plane.WorldXY)).curves);   // parallel to the start plane: left as it is
            Near(0, upright.Min.DistanceTo(parallel.Min)); Near(0, upright.Max.DistanceTo(parallel.Max));

            // a closed planar curve instead of a name is centred on its area centroid; an unknown name gives nothing
            var l = new PolylineCurve(new[] { new Point3d(0, 0, 5), new Point3d(6, 0, 5), new Point3d(6, 2, 5), new Point3d(2, 2, 5), new Point3d(2, 6, 5), new Point3d(0, 6, 5), new Point3d(0, 0, 5) });
            // The name is empty and a section is given instead. The L of area 20 is a 12-unit
            // rectangle at (3,1) plus an 8-unit one at (1,4), so its centroid is (2.2, 2.2, 5),
            // and that point is moved to the origin.
            var custom = Sweep("", section: l);
            var centroid = AreaMassProperties.Compute(custom.curves.Single()).Centroid;
            Near(0, centroid.DistanceTo(Point3d.Origin));
            // The sweep spans 100 along the rail and 6 by 6 across the L.
            Assert.Equal(new double[] { 100, 6, 6 }, Spans(Box(custom.breps)).Select(v => Math.Round(v, 6)));
            // W1X1 is in no table, so both lists come back empty.
            var unknown = Sweep("W1X1");
            Assert.Empty(unknown.curves);
            Assert.Empty(unknown.breps);
        }

        [Fact]
        public void ShapeSweeperReadsTubePipeAndDoubleAngleNames()
        {
            // HSS tube by its fractional and its decimal name: the outline Ht x B with fillet arcs of radius tdes
            foreach (var name in new[] { "HSS24X12X3/4", "HSS24X12X.750" })
            {
                // Both names give the same 24 by 12 outline.
                var tube = Sweep(name).curves;
                Assert.Equal(new double[] { 24, 12, 0 }, Spans(Box(tube)).Select(v => Math.Round(v, 6)));
                var arcs = tube.Cast<PolyCurve>().SelectMany(p => Enumerable.Range(0, p.SegmentCount).Select(p.SegmentCurve)).OfType<ArcCurve>().ToList();
                // Eight fillet arcs across the returned curves, each with the radius 0.698 read in
                // the catalog test.
                Assert.Equal(8, arcs.Count);
                Assert.All(arcs, a => Near(0.698, a.Radius, 1e-6));
            }

            // pipe: two half rings, OD across
            var pipe = Sweep("Pipe26STD").curves;
            // One pipe gives two curves that together span its 26 outside diameter.
            Assert.Equal(2, pipe.Count);
            Assert.Equal(new double[] { 26, 26, 0 }, Spans(Box(pipe)).Select(v => Math.Round(v, 6)));

            // double angle: both angles, their back-to-back spacing read from the name (inches, or millimetres)
            var width = new Func<string, UnitSystem, double>((n, u) => Spans(Box(Sweep(n, u).curves))[0]);
            var plain = Sweep("2L12X12X1-3/8");
            Assert.True(plain.isLL);
            Assert.Equal(2, plain.curves.Count);
            // Two 12-inch legs back to back with no spacing in the name give 24. The X3/4 suffix
            // adds a 3/4 gap for 24.75, and the metric 19 gives 2 × 305 + 19 = 629 mm.
            Near(24, width("2L12X12X1-3/8", UnitSystem.Inches));
            Near(24.75, width("2L12X12X1-3/8X3/4", UnitSystem.Inches));
            Near(2 * 305 + 19, width("2L305X305X34.9X19", UnitSystem.Millimeters));
        }

        [Fact]
        public void ShapeMenuFillsItsListsFromTheCatalogAndFollowsUnitsAndType()
        {
            Example.Host.Load();
            // The arguments open the dialog on W14X211, at index 191 of the W list, with
            // justification 4.
            using (var menu = new CustomMenu(0, 191, 4, 0))
            {
                menu.Show();
                var lists = menu.Controls.OfType<ComboBox>().ToDictionary(c => c.Name);
                // Two unit systems, 14 section types, the 283 W names and 9 justifications.
                Assert.Equal(new[] { 2, 14, 283, 9 }, new[] { "unitTypeCB", "shapeTypeCB", "shapeCB", "justificationCB" }.Select(n => lists[n].Items.Count));
                Assert.Equal((0, "W14X211", 4), (menu.ShapeType, menu.SNameString, menu.JustificationIndex));

                lists["unitTypeCB"].SelectedIndex = 1;                   // metric: the same index in the metric W list
                // Index 191 of the metric W list is W360X314.
                Assert.Equal((1, 0, "W360X314"), (menu.UnitType, menu.ShapeType, menu.SNameString));
                Assert.Equal(SteelCatalog.myWShapesMetric.Keys, lists["shapeCB"].Items.Cast<string>());

                lists["justificationCB"].SelectedIndex = 0;
                lists["shapeTypeCB"].SelectedItem = "HSSTube";           // a new type starts at its first section, centred
                // HSSTube is type 10. Its first metric name is shown, and justification goes from
                // 0 back to 4.
                Assert.Equal((10, "HSS609.6X304.8X19", 4), (menu.ShapeType, menu.SNameString, menu.JustificationIndex));
                // 12 names, as every list other than W holds.
                Assert.Equal(12, lists["shapeCB"].Items.Count);
                lists["shapeCB"].SelectedIndex = 2;
                Assert.Equal("HSS609.6X304.8X12.7", menu.SNameString);
                lists["shapeTypeCB"].SelectedItem = "MShape";            // each type its own SteelCatalog.ShapeType
                Assert.Equal((int)SteelCatalog.ShapeType.MShape, menu.ShapeType);

                menu.Reset(0, 191, 4, 0);                                 // the dialog reused: its four lists anew
                Assert.Equal(new[] { "unitTypeCB", "shapeTypeCB", "shapeCB", "justificationCB" }, menu.Controls.OfType<ComboBox>().Select(c => c.Name));
                // After Reset the four lists are the only controls, none of them duplicated.
                Assert.Equal(menu.Controls.Count, menu.Controls.OfType<ComboBox>().Count());
                menu.Close();
            }
        }
    }
}
