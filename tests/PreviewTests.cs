/*
 * Tests the Line Prev and Material Prev preview components through the host's text record of what
 * each one draws, then their bake into the active Rhino document and the Safe Delete component.
 * Draw turns that record into trimmed, non-empty lines, one per draw call, so each test compares
 * the call, colour, thickness and geometry as plain strings. Canvas lines such as view Top 20 set
 * a named viewport and its scale, which the weight scaling and the viewport filter both depend on.
 */
using System.Linq;
using Example;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.Render;
using Xunit;

namespace CORE.Toolbox.Grasshopper.Tests
{
    /// <summary>Issue 7: TT Lineweight Preview, TT Material Preview, their bake, and Safe Delete.</summary>
    public class PreviewTests
    {
        /// <summary>
        /// Splits one component's draw record into lines and drops the blanks, so a preview that
        /// draws nothing gives an empty array.
        /// </summary>
        static string[] Draw(Host host, string id) =>
            host.Draw((GH_Component)host.Get(id)).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();

        [Fact]
        public void LineweightPreviewDrawsWiresInTheStrokeColourAtTheWeight()
        {
            // the attribute's stroke colour and weight (Set Graphics), geometry passed through
            var host = TestHost.Canvas("g = Set Graphics", "g.S = 0,0,255", "g.W = 4",
                "a = Line Prev", "a.G = line(0,0,0 10,0,0);circle(0,0,0 2)", "a.*A <- g.A");
            // Geometry passes through unchanged and in order; the circle is described by its
            // bounding box.
            Assert.Equal(new[] { "Line box=0,0,0..10,0,0", "Circle box=-2,-2,0..2,2,0" }, host.Texts("a.G"));
            Assert.Equal(new[] { "DrawLine colour=0,0,255,255 thickness=4 from=0,0,0 to=10,0,0",
                "DrawCircle colour=0,0,255,255 thickness=4 center=0,0,0 radius=2" }, Draw(host, "a"));

            // the shader and the weight input win over the attribute
            host.Do("a.S = 0,255,0");
            host.Do("a.W = 2");
            // Inputs set with Do take effect on the next Solve, so the new colour and weight reach
            // the drawing only after it.
            host.Solve();
            Assert.StartsWith("DrawLine colour=0,255,0,255 thickness=2 ", Draw(host, "a")[0]);

            // no geometry: no output, nothing drawn
            host = TestHost.Canvas("a = Line Prev", "a.W = 3");
            Assert.Empty(host.Items("a.G"));
            Assert.Empty(Draw(host, "a"));
        }

        [Fact]
        public void AbsoluteWeightIsScaledToPixelsWithAOnePixelFloor()
        {
            // 20 pixels per unit: 0.5 → 10 pixels, 0.02 → 0.4 → 1 pixel
            var host = TestHost.Canvas("view Top 20", "a = Line Prev", "a.G = line(0,0,0 10,0,0)", "a.W = 0.5;0.02", "a.A = true");
            // Split at spaces, the third field of a draw line is its thickness.
            Assert.Equal(new[] { "thickness=10", "thickness=1" }, Draw(host, "a").Select(l => l.Split(' ')[2]));
            // Scaling reports in the printed output which view it used.
            Assert.Contains("preview in Top:", host.Printed());
        }

        [Fact]
        public void ViewportFilterIsALikePatternOfTheViewportName()
        {
            // Line Prev draws one call for the line and Material Prev two for the box, wires and
            // shading, so these counts mean drawn and fewer means filtered out.
            var host = TestHost.Canvas("view Top 10", "a = Line Prev", "a.G = line(0,0,0 1,0,0)", "m = Material Prev", "m.G = box(0,0,0 1,1,1)");
            // Each pattern is matched against the name Top: ? is one character, # one digit, [!P]
            // any character but P, * any run. "top" fails, so the match is case-sensitive.
            foreach (var (pattern, draws) in new[] { ("T?p", true), ("[A-Z]o#", false), ("Persp*", false), ("[!P]*", true), ("top", false) })
            {
                host.Do("a.ViewportFilter = " + pattern);
                host.Do("m.ViewportFilter = " + pattern);
                Assert.Equal(draws, Draw(host, "a").Length == 1);
                Assert.Equal(draws, Draw(host, "m").Length == 2);
            }
        }

