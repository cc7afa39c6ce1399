// Stand-in for RhinoCommon (Rhino's SDK): the display pipeline, viewport and display materials.
// Kept plain: the viewport is a renderer that renders to text. Each draw call writes one line to
// DisplayPipeline.Log (Console.Out by default): what is drawn, its colour (R,G,B,A) and thickness, or its
// material, and the drawn geometry's bounding box. The viewport is a parallel camera whose scale (pixels per
// model unit) the host gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public struct Color4f
    {
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public Color4f(Color color) { R = color.R / 255f; G = color.G / 255f; B = color.B / 255f; A = color.A / 255f; }
        static int C(float v) => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
        public Color AsSystemColor() => Color.FromArgb(C(A), C(R), C(G), C(B));
    }

    public class DisplayMaterial
    {
        public DisplayMaterial(Color diffuse) : this(diffuse, 0) { }
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }
        /// <summary>From a material: its PBR base colour and opacity when it has them.</summary>
        public DisplayMaterial(Material material)
        {
            var pbr = material.PhysicallyBased;
            Diffuse = pbr != null ? Color.FromArgb(255, pbr.BaseColor.AsSystemColor()) : material.DiffuseColor;
            Transparency = pbr != null ? 1 - pbr.Opacity : material.Transparency;
            Name = material.Name;
        }
        public Color Diffuse { get; set; }
        public double Transparency { get; set; }
        public string Name { get; set; } = "";
    }

    public class RhinoViewport
    {
        readonly double scale;
        /// <summary>For the host: a viewport named e.g. "Perspective" showing pixelsPerUnit pixels per model unit.</summary>
        public RhinoViewport(string name, double pixelsPerUnit) { Name = name; scale = pixelsPerUnit; }
        public string Name { get; set; }
        /// <summary>Pixels per model unit at the point (a parallel camera: the same everywhere).</summary>
        public bool GetWorldToScreenScale(Point3d pointInFrustum, out double pixelsPerUnit)
        {
            pixelsPerUnit = scale;
            return scale > 0;
        }
    }

    public class DisplayPipeline
    {
        /// <summary>Where the draw calls are written, one line each.</summary>
        public static TextWriter Log { get; set; } = Console.Out;

        public DisplayPipeline(RhinoViewport viewport) { }

        static string N(double v) => Math.Round(v, 6).ToString(CultureInfo.InvariantCulture);
        static string P(Point3d p) => N(p.X) + "," + N(p.Y) + "," + N(p.Z);
        static string Box(BoundingBox b) => "box=" + P(b.Min) + ".." + P(b.Max);
        static string Col(Color c) => c.R + "," + c.G + "," + c.B + "," + c.A;
        void Wire(string call, Color colour, int thickness, string what) =>
            Log.WriteLine(call + " colour=" + Col(colour) + " thickness=" + thickness + " " + what);
        void Shaded(string call, DisplayMaterial m, string what) =>
            Log.WriteLine(call + " material=" + Col(m.Diffuse) + " transparency=" + N(m.Transparency) + (m.Name != "" ? " name=" + m.Name : "") + " " + what);

        public void DrawPoint(Point3d point, Color color) => Log.WriteLine("DrawPoint colour=" + Col(color) + " at=" + P(point));
        public void DrawLine(Line line, Color color, int thickness) => Wire("DrawLine", color, thickness, "from=" + P(line.From) + " to=" + P(line.To));
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness)
        {
            var pts = polyline.ToList();
            Wire("DrawPolyline", color, thickness, "points=" + pts.Count + " " + Box(new BoundingBox(pts)));
        }
        public void DrawCurve(Curve curve, Color color, int thickness) => Wire("DrawCurve", color, thickness, curve.GetType().Name + " " + Box(curve.GetBoundingBox(true)));
        public void DrawCircle(Circle circle, Color color, int thickness) => Wire("DrawCircle", color, thickness, "center=" + P(circle.Center) + " radius=" + N(circle.Radius));
        public void DrawArc(Arc arc, Color color, int thickness) => Wire("DrawArc", color, thickness, "from=" + P(arc.StartPoint) + " to=" + P(arc.EndPoint) + " radius=" + N(arc.Radius));
        public void DrawBox(Box box, Color color, int thickness) => Wire("DrawBox", color, thickness, Box(box.BoundingBox));
        public void DrawBrepWires(Brep brep, Color color, int wireDensity) => Wire("DrawBrepWires", color, wireDensity, "edges=" + brep.EdgeCount + " " + Box(brep.GetBoundingBox(true)));
        public void DrawMeshWires(Mesh mesh, Color color, int thickness) => Wire("DrawMeshWires", color, thickness, "faces=" + mesh.Faces.Count + " " + Box(mesh.GetBoundingBox(true)));
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) => Shaded("DrawBrepShaded", material, Box(brep.GetBoundingBox(true)));
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Shaded("DrawMeshShaded", material, "faces=" + mesh.Faces.Count + " " + Box(mesh.GetBoundingBox(true)));
    }
}
