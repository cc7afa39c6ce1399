/*
 * Tests the attribute components against a live Rhino document using scripted canvases from
 * TestHost. Each test adds components, sets inputs, wires outputs to inputs, and then asserts on
 * output texts, runtime messages, written files or the active document. Several tests solve a
 * canvas, save it to a .3dm file and reopen it in a new canvas, so that later components read what
 * earlier ones baked. Baked builds that shared starting file, while Item, Argb and NewDir keep the
 * assertions short and give every call its own temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Example;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Xunit;
using CoreAttribute = CORE.Grasshopper.Attribute;

namespace CORE.Toolbox.Grasshopper.Tests
{
    /// <summary>Issue 4: attributes and the Rhino document (construct, read, set, save, bake, groups).</summary>
    public class AttributeTests
    {
        // (plug-in types stay out of member signatures: xunit reads them before the plug-in is loaded)
        static T Item<T>(Host host, string output, int i = 0) => (T)host.Items(output)[i].ScriptVariable();
        /// <summary>
        /// Colours are compared as ARGB integers, so equal colours compare equal whatever form
        /// Color holds them in; alpha defaults to 255, opaque.
        /// </summary>
        static int Argb(int r, int g, int b, int a = 255) => Color.FromArgb(a, r, g, b).ToArgb();
        /// <summary>
        /// A new folder named with a fresh GUID for each call, so files written by one test or run
        /// are never seen by another.
        /// </summary>
        static string NewDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "core-attributes-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>Bakes a point and a box (layer Site::Walls, groups G1 and G2) and a line (no attribute) into a document file.</summary>
        static (string file, List<string> ids) Baked()
        {
            // The file sits in its own new folder, so saving and reopening it touches no other
            // test's document.
            var file = Path.Combine(NewDir(), "baked.3dm");
            // One attribute carries two names, p and b, and pairs with the point and the box in
            // order; both copies get layer Site::Walls, groups G1 and G2 and user string
            // type=wall. The line component l has no attribute input, so the line goes to the
            // document defaults.
            var host = TestHost.Canvas("a = Attributes", "a.N = p;b", "a.L = Site::Walls", "a.G = G1;G2", "a.K = type", "a.V = wall",
                "k = Bake Attributes", "k.G = 1,2,3;box(0,0,0 1,1,1)", "k.A <- a.A", "k.B = true", "l = Bake Attr", "l.G = line(0,0,0 5,0,0)", "l.B = true",
                "solve", "save " + file);
            // The ids come back in bake order: point, box, line. Callers index them as 0, 1 and 2.
            return (file, host.Texts("k.I").Concat(host.Texts("l.I")).ToList());
        }

        [Fact]
        public void ConstructAndDeconstructAttributes()
        {
            // Two names give two attributes that share every other input, so each output below
            // lists the groups and user strings twice.
            var host = TestHost.Canvas("a = Construct Attributes", "a.N = wall;slab", "a.C = 255,0,0", "a.L = Site::Walls", "a.G = G1;G2",
                "a.K = type;floor", "a.V = concrete;2", "d = Deconstruct Attributes", "d.A <- a.A", "e = Attributes", "e.L = Default");
            // Layer: the document layer at the attribute's index (0), as the code reads it
            Assert.Equal(new[] { "wall;slab", "Default;Default", "G1;G2;G1;G2", "type;floor;type;floor", "concrete;2;concrete;2" },
                new[] { "N", "L", "G", "K", "V" }.Select(o => string.Join(";", host.Texts("d." + o))));
            // Index 1 is the second attribute, slab; the colour and layer checks hold for it as
            // well as the first.
            var a = Item<CoreAttribute>(host, "a.A", 1);
            // Setting a colour also switches the colour source to the object, so the colour shows
            // instead of the layer's.
            Assert.Equal(("Site::Walls", Argb(255, 0, 0), ObjectColorSource.ColorFromObject), (a.LayerName, a.ObjColor.ToArgb(), a.ColorSource));
            // Distinct collapses the remark that repeats once per attribute; Single then proves
            // there is exactly one such text.
            Assert.Equal("Layer \"Site::Walls\" is not in the current document and will be a new layer",
                host.Messages("a", GH_RuntimeMessageLevel.Remark).Distinct().Single());
            // Default is already a document layer, so naming it raises no remark.
            Assert.Empty(host.Messages("e", GH_RuntimeMessageLevel.Remark));

            // keys without values, and counts that differ: the error and no attribute
            host = TestHost.Canvas("a = Attributes", "a.K = type", "b = Attributes", "b.K = type;floor", "b.V = concrete");
            // A key list with no value list fails with its own message, distinct from the count
            // mismatch below.
            Assert.Equal(new[] { "To add User Data to attributes both Keys and Values must be provided" }, host.Messages("a", GH_RuntimeMessageLevel.Error));
            // Two keys against one value: the counts are compared rather than the shorter list
            // being padded.
            Assert.Equal(new[] { "Keys and Values must have the same count" }, host.Messages("b", GH_RuntimeMessageLevel.Error));
            // Either error leaves the A output empty rather than giving a partial attribute.
            Assert.Empty(host.Items("a.A").Concat(host.Items("b.A")));
        }

        [Fact]
        public void SetGraphicsValuesAndEveryOtherValueSurviveTheNextComponents()
        {
            // The attribute passes through Set Graphics, Set Material and a second Attributes; c
            // only renames it, so every earlier value must come through all three.
            var host = TestHost.Canvas("a = Attributes", "a.N = wall", "a.C = 0,128,0", "a.L = A::B", "a.G = G1", "a.K = k", "a.V = v",
                "g = Set Graphics", "g.*A <- a.A", "g.S = 255,0,0", "g.W = 3;6", "g.P = 2;1;0.5;1", "g.*F = 0,0,255,128",
                "m = Set Material", "m.*A <- g.A", "m.D = 10,20,30", "m.R = 0.4",
                "c = Attributes", "c.*A <- m.A", "c.N = wall 2", "p = Line Prev", "p.G = line(0,0,0 1,0,0)", "p.*A <- c.A");
            // Item 0 is the attribute built with the first value of each list input on g.
            var c = Item<CoreAttribute>(host, "c.A");
            // A stroke weight also moves the plot weight source to the object.
            Assert.Equal((3.0, ObjectPlotWeightSource.PlotWeightFromObject), (c.StrokeWeight, c.PlotWeightSource));
            // Two weights give two attributes; the second carries weight 6.
            Assert.Equal(6, Item<CoreAttribute>(host, "c.A", 1).StrokeWeight);
            Assert.Equal((Argb(255, 0, 0), ObjectPlotColorSource.PlotColorFromObject), (c.StrokeColor.ToArgb(), c.PlotColorSource));
            // The pattern text keeps the inputs joined with commas; the list form negates every
            // second value, so 2,1,0.5,1 becomes dash 2, gap -1, dash 0.5, gap -1.
            Assert.Equal(("2,1,0.5,1", "2;-1;0.5;-1"), (c.StrokePattern, string.Join(";", c.StrokePatternList)));
            // Alpha 128 from the fourth fill component survives, so fill colours keep
            // transparency.
            Assert.Equal(Argb(0, 0, 255, 128), c.FillColor.ToArgb());
            // The later Attributes component replaces only the name; layer, colour and user string
            // stay from a.
            Assert.Equal(("wall 2", "A::B", Argb(0, 128, 0), "v"), (c.Name, c.LayerName, c.ObjColor.ToArgb(), c.GetUserString("k")));
            // Metalness was never set, so 0.5 is the value Set Material gives when that input is
            // empty.
            Assert.Equal((Argb(10, 20, 30), 0.4, 0.5), (c.Diffuse.ToArgb(), c.Roughness, c.Metalness));
            Assert.Equal(new[] { "G1" }, c.Groups);
            // The preview draws the line with the stroke colour and weight 3, showing these values
            // reach the display as well as the attribute.
            Assert.Contains("DrawLine colour=255,0,0,255 thickness=3 ", host.Printed());
        }

        [Fact]
        public void SetMaterialGivesTheAttributeAndANamedPbrMaterial()
        {
            var host = TestHost.Canvas("m = Set Material", "m.D = 200,100,50;0,128,255", "m.R = 0.3", "m.M = 0.8", "m.O = 0.5", "m.E = 10,0,0");
            // The material name joins the diffuse, emission, opacity, roughness and metalness
            // inputs; the attribute takes the one made from the first diffuse colour.
            Assert.Equal("TTT-D3302600_E10_O0.5_R0.3_M0.8", Item<CoreAttribute>(host, "m.A").MaterialName);
            // The M output holds one display material for each diffuse colour, each with the
            // shared scalar inputs.
            var shaders = host.Items("m.M").Select(g => (DisplayMaterial)g.ScriptVariable()).ToList();
            // The names differ only in the diffuse part, so two colours give two separately named
            // materials.
            Assert.Equal(new[] { "TTT-D3302600_E10_O0.5_R0.3_M0.8", "TTT-D16744448_E10_O0.5_R0.3_M0.8" }, shaders.Select(s => s.Name));
            // Opacity 0.5 shows up as a display transparency of 0.5.
            Assert.Equal((Argb(200, 100, 50), 0.5), (shaders[0].Diffuse.ToArgb(), shaders[0].Transparency));
        }

        [Fact]
        public void SaveAttributesWritesJsonOrCsvOnlyWhenSaveIsTrue()
        {
            // Every Save Attributes component writes into this one folder, so the file listing
            // below checks what each of them wrote or skipped.
            var dir = NewDir();
            // a and b give three attributes: wall and slab share keys type and floor, and roof has
            // type and colour. j and c save all three; n has Save false; x points at a folder that
            // does not exist; e and v save quoting cases; t saves keys that clash with column
            // names.
            var host = TestHost.Canvas("a = Attributes", "a.N = wall;slab", "a.K = type;floor", "a.V = concrete;2",
                "b = Attributes", "b.N = roof", "b.K = type;colour", "b.V = timber;red",
                "j = Save Attributes", "j.A <- a.A", "j.A <- b.A", "j.D = " + dir, "j.N = attrs", "j.F = JSON", "j.S = true",
                "c = Save Attr", "c.A <- a.A", "c.A <- b.A", "c.D = " + dir, "c.N = attrs", "c.F = 1", "c.S = true",
                "n = Save Attr", "n.A <- a.A", "n.D = " + dir, "n.N = skipped", "n.S = false",
                "x = Save Attr", "x.A <- a.A", "x.D = " + dir + "/missing", "x.N = attrs", "x.S = true",
                "q = Attributes", "q.N = 6\" pipe", "q.K = path", "q.V = C:\\temp", "e = Save Attr", "e.A <- q.A", "e.D = " + dir, "e.N = quoted", "e.S = true",
                "v = Save Attr", "v.A <- q.A", "v.D = " + dir, "v.N = quoted", "v.F = 1", "v.S = true",
                "k = Attributes", "k.N = wall", "k.K = id;name", "k.V = W1;outer wall", "t = Save Attr", "t.A <- k.A", "t.D = " + dir, "t.N = keys", "t.F = 1", "t.S = true");
            // ObjectId values in wiring order (wall, slab, roof) fill the id field of each record.
            var ids = host.Items("a.A").Concat(host.Items("b.A")).Select(g => ((CoreAttribute)g.ScriptVariable()).ObjectId.ToString()).ToList();
            // The path output joins the folder and name with a backslash and adds the extension
            // for the format.
            Assert.Equal(new[] { dir + "\\attrs.json" }, host.Texts("j.P"));
            // Format 1 selects CSV, just as the text JSON selects JSON on j.
            Assert.Equal(new[] { dir + "\\attrs.csv" }, host.Texts("c.P"));

            // The lines of one JSON object: id and name are written with no space after the colon,
            // user strings with one, and the last object has no trailing comma.
            string[] Obj(int i, string name, string type, string key, string value, string end) => new[] { "\t{", $"\t\t\"id\":\"{ids[i]}\",",
                $"\t\t\"name\":\"{name}\",", $"\t\t\"type\": \"{type}\",", $"\t\t\"{key}\": \"{value}\"", "\t}" + end };
            // wall and slab both carry floor=2 because they share a's keys and values.
            Assert.Equal(new[] { "[" }.Concat(Obj(0, "wall", "concrete", "floor", "2", ",")).Concat(Obj(1, "slab", "concrete", "floor", "2", ","))
                .Concat(Obj(2, "roof", "timber", "colour", "red", "")).Concat(new[] { "]" }), File.ReadAllLines(Path.Combine(dir, "attrs.json")));
            // The header is id and name followed by each key in order of first appearance; a
            // missing value is an empty unquoted field, such as wall's colour at the end or roof's
            // floor.
            Assert.Equal(new[] { "\"id\",\"name\",\"type\",\"floor\",\"colour\"", $"\"{ids[0]}\",\"wall\",\"concrete\",\"2\",",
                $"\"{ids[1]}\",\"slab\",\"concrete\",\"2\",", $"\"{ids[2]}\",\"roof\",\"timber\",,\"red\"" }, File.ReadAllLines(Path.Combine(dir, "attrs.csv")));

            // quotes and backslashes escaped: JSON with a backslash, CSV by doubling the quote
            var q = ((CoreAttribute)host.Items("q.A")[0].ScriptVariable()).ObjectId;
            Assert.Equal(new[] { "\t\t\"name\":\"6\\\" pipe\",", "\t\t\"path\": \"C:\\\\temp\"" }, File.ReadAllLines(Path.Combine(dir, "quoted.json")).Skip(3).Take(2));
            // In CSV only the quote is doubled; the backslash stays as it is.
            Assert.Equal($"\"{q}\",\"6\"\" pipe\",\"C:\\temp\"", File.ReadAllLines(Path.Combine(dir, "quoted.csv"))[1]);

            Assert.Equal(new[] { "\"id\",\"name\"", "\"W1\",\"outer wall\"" }, File.ReadAllLines(Path.Combine(dir, "keys.csv")));   // user strings named id and name fill those columns

            // With Save false nothing is written and the path output stays empty.
            Assert.Empty(host.Items("n.P"));
            // Exactly five files: n wrote nothing, x wrote nothing, and the JSON and CSV from j
            // and c share the name attrs.
            Assert.Equal(new[] { "attrs.csv", "attrs.json", "keys.csv", "quoted.csv", "quoted.json" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
            // A missing folder gives no path and an error instead of the folder being created.
            Assert.Empty(host.Items("x.P"));
            Assert.Contains("The provided folder path does not exist. Please verify this is a valid path.", host.Messages("x", GH_RuntimeMessageLevel.Error));
            host.Document.FilePath = Path.Combine(dir, "canvas.gh");            // a saved canvas: the missing folder is still the one checked
            // Expiring the component forces it to solve again with the canvas now saved.
            host.Get("x").ExpireSolution(true);
            Assert.Contains("The provided folder path does not exist. Please verify this is a valid path.", host.Messages("x", GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void BakeAttributesAddsEachGeometryWithItsLayerGroupsLinetypeAndMaterial()
        {
            // Saved after the first canvas, then reopened and saved again by the second, so the
            // final document holds both bakes.
            var file = Path.Combine(NewDir(), "bake.3dm");
            // Eight names for eight geometries; the three-level layer path creates each parent
            // layer as well.
            var host = TestHost.Canvas("a = Attributes", "a.N = pt;ln;crv;cir;arc;box;srf;mesh", "a.L = Site::Buildings::Walls", "a.G = Walls;All", "a.K = type", "a.V = wall",
                "g = Set Graphics", "g.*A <- a.A", "g.W = 2", "g.P = 2;1", "m = Set Material", "m.*A <- g.A", "m.D = 200,100,50", "m.O = 0.5",
                "b = Bake Attributes", "b.A <- m.A", "b.B = true", "b.G = 1,2,3;line(0,0,0 10,0,0);polyline(0,0,0 5,5,0 10,0,0);circle(0,0,0 2);"
                    + "arc(0,0,0 3 90);box(0,0,0 1,1,1);surface(0,0,0 4,0,0 0,0,3);mesh(2,0,0 3,1,1)",
                "n = Bake Attr", "n.G = line(0,0,0 1,1,1)", "n.B = false", "solve", "save " + file);
            // Ids in input order: ids[5] is the box that the second canvas references.
            var ids = host.Texts("b.I");
            Assert.Empty(host.Items("n.I")); // Bake false

            // reopened: bake the box again onto a sibling layer, into a known group, with the same pattern and material
            host = TestHost.Canvas("open " + file, "r = ref " + ids[5], "a = Attributes", "a.N = copy", "a.L = Site::Buildings::Roofs", "a.G = All",
                "g = Set Graphics", "g.*A <- a.A", "g.P = 2;1", "m = Set Material", "m.*A <- g.A", "m.D = 200,100,50", "m.O = 0.5",
                "b = Bake Attributes", "b.G <- r", "b.A <- m.A", "b.B = true", "solve", "save " + file, "open " + file);
            var doc = RhinoDoc.ActiveDoc;
            // Layers are created once: the second bake adds only Roofs next to the existing Walls,
            // under the existing Site::Buildings.
            Assert.Equal(new[] { "Default", "Site", "Site::Buildings", "Site::Buildings::Walls", "Site::Buildings::Roofs" }, doc.Layers.Select(l => l.FullPath));
            // Group All is reused by name, not made twice.
            Assert.Equal(new[] { "Walls", "All" }, doc.Groups.Select(g => g.Name));
            // The same pattern 2;1 in both canvases yields a single linetype, so linetypes are
            // looked up by their generated name.
            var lt = doc.Linetypes.Single();
            lt.GetSegment(1, out double gap, out bool solid);
            // The name ends with the pattern values; segment 1 is the gap of 1, not solid.
            Assert.Equal(("LORVELOR-2_1", 2, 1.0, false), (lt.Name, lt.SegmentCount, gap, solid));
            // Likewise one render material for the repeated inputs, with default emission,
            // roughness and metalness filled into its name.
            Assert.Equal("TTT-D3302600_E0_O0.5_R0.1_M0.5", doc.RenderMaterials.Single().Name);

            var objects = doc.Objects.ToList();
            // Document order matches bake order, with the copy last.
            Assert.Equal(ids.Concat(host.Texts("b.I")), objects.Select(o => o.Id.ToString()));
            Assert.Equal(new[] { "pt", "ln", "crv", "cir", "arc", "box", "srf", "mesh", "copy" }, objects.Select(o => o.Attributes.Name));
            // The polyline becomes a PolylineCurve, circle and arc both become ArcCurve, and box
            // and surface both become Brep.
            Assert.Equal(new[] { "Point", "LineCurve", "PolylineCurve", "ArcCurve", "ArcCurve", "Brep", "Brep", "Mesh", "Brep" }, objects.Select(o => o.Geometry.GetType().Name));
            Assert.All(objects, o => Assert.Equal((0, ObjectLinetypeSource.LinetypeFromObject, doc.RenderMaterials.Single()), (o.Attributes.LinetypeIndex, o.Attributes.LinetypeSource, o.Attributes.RenderMaterial)));
            // The eight first objects sit on layer index 3 (Default, Site, Site::Buildings, Walls)
            // in groups 0 and 1 (Walls and All), and the plot weight of 2 comes from the stroke
            // weight.
            Assert.All(objects.Take(8), o => Assert.Equal((3, "0;1", "wall", 2.0), (o.Attributes.LayerIndex, string.Join(";", o.Attributes.GetGroupList()), o.Attributes.GetUserString("type"), o.Attributes.PlotWeight)));
            // The copy is on Roofs at index 4 and only in All, group index 1.
            Assert.Equal((4, "1"), (objects[8].Attributes.LayerIndex, string.Join(";", objects[8].Attributes.GetGroupList())));

            // a point cloud is baked too
            host = TestHost.Canvas();
            // The point cloud is added to the document directly and then referenced, since the
            // script has no point-cloud literal.
            var cloud = RhinoDoc.ActiveDoc.Objects.AddPointCloud(new Rhino.Geometry.PointCloud(new[] { new Rhino.Geometry.Point3d(0, 0, 0), new Rhino.Geometry.Point3d(1, 1, 1) }), null);
            host.Play(new[] { "r = ref " + cloud, "b = Bake Attr", "b.G <- r", "b.B = true" });
            Assert.IsType<Rhino.Geometry.PointCloud>(RhinoDoc.ActiveDoc.Objects.FindId(new Guid(host.Texts("b.I").Single())).Geometry);

            // a new layer takes the attribute's layer visibility
            var hidden = new CoreAttribute { LayerName = "Site::Hidden", LayerVisible = false };
            // SetLayer creates the missing layer and writes its index back into the attribute.
            CORE.Grasshopper.RhExtensions.SetLayer(doc, hidden);
            // The layer is made hidden because the attribute says LayerVisible false.
            Assert.Equal(("Site::Hidden", false), (doc.Layers[hidden.LayerIndex].FullPath, doc.Layers[hidden.LayerIndex].IsVisible));
        }

        [Fact]
        public void SetAttributesUpdatesAnObjectAndGetAttributesReadsItBack()
        {
            // Starts from a document holding the point, the box and the attribute-free line.
            var (file, ids) = Baked();
            var host = TestHost.Canvas("open " + file, "a = Attributes", "a.N = point A;box B", "a.L = Archive", "a.K = status", "a.V = checked",
                "u = Attributes", "u.*A <- a.A", "u.C = 0,128,0",                  // an update without a Name keeps the name
                "g = Set Graphics", "g.*A <- u.A", "g.S = 0,0,255", "g.W = 4", "g.P = 5;2", "m = Set Material", "m.*A <- g.A", "m.D = 10,20,30",
                "s = Set Attributes", "s.G = " + ids[0] + ";" + ids[1], "s.A <- m.A", "solve", "save " + file,
                "open " + file, "r = Get Attributes", "r.G <- s.G", "d = DeAttr", "d.A <- r.A");
            // Set Attributes passes back the ids it updated.
            Assert.Equal(ids.Take(2), host.Texts("s.G"));
            // Names, layer, colour and user strings change, but groups G1 and G2 from the bake
            // remain, and the new key status is added after type instead of replacing it.
            Assert.Equal(new[] { "point A;box B", "Archive;Archive", "G1;G2;G1;G2", "type;status;type;status", "wall;checked;wall;checked" },
                new[] { "N", "L", "G", "K", "V" }.Select(o => string.Join(";", host.Texts("d." + o))));
            var r = Item<CoreAttribute>(host, "r.A");
            // Object colour from u, stroke colour and weight from g all survive the save and
            // reopen.
            Assert.Equal((Argb(0, 128, 0), Argb(0, 0, 255), 4.0), (r.ObjColor.ToArgb(), r.StrokeColor.ToArgb(), r.StrokeWeight));
            var doc = RhinoDoc.ActiveDoc;
            // The pattern 5;2 creates a linetype whose name ends in those values.
            Assert.Equal("LORVELOR-5_2", doc.Linetypes.FindIndex(r.LinetypeIndex).Name);
            // Material inputs left empty take their defaults, so opacity appears as 1 in the name.
            Assert.Equal("TTT-D1971210_E0_O1_R0.1_M0.5", doc.Objects.FindId(new Guid(ids[1])).Attributes.RenderMaterial.Name);
            // Site::Walls stays because the line and the other layers remain, and Archive is added
            // last.
            Assert.Equal(new[] { "Default", "Site", "Site::Walls", "Archive" }, doc.Layers.Select(l => l.FullPath));
            // Only the two ids given to Set Attributes change; the line keeps layer 0.
            Assert.Equal(0, doc.Objects.FindId(new Guid(ids[2])).Attributes.LayerIndex); // the line is untouched

            // text that is no GUID, or the GUID of no object: an error, and no output
            var unknown = Guid.NewGuid().ToString();
            // Each bad entry is reported separately, for both Set Attributes and Get Attributes.
            host = TestHost.Canvas("open " + file, "a = Attributes", "s = Set Attributes", "s.G = no guid;" + unknown, "s.A <- a.A", "r = Get Attributes", "r.G = no guid;" + unknown);
            // With any bad id neither component gives output, not even for the ids that are valid.
            Assert.Empty(host.Items("s.G").Concat(host.Items("r.A")));
            foreach (var id in new[] { "s", "r" })
                Assert.Equal(new[] { "\"no guid\" is not the GUID of an object in the active document", $"\"{unknown}\" is not the GUID of an object in the active document" },
                    host.Messages(id, GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void GetGroupsAndDeconstructGroupReadTheDocument()
        {
            var (file, ids) = Baked();
            // r and f differ only in R: true gives the group names, false gives nothing.
            var host = TestHost.Canvas("open " + file, "r = Get Groups", "r.R = true", "f = Get Groups", "f.R = false",
                "x = Deconstruct Group", "x.G = G2", "u = DeGroup", "u.G = Nope");
            Assert.Equal(new[] { "G1", "G2" }, host.Texts("r.G"));
            Assert.Empty(host.Items("f.G"));
            // G2 holds the point and the box, in bake order; the line is in no group.
            Assert.Equal(ids.Take(2), host.Texts("x.I"));
            // The geometry output is the referenced objects, shown with their document ids.
            Assert.Equal(new[] { "1,2,3 ref " + ids[0], "Brep (Brep) box=0,0,0..1,1,1 ref " + ids[1] }, host.Texts("x.G"));
            // An unknown group name gives empty geometry and id outputs.
            Assert.Empty(host.Items("u.G").Concat(host.Items("u.I")));
        }
    }
}