        [Fact]
        public void MaterialPreviewShadesWithShaderElseAttributeMaterialElseLightGrey()
        {
            // a uses its shader M, b the Set Material attribute and c neither, so the test covers
            // all three colour sources.
            var host = TestHost.Canvas("s = Set Material", "s.D = 0,128,255", "s.O = 0.5",
                "a = Material Prev", "a.G = box(0,0,0 1,1,1)", "a.M = 200,50,50",
                "b = Material Prev", "b.G = box(0,0,0 1,1,1)", "b.*A <- s.A",
                "c = Material Prev", "c.G = mesh(0,0,0 1,1,1)");
            // The box passes through still as a Box.
            Assert.Equal(new[] { "Box box=0,0,0..1,1,1" }, host.Texts("a.G"));
            Assert.Equal(new[] { "DrawBox colour=200,50,50,255 thickness=2 box=0,0,0..1,1,1",
                "DrawBrepShaded material=200,50,50,255 transparency=0 box=0,0,0..1,1,1" }, Draw(host, "a"));
            // From the attribute: diffuse 0,128,255 and transparency 0.5, and the material keeps
            // the name Set Material gave it.
            Assert.Equal("DrawBrepShaded material=0,128,255,255 transparency=0.5 name=TTT-D16744448_E0_O0.5_R0.1_M0.5 box=0,0,0..1,1,1", Draw(host, "b")[1]);
            // With neither a shader nor an attribute, light grey 211,211,211 is used, and a mesh
            // is shaded as a mesh with its face count.
            Assert.Equal("DrawMeshShaded material=211,211,211,255 transparency=0 faces=6 box=0,0,0..1,1,1", Draw(host, "c")[1]);

            // mesh edges off: the mesh is still shaded, only its wires go; an expired preview still draws
            CentralSettings.PreviewMeshEdges = false;
            // Only the shaded call remains; the wire call is gone.
            try { Assert.Equal(new[] { "DrawMeshShaded material=211,211,211,255 transparency=0 faces=6 box=0,0,0..1,1,1" }, Draw(host, "c")); }
            finally { CentralSettings.PreviewMeshEdges = true; }
            ((GH_Component)host.Get("a")).ExpirePreview(true);
            // After ExpirePreview the box still gives both its wire call and its shaded call.
            Assert.Equal(2, Draw(host, "a").Length);
        }

        [Fact]
        public void BothPreviewsBakeIntoTheActiveDocument()
        {
            // Two previews with different colour sources: Material Prev's shader and Line Prev's
            // colour name red.
            var host = TestHost.Canvas("m = Material Prev", "m.G = box(0,0,0 1,1,1);mesh(2,0,0 3,1,1)", "m.M = 200,50,50",
                "l = Line Prev", "l.G = line(0,0,0 10,0,0);circle(0,0,0 2)", "l.S = red", "l.W = 3");
            // Bake returns the new object ids in geometry order, with Material Prev's first here.
            var ids = host.Bake("m").Concat(host.Bake("l")).ToList();
            var objects = ids.Select(RhinoDoc.ActiveDoc.Objects.FindId).ToList();
            // The document holds exactly the baked objects, in bake order.
            Assert.Equal(ids, RhinoDoc.ActiveDoc.Objects.Select(o => o.Id));
            // The box bakes as a Brep and the circle as an ArcCurve.
            Assert.Equal(new[] { typeof(Brep), typeof(Mesh), typeof(LineCurve), typeof(ArcCurve) }, objects.Select(o => o.Geometry.GetType()));
            // Red channel 200 for the shaded pair from 200,50,50, and 255 for the red wires.
            Assert.Equal(new[] { 200, 200, 255, 255 }, objects.Select(o => (int)o.Attributes.ObjectColor.R));
            // Each object also gets a render material whose diffuse colour equals its object
            // colour, the wires included.
            Assert.All(objects, o => Assert.Equal(o.Attributes.ObjectColor.ToArgb(), o.Attributes.RenderMaterial.ToMaterial(RenderTexture.TextureGeneration.Skip).DiffuseColor.ToArgb()));
            // The Brep keeps the box's extent from 0 to 1.
            Assert.Equal(new Box(new BoundingBox(new Point3d(0, 0, 0), new Point3d(1, 1, 1))).BoundingBox, objects[0].Geometry.GetBoundingBox(true));
        }

        [Fact]
        public void SafeDeleteDeletesOnlyTheSelectedUnreferencedObjectsFromItsMenu()
        {
            // Four objects, so each rule of Safe Delete has its own case.
            var host = TestHost.Canvas("m = Material Prev", "m.G = box(0,0,0 1,1,1);mesh(2,0,0 3,1,1);line(0,0,0 5,0,0);line(0,1,0 5,1,0)");
            var ids = host.Bake("m");
            var doc = RhinoDoc.ActiveDoc;
            host.Do("select " + string.Join(";", ids.Take(3)));              // the fourth stays unselected
            host.Do("g = ref " + ids[0]);                                     // referenced by a parameter
            host.Do("p = Line Prev");
            host.Do("p.G = " + ids[1]);                                       // referenced by a component's input
            host.Do("d = Safe Delete");
            host.Do("solve");
            Assert.Equal(4, doc.Objects.Count);                               // a solution without the menu or the Delete input deletes nothing

            host.Do("menu d Delete");
            // Only ids[2] is gone: it was selected and referenced by nothing, while ids[0] and
            // ids[1] are referenced and ids[3] was not selected.
            Assert.Equal(new[] { ids[0], ids[1], ids[3] }, doc.Objects.Select(o => o.Id));
            // The menu click is echoed in the printed output.
            Assert.Contains("clicked d \"Delete\"", host.Printed());

            host.Do("select " + ids[3]);                                     // the Delete input true does the same
            host.Do("d.D = true");
            host.Do("solve");
            // ids[3], now selected and unreferenced, is deleted, and the two referenced objects
            // stay.
            Assert.Equal(new[] { ids[0], ids[1] }, doc.Objects.Select(o => o.Id));
        }
    }
}
