// Stand-in for RhinoCommon (Rhino's SDK): points, point clouds, meshes, Breps and the one-rail sweep.
// Kept plain: a Brep is its edge curves plus a polygon mesh of its faces (no trimmed NURBS surfaces); a sweep
// moves the profile along the rail with rotation-minimising frames, giving exact profile copies at both ends,
// a longitudinal edge at every profile corner and a quad mesh between them. Surface, Extrusion and SubD exist
// as the types the toolbox names; nothing here builds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public class Point : GeometryBase
    {
        public Point3d Location { get; set; }
        public Point(Point3d location) { Location = location; }
        public override ObjectType ObjectType => ObjectType.Point;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Location, Location);
        public override bool Transform(Transform xform) { Location = xform * Location; return true; }
        public override GeometryBase Duplicate() => new Point(Location);
    }

    public class PointCloud : GeometryBase
    {
        internal List<Point3d> pts;
        public PointCloud(IEnumerable<Point3d> points) { pts = points.ToList(); }
        public override ObjectType ObjectType => ObjectType.PointCloud;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(pts);
        public override bool Transform(Transform xform) { pts = pts.Select(p => xform * p).ToList(); return true; }
        public override GeometryBase Duplicate() => new PointCloud(pts);
    }

    /// <summary>
    /// MeshingParameters carries no settings in this stub, unlike RhinoCommon, where it holds the
    /// options that control how geometry is meshed.
    /// </summary>
    public class MeshingParameters
    {
    }

    public struct MeshFace
    {
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int D { get; set; }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }
    }

    public class MeshVertexList
    {
        /// <summary>
        /// Vertices are kept as double-precision points here, whereas RhinoCommon's mesh vertex
        /// list stores single-precision Point3f values by default.
        /// </summary>
        internal List<Point3d> v = new List<Point3d>();
        public int Count => v.Count;
        public int Add(double x, double y, double z) { v.Add(new Point3d(x, y, z)); return v.Count - 1; }
        public int Add(Point3d vertex) => Add(vertex.X, vertex.Y, vertex.Z);
    }

    public class MeshFaceList : IEnumerable<MeshFace>
    {
        internal List<MeshFace> f = new List<MeshFace>();
        public int Count => f.Count;
        public int AddFace(int a, int b, int c, int d) { f.Add(new MeshFace(a, b, c, d)); return f.Count - 1; }
        public IEnumerator<MeshFace> GetEnumerator() => f.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Mesh : GeometryBase
    {
        public MeshVertexList Vertices { get; } = new MeshVertexList();
        public MeshFaceList Faces { get; } = new MeshFaceList();
        public override ObjectType ObjectType => ObjectType.Mesh;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Vertices.v);
        public override bool Transform(Transform xform) { Vertices.v = Vertices.v.Select(p => xform * p).ToList(); return true; }
        public override GeometryBase Duplicate()
        {
            var m = new Mesh();
            m.Vertices.v.AddRange(Vertices.v);
            m.Faces.f.AddRange(Faces.f);
            return m;
        }

        /// <summary>The six sides of the box, each split into a grid of quads (xCount by yCount by zCount).</summary>
        public static Mesh CreateFromBox(Box box, int xCount, int yCount, int zCount)
        {
            var m = new Mesh();
            int[] n = { Math.Max(1, xCount), Math.Max(1, yCount), Math.Max(1, zCount) };
            Interval[] r = { box.X, box.Y, box.Z };
            for (int axis = 0; axis < 3; axis++)
                for (int side = 0; side < 2; side++)
                {
                    int ua = (axis + 1) % 3, va = (axis + 2) % 3;
                    if (side == 0) { var t = ua; ua = va; va = t; } // keep faces pointing outwards
                    int start = m.Vertices.Count;
                    for (int j = 0; j <= n[va]; j++)
                        for (int i = 0; i <= n[ua]; i++)
                        {
                            var c = new double[3];
                            c[axis] = side == 0 ? r[axis].T0 : r[axis].T1;
                            c[ua] = r[ua].ParameterAt((double)i / n[ua]);
                            c[va] = r[va].ParameterAt((double)j / n[va]);
                            m.Vertices.Add(box.Plane.PointAt(c[0], c[1], c[2]));
                        }
                    for (int j = 0; j < n[va]; j++)
                        for (int i = 0; i < n[ua]; i++)
                        {
                            int a = start + j * (n[ua] + 1) + i;
                            m.Faces.AddFace(a, a + 1, a + n[ua] + 2, a + n[ua] + 1);
                        }
                }
            return m;
        }

        public static Mesh CreateFromBox(BoundingBox box, int xCount, int yCount, int zCount) => CreateFromBox(new Box(box), xCount, yCount, zCount);

        internal void AddGrid(List<List<Point3d>> rows)
        {
            int start = Vertices.Count, w = rows[0].Count;
            foreach (var row in rows) foreach (var p in row) Vertices.Add(p);
            for (int j = 0; j + 1 < rows.Count; j++)
                for (int i = 0; i + 1 < w; i++)
                {
                    int a = start + j * w + i;
                    Faces.AddFace(a, a + 1, a + w + 1, a + w);
                }
        }
    }

    public abstract class Surface : GeometryBase
    {
        public override ObjectType ObjectType => ObjectType.Surface;
    }

    public abstract class Extrusion : Surface
    {
        public override ObjectType ObjectType => ObjectType.Extrusion;
    }

    public abstract class SubD : GeometryBase
    {
        public override ObjectType ObjectType => ObjectType.SubD;
    }

    public class Brep : GeometryBase
    {
        internal List<Curve> edges = new List<Curve>();
        internal Mesh faces = new Mesh();
        public override ObjectType ObjectType => ObjectType.Brep;
        internal int EdgeCount => edges.Count;
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var b = faces.GetBoundingBox(accurate);
            foreach (var e in edges) b.Union(e.GetBoundingBox(accurate));
            return b;
        }
        public override bool Transform(Transform xform) { faces.Transform(xform); foreach (var e in edges) e.Transform(xform); return true; }
        public override GeometryBase Duplicate() => new Brep { edges = edges.Select(e => e.DuplicateCurve()).ToList(), faces = (Mesh)faces.Duplicate() };

        public static Brep CreateFromBox(Box box)
        {
            var c = box.GetCorners();
            var b = new Brep { faces = Mesh.CreateFromBox(box, 1, 1, 1) };
            for (int i = 0; i < 4; i++)
            {
                b.edges.Add(new LineCurve(c[i], c[(i + 1) % 4]));
                b.edges.Add(new LineCurve(c[4 + i], c[4 + (i + 1) % 4]));
                b.edges.Add(new LineCurve(c[i], c[4 + i]));
            }
            return b;
        }

        /// <summary>
        /// This sphere builder is internal in the stub, whereas RhinoCommon exposes
        /// Brep.CreateFromSphere publicly.
        /// </summary>
        internal static Brep CreateFromSphere(Sphere sphere)
        {
            var b = new Brep();
            var rows = new List<List<Point3d>>();
            for (int j = 0; j <= 16; j++)
            {
                double v = -Math.PI / 2 + Math.PI * j / 16;
                rows.Add(Curve.Steps(0, 2 * Math.PI, 32).Select(u => sphere.Center + new Vector3d(Math.Cos(v) * Math.Cos(u), Math.Cos(v) * Math.Sin(u), Math.Sin(v)) * sphere.Radius).ToList());
            }
            b.faces.AddGrid(rows);
            var seam = new Plane(sphere.Center, Vector3d.XAxis, Vector3d.ZAxis);
            b.edges.Add(new ArcCurve(new Arc(seam, sphere.Radius, new Interval(-Math.PI / 2, Math.PI / 2))));
            // the mesh rows hold the poles and the equator's quarter points, so the box is exact
            b.edges.Add(new ArcCurve(new Circle(sphere.Center, sphere.Radius)));
            return b;
        }
    }

    /// <summary>One-rail sweep: the cross section (placed at the rail's start) carried along the rail.</summary>
    public class SweepOneRail
    {
        /// <summary>
        /// AngleToleranceRadians, SweepTolerance and ClosedSweep are only stored, and neither
        /// PerformSweep nor Frames reads them. In RhinoCommon, these properties set the sweep's
        /// tolerances and decide whether a closed rail gives a closed result.
        /// </summary>
        public double AngleToleranceRadians { get; set; }
        public double SweepTolerance { get; set; }
        public bool ClosedSweep { get; set; }

        public Brep[] PerformSweep(Curve rail, Curve crossSection)
        {
            if (rail == null || crossSection == null) return new Brep[0];
            var frames = Frames(rail);
            var brep = new Brep();
            var start = crossSection.DuplicateCurve(); start.Transform(frames[0]);
            var end = crossSection.DuplicateCurve(); end.Transform(frames[frames.Count - 1]);
            brep.edges.Add(start);
            brep.edges.Add(end);
            var kinks = crossSection.KinkParams().Select(crossSection.PointAt).ToList();
            if (crossSection.IsClosed && kinks.Count > 1) kinks.RemoveAt(kinks.Count - 1);
            foreach (var k in kinks) brep.edges.Add(new PolylineCurve(frames.Select(f => f * k)));
            var profile = crossSection.Sample(8);
            brep.faces.AddGrid(frames.Select(f => profile.Select(q => f * q).ToList()).ToList());
            return new[] { brep };
        }

        /// <summary>Rigid transforms taking the rail's start to each sample along it, turning with the tangent by
        /// the smallest rotation at each step (parallel transport). Polyline corners take the mean tangent.</summary>
        static List<Transform> Frames(Curve rail)
        {
            var ts = rail.SampleParams(16);
            var tangents = new List<Vector3d>();
            for (int i = 0; i < ts.Count; i++)
            {
                if (rail is PolylineCurve && i > 0 && i < ts.Count - 1)
                    tangents.Add((rail.PointAt(ts[i]) - rail.PointAt(ts[i - 1])).Unit() + (rail.PointAt(ts[i + 1]) - rail.PointAt(ts[i])).Unit());
                else tangents.Add(rail.TangentAt(ts[i]));
            }
            var p0 = rail.PointAt(ts[0]);
            var rot = Transform.Identity;
            var frames = new List<Transform>();
            for (int i = 0; i < ts.Count; i++)
            {
                if (i > 0) rot = Transform.Rotation(tangents[i - 1], tangents[i], Point3d.Origin) * rot;
                frames.Add(Transform.Translation(rail.PointAt(ts[i]) - Point3d.Origin) * rot * Transform.Translation(Point3d.Origin - p0));
            }
            return frames;
        }
    }
}
