/*
 * Checks the Files import and export components by building Grasshopper canvases from text lines,
 * solving them, and then reading both the written files and what the matching importers return.
 * Each test instance owns a fresh temporary folder: the constructor creates it, Dispose deletes it
 * with its contents, and the placeholder DIR in canvas lines is replaced by that folder. Every
 * canvas built through Canvas starts with the attribute lines, so an exporter can wire s.A into
 * its attribute input. AssertBeam then confirms that name, user strings, layer and groups came
 * through, opening the written file to resolve the layer and group indices.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace CORE.Toolbox.Grasshopper.Tests
{
    /// <summary>Issue 5: the Files components, each export read back by its import through solved components.</summary>
    public class FileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test writes into its own uniquely
        /// named folder and the tests cannot see each other's files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "core-files-" + Guid.NewGuid().ToString("N"));
        public FileTests() => Directory.CreateDirectory(dir);
        /// <summary>
        /// Delete with true also removes the files a test left inside the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Four items separated by semicolons: a closed polyline, a mesh box, a solid box and a
        /// bare point.
        /// </summary>
        const string Geometry = "polyline(0,0,0 10,0,0 10,5,0 0,0,0);mesh(0,0,0 1,1,1);box(0,0,0 2,3,4);1,2,3";
        /// <summary>
        /// What an importer yields for Geometry, in the same order. The polyline comes back as a
        /// PolylineCurve, the box as a Brep and the point as its coordinates, and each entry gives
        /// the type and the bounding box.
        /// </summary>
        static readonly string[] Read = { "Curve (PolylineCurve) box=0,0,0..10,5,0", "Mesh (Mesh) box=0,0,0..1,1,1", "Brep (Brep) box=0,0,0..2,3,4", "1,2,3" };

        // a named attribute on a nested layer, in two groups, with user strings and graphics (for the first geometry)
        static readonly string[] Attributes = { "a = Construct Attributes", "a.N = beam", "a.L = Structure::Beams", "a.G = g1;g2",
            "a.K = mark;grade", "a.V = B1;S355", "s = Set Graphics", "s.*A <- a.A", "s.S = 255,0,0", "s.W = 0.5", "s.P = 5;2", "s.*F = 0,0,255" };

        /// <summary>
        /// Puts the attribute components before every canvas and swaps DIR for the test folder, so
        /// a line such as "e.D = DIR" points at it; a line without DIR passes unchanged.
        /// </summary>
        Host Canvas(params string[] lines) => TestHost.Canvas(Attributes.Concat(lines.Select(l => l.Replace("DIR", dir))).ToArray());
        /// <summary>
        /// Reads an attribute output as Rhino ObjectAttributes by casting each item's script value;
        /// the cast throws if the output holds anything else.
        /// </summary>
        static ObjectAttributes[] Attrs(Host host, string output) => host.Items(output).Select(g => (ObjectAttributes)g.ScriptVariable()).ToArray();
        string Text(string file) => File.ReadAllText(Path.Combine(dir, file));

        /// <summary>The imported attributes keep name, user strings and group names; the object's layer and groups are in the file's own tables.</summary>
        void AssertBeam(Host host, string import, string file)
        {
            var beam = Attrs(host, import + ".A")[0];
            Assert.Equal("beam", beam.Name);
            Assert.Equal(new[] { "B1", "S355" }, new[] { beam.GetUserString("mark"), beam.GetUserString("grade") });
            // Groups given as "g1;g2" are kept in the user dictionary as one comma-joined string.
            Assert.Equal("g1,g2", beam.UserDictionary["CORE-Groups"]);
            // The layer index and group indices refer to the written file's own tables, so the
            // file is opened first and the active document resolves them afterwards.
            host.Do("open " + Path.Combine(dir, file));
            var doc = RhinoDoc.ActiveDoc;
            Assert.Equal("Structure::Beams", doc.Layers[beam.LayerIndex].FullPath);
            // Finds the object by its id and maps each of its group indices to a name through the
            // opened document's group table.
            Assert.Equal(new[] { "g1", "g2" }, doc.Objects.FindId(beam.ObjectId).Attributes.GetGroupList().Select(g => doc.Groups.FindIndex(g).Name));
        }

        [Fact]
        public void Export3dmWritesUnitsAndClampedVersionAndImport3dmReadsItBack()
        {
            // Version 9 is requested, and the unit input is given as an index and a name.
            var host = Canvas("e = Export 3DM", "e.G = " + Geometry, "e.A <- s.A", "e.D = DIR", "e.N = model", "e.U = 2:Millimeters", "e.V = 9", "e.S = true",
                "i = Import 3DM", "i.P <- e.P", "i.I = true");
            Assert.Equal(dir + "\\model.3dm", host.Texts("e.P").Single());
            // Carriage returns are dropped so the check holds for either line ending. The header
            // shows version 7 although 9 was requested.
            Assert.StartsWith("RhinoDoc text 1\ndocument version=7 units=Millimeters", Text("model.3dm").Replace("\r", ""));
            Assert.Equal(Read, host.Texts("i.G"));
            // One attribute set per imported object, so four for the four geometries.
            Assert.Equal(4, host.Items("i.A").Count);
            AssertBeam(host, "i", "model.3dm");

            // Version 3 is written as 5, and with no unit input the file uses Meters.
            host = Canvas("e = Export 3DM", "e.G = " + Geometry, "e.D = DIR", "e.N = old", "e.V = 3", "e.S = true");
            Assert.Contains("document version=5 units=Meters", Text("old.3dm"));

            // A file with the right extension but no model content must produce an error instead
            // of being read.
            File.WriteAllText(Path.Combine(dir, "notes.3dm"), "not a model");
            host = Canvas("i = Import 3DM", "i.P = DIR/notes.3dm", "i.I = true");
            Assert.Equal(new[] { dir + "/notes.3dm is not a Rhino 3D model file" }, host.Messages("i", GH_RuntimeMessageLevel.Error));

            // the example's verbs take a path that starts with a dot
            var cwd = Directory.GetCurrentDirectory();
            // The relative path resolves against the current folder, which is restored in finally
            // so later tests see the original one.
            Directory.SetCurrentDirectory(dir);
            try { host.Do("open ./old.3dm"); }
            finally { Directory.SetCurrentDirectory(cwd); }
            // old.3dm holds the four Geometry items, so four objects show that the dot-relative
            // path was opened.
            Assert.Equal(4, RhinoDoc.ActiveDoc.Objects.Count());
        }

        [Fact]
        public void ExportCadWritesDwgOrDxfAndImportCadReadsOnlyThose()
        {
            // Both exporters use the name plan. e gets the default DWG extension and x asks for
            // DXF, so two separate files are written and each importer reads one of them.
            var host = Canvas("e = Export CAD", "e.G = " + Geometry, "e.A <- s.A", "e.D = DIR", "e.N = plan", "e.U = 8:Inches", "e.S = true",
                "x = Export CAD", "x.G = line(0,0,0 3,4,0)", "x.D = DIR", "x.N = plan", "x.E = DXF", "x.S = true",
                "i = Import CAD", "i.P <- e.P", "i.I = true", "j = Import CAD", "j.P <- x.P", "j.I = true");
            Assert.EndsWith("\\plan.dwg", host.Texts("e.P").Single());
            // The drawing's text carries the unit chosen as 8:Inches.
            Assert.Contains("units=Inches", Text("plan.dwg"));
            Assert.Equal(Read, host.Texts("i.G"));
            // The DXF holds only x's single line, which is read back as a LineCurve.
            Assert.Equal(new[] { "Curve (LineCurve) box=0,0,0..3,4,0" }, host.Texts("j.G"));
            AssertBeam(host, "i", "plan.dwg");
        }

        [Fact]
        public void ObjAndStlRoundTrip()
        {
            // OBJ takes all four geometries with their attributes; STL has only a mesh input,
            // given two meshes here.
            var host = Canvas("o = Export OBJ", "o.G = " + Geometry, "o.A <- s.A", "o.D = DIR", "o.N = thing", "o.S = true",
                "oi = Import OBJ", "oi.P <- o.P", "oi.I = true",
                "t = Export STL", "t.M = mesh(0,0,0 1,1,1);mesh(2,0,0 3,2,1)", "t.D = DIR", "t.N = part", "t.S = true",
                "ti = Import STL", "ti.P <- t.P", "ti.I = true");
            Assert.Equal(Read, host.Texts("oi.G"));
            AssertBeam(host, "oi", "thing.obj");
            Assert.Equal(new[] { "Mesh (Mesh) box=0,0,0..1,1,1", "Mesh (Mesh) box=2,0,0..3,2,1" }, host.Texts("ti.G"));
            // The second mesh, spanning (2,0,0) to (3,2,1), comes back with its six box faces.
            Assert.Equal(6, ((Mesh)host.Items("ti.G")[1].ScriptVariable()).Faces.Count);
        }

        [Fact]
        public void PointCloudsAreImportedAndExportedAgain()
        {
            // A headless document writes the cloud file directly, so the import starts from a
            // point cloud that no exporter made.
            var doc = RhinoDoc.CreateHeadless(null);
            doc.Objects.AddPointCloud(new PointCloud(new[] { new Point3d(0, 0, 0), new Point3d(2, 1, 1) }), null);
            doc.Write3dmFile(Path.Combine(dir, "cloud.3dm"), null);
            var host = Canvas("i = Import 3DM", "i.P = DIR/cloud.3dm", "i.I = true",
                "e = Export 3DM", "e.G <- i.G", "e.D = DIR", "e.N = again", "e.S = true");
            Assert.Equal(new[] { "Cloud (PointCloud) box=0,0,0..2,1,1" }, host.Texts("i.G"));
            // The exported text gives the point count, 2, followed by the coordinates of both
            // points.
            Assert.Contains("geometry PointCloud 2 0 0 0 2 1 1", Text("again.3dm"));
        }

        [Fact]
        public void ExportSvgDrawsCurvesAndPointsWithTheirGraphicsInTheUnits()
        {
            // Three attribute sets feed e.A in the order s, b, c. The polyline gets red dashes
            // with a blue fill, the line green at width 2, and the circle only a yellow fill; the
            // point gets none of them.
            var host = Canvas("b = Set Graphics", "b.S = 0,128,0", "b.W = 2", "c = Set Graphics", "c.*F = 255,255,0",
                "e = Export SVG", "e.G = polyline(0,0,0 10,0,0 10,5,0 0,0,0);line(0,0,0 10,5,0);circle(5,2,0 1);2,3,0",
                "e.A <- s.A", "e.A <- b.A", "e.A <- c.A", "e.D = DIR", "e.N = drawing", "e.U = 2:Millimeters", "e.S = true");
            var svg = Text("drawing.svg").Split('\n');
            // All four items together span 10 by 5 model units, drawn as 10mm by 5mm with a
            // matching viewBox.
            Assert.Contains("width=\"10mm\" height=\"5mm\" viewBox=\"0 0 10 5\"", svg[1]);
            // Y up: model (10,5) is at the top right
            Assert.Equal("<path d=\"M 0 5 L 10 5 L 10 0 L 0 5 Z\" stroke=\"rgb(255,0,0)\" stroke-width=\"0.5\" stroke-dasharray=\"5 2\" fill=\"rgb(0,0,255)\" />", svg[2].Trim());
            // Each y is written as 5 minus the model y. The polyline's (0,0), (10,0), (10,5)
            // became 0 5, 10 5, 10 0 above, and this line runs from 0 5 to 10 0.
            Assert.Equal("<path d=\"M 0 5 L 10 0\" stroke=\"rgb(0,128,0)\" stroke-width=\"2\" fill=\"none\" />", svg[3].Trim());
            // The circle becomes a path that starts at model (6,2), its point along +x from the
            // centre (5,2), which flips to 6 3.
            Assert.StartsWith("<path d=\"M 6 3 L 5.9952 2.902 ", svg[4].Trim());
            Assert.EndsWith("Z\" stroke=\"rgb(0,0,0)\" stroke-width=\"1\" fill=\"rgb(255,255,0)\" />", svg[4].Trim());
            // With no attribute of its own, the point (2,3) is a black circle of radius 1 at y = 5
            // − 3 = 2.
            Assert.Equal("<circle cx=\"2\" cy=\"2\" r=\"1\" fill=\"rgb(0,0,0)\" />", svg[5].Trim());

            // a curve whose linetype comes from its layer is dashed by the layer's linetype
            var doc = RhinoDoc.CreateHeadless(null);
            var dashed = new Linetype();
            // A negative segment is a gap, so 3 followed by -1 comes out as the dash array "3 1".
            dashed.SetSegments(new[] { 3.0, -1.0 });
            // Layer 0 takes the new linetype, and the line added with default attributes follows
            // its layer.
            doc.Layers[0].LinetypeIndex = doc.Linetypes.Add(dashed);
            doc.Objects.AddLine(new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)), doc.CreateDefaultAttributes());
            Assert.Contains("stroke-dasharray=\"3 1\"", CORE.Grasshopper.RhinoToSvg.ToSvg(doc));

            // Only the suffix after the width of 10 changes: none for pixels, in for inches, pc
            // for picas. e.S stays true, so each re-solve writes the file again.
            foreach (var (units, unit) in new[] { ("0:Pixels", "\""), ("8:Inches", "in\""), ("21:Picas", "pc\"") })
            {
                host.Do("e.U = " + units);
                host.Solve();
                Assert.Contains("width=\"10" + unit, Text("drawing.svg"));
            }
        }

        [Fact]
        public void ExportFileByExtensionAndImportSvgAndImportFileReadItBack()
        {
            // Export File picks the SVG writer from E, and both the SVG importer and the generic
            // importer read the result.
            var host = Canvas("e = Export File", "e.G = " + Geometry, "e.A <- s.A", "e.D = DIR", "e.N = sheet", "e.E = svg", "e.S = true",
                "v = Import SVG", "v.P <- e.P", "v.I = true", "f = Import File", "f.P <- e.P", "f.I = true");
            Assert.EndsWith("\\sheet.svg", host.Texts("e.P").Single());
            Assert.Equal(Read, host.Texts("v.G"));
            Assert.Equal(Read, host.Texts("f.G"));
            // The attributes also survive the SVG route, checked against sheet.svg opened as a
            // document.
            AssertBeam(host, "f", "sheet.svg");

            host = Canvas("e = Export File", "e.G = line(0,0,0 1,0,0)", "e.D = DIR", "e.N = default", "e.S = true");
            // With no extension given, Export File writes a .rhp file.
            Assert.EndsWith("\\default.rhp", host.Texts("e.P").Single());
        }

        [Fact]
        public void NothingIsWrittenWithoutSaveNorReadFromAMissingOrOtherFile()
        {
            // None of these components has S set, so solving must write nothing and leave every
            // path output empty.
            var outs = new[] { "Export 3DM", "Export CAD", "Export OBJ", "Export SVG", "Export File" };
            // Each component takes four lines joined by newlines, named e0 to e4. The folder is
            // inserted directly because this canvas bypasses Canvas and its attribute lines.
            var host = TestHost.Canvas(outs.Select((n, k) => $"e{k} = {n}\ne{k}.G = line(0,0,0 1,0,0)\ne{k}.D = {dir}\ne{k}.N = none")
                .Concat(new[] { "t = Export STL", "t.M = mesh(0,0,0 1,1,1)", $"t.D = {dir}", "t.N = none" }).ToArray());
            Assert.Empty(Directory.GetFiles(dir));
            Assert.All(outs.Select((n, k) => $"e{k}.P").Append("t.P"), p => Assert.Empty(host.Items(p)));

            host = Canvas("e = Export 3DM", "e.G = line(0,0,0 1,0,0)", "e.D = DIR", "e.N = doc", "e.S = true");
            // The one valid model is copied under each other extension, so any importer that
            // judged by content alone could read every copy.
            foreach (var ext in new[] { "dwg", "obj", "stl", "svg" }) File.Copy(Path.Combine(dir, "doc.3dm"), Path.Combine(dir, "doc." + ext));
            // The first seven pairs are an importer with a foreign extension, or a missing file;
            // the last two are matching pairs.
            var ins = new[] { ("Import CAD", "obj"), ("Import CAD", "dxf"), ("Import OBJ", "stl"), ("Import STL", "svg"), ("Import SVG", "dwg"),
                ("Import File", "3dm"), ("Import 3DM", "missing.3dm"), ("Import CAD", "dwg"), ("Import OBJ", "obj") };
            host = TestHost.Canvas(ins.Select((c, k) => $"i{k} = {c.Item1}\ni{k}.P = {dir}/{(c.Item2.Contains('.') ? c.Item2 : "doc." + c.Item2)}\ni{k}.I = {k < 7}").ToArray());
            Assert.All(Enumerable.Range(0, 9), k => Assert.Empty(host.Items($"i{k}.G")));

            // an extension in capitals is still that extension
            var upper = new[] { ("Import CAD", "DXF"), ("Import OBJ", "OBJ"), ("Import STL", "STL"), ("Import SVG", "SVG"), ("Import File", "DWG") };
            // Each capitalised copy holds the single exported line.
            foreach (var c in upper) File.Copy(Path.Combine(dir, "doc.3dm"), Path.Combine(dir, "UPPER." + c.Item2));
            host = TestHost.Canvas(upper.Select((c, k) => $"i{k} = {c.Item1}\ni{k}.P = {dir}/UPPER.{c.Item2}\ni{k}.I = true").ToArray());
            // Every upper-case path is accepted and yields exactly that one item.
            Assert.All(Enumerable.Range(0, 5), k => Assert.Single(host.Items($"i{k}.G")));

            // a folder that cannot be written: an error, and no path
            var failed = outs.Where(n => n != "Export SVG").ToArray();
            // The subfolder missing is never created, so every write with S true fails.
            host = TestHost.Canvas(failed.Select((n, k) => $"e{k} = {n}\ne{k}.G = line(0,0,0 1,0,0)\ne{k}.D = {dir}/missing\ne{k}.N = none\ne{k}.S = true")
                .Concat(new[] { "t = Export STL", "t.M = mesh(0,0,0 1,1,1)", $"t.D = {dir}/missing", "t.N = none", "t.S = true" }).ToArray());
            Assert.All(failed.Select((n, k) => $"e{k}").Append("t"), e => Assert.Empty(host.Items(e + ".P")));
            // Each failing exporter reports an error that begins with this text.
            Assert.All(failed.Select((n, k) => $"e{k}").Append("t"), e => Assert.Contains(host.Messages(e, GH_RuntimeMessageLevel.Error), m => m.StartsWith("The file could not be written: ")));
        }
    }
}
