// Stand-in for RhinoCommon (Rhino's SDK): the plain geometry value types (points, vectors, planes, transforms,
// lines, circles, arcs, boxes, bounding boxes), units and tolerances, plane intersection and area centroids.
// Real math throughout (4x4 matrices, plane frames as openNURBS builds them); only what the toolbox calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Rhino
{
    /// <summary>
    /// Rhino's enum also has CustomUnits (11), NauticalMiles, AstronomicalUnits and LightYears (22
    /// to 24) and Unset (255); none of them are here, so code that switches on or casts to those
    /// values finds no member.
    /// </summary>
    public enum UnitSystem
    {
        None = 0, Microns = 1, Millimeters = 2, Centimeters = 3, Meters = 4, Kilometers = 5, Microinches = 6, Mils = 7,
        Inches = 8, Feet = 9, Miles = 10, Angstroms = 12, Nanometers = 13, Decimeters = 14, Dekameters = 15,
        Hectometers = 16, Megameters = 17, Gigameters = 18, Yards = 19, PrinterPoints = 20, PrinterPicas = 21,
        Parsecs = 25
    }

    public static class RhinoMath
    {
        public const double ZeroTolerance = 2.3283064365386963e-10;

        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;

        internal static string F(double v) => v.ToString("R", CultureInfo.InvariantCulture);
        internal static double P(string s) => double.Parse(s, CultureInfo.InvariantCulture);
    }
}

namespace Rhino.Geometry
{
    public struct Point3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(Point3d p) : this(p.X, p.Y, p.Z) { }
        public Point3d(Vector3d v) : this(v.X, v.Y, v.Z) { }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double DistanceTo(Point3d o) => (this - o).Length;
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator +(Point3d p, Point3d q) => new Point3d(p.X + q.X, p.Y + q.Y, p.Z + q.Z);
        public static Vector3d operator -(Point3d p, Point3d q) => new Vector3d(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
        public static Point3d operator *(Point3d p, double s) => new Point3d(p.X * s, p.Y * s, p.Z * s);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public override bool Equals(object o) => o is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 7) ^ (Z.GetHashCode() * 13);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }

    public struct Point3f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct Vector3f
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public struct Vector3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Point3d p) : this(p.X, p.Y, p.Z) { }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public bool Unitize()
        {
            var l = Length;
            if (l <= 0) return false;
            X /= l; Y /= l; Z /= l;
            return true;
        }
        public bool Reverse() { X = -X; Y = -Y; Z = -Z; return true; }
        public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            double la = a.Length, lb = b.Length;
            if (la == 0 || lb == 0) return -1.23432101234321e+308; // RhinoMath.UnsetValue, as Rhino gives for a zero vector
            return Math.Acos(Math.Max(-1, Math.Min(1, (a * b) / (la * lb))));
        }
        internal Vector3d Unit() { var v = this; v.Unitize(); return v; }
        // openNURBS ON_3dVector::PerpendicularTo
        internal static Vector3d Perpendicular(Vector3d v)
        {
            double ax = Math.Abs(v.X), ay = Math.Abs(v.Y), az = Math.Abs(v.Z);
            int i, j, k; double a, b;
            if (ay > ax)
            {
                if (az > ay) { i = 2; j = 1; k = 0; a = v.Z; b = -v.Y; }
                else if (az >= ax) { i = 1; j = 2; k = 0; a = v.Y; b = -v.Z; }
                else { i = 1; j = 0; k = 2; a = v.Y; b = -v.X; }
            }
            else if (az > ax) { i = 2; j = 0; k = 1; a = v.Z; b = -v.X; }
            else if (az > ay) { i = 0; j = 2; k = 1; a = v.X; b = -v.Z; }
            else { i = 0; j = 1; k = 2; a = v.X; b = -v.Y; }
            var r = new double[3];
            r[i] = b; r[j] = a; r[k] = 0;
            return new Vector3d(r[0], r[1], r[2]);
        }
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double s) => new Vector3d(a.X * s, a.Y * s, a.Z * s);
        public static Vector3d operator *(double s, Vector3d a) => a * s;
        public static Vector3d operator /(Vector3d a, double s) => new Vector3d(a.X / s, a.Y / s, a.Z / s);
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }

    public struct Interval
    {
        public double T0 { get; set; }
        public double T1 { get; set; }
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public double Length => T1 - T0;
        public double ParameterAt(double normalized) => T0 + normalized * (T1 - T0);
        public double NormalizedParameterAt(double t) => T1 == T0 ? 0 : (t - T0) / (T1 - T0);
    }

    public struct Plane
    {
        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }

        /// <summary>Plane through origin with the given normal; X axis as openNURBS picks it (ON_Plane::CreateFromNormal).</summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            var z = normal.Unit();
            var x = Vector3d.Perpendicular(z).Unit();
            Origin = origin; ZAxis = z; XAxis = x; YAxis = Vector3d.CrossProduct(z, x).Unit();
        }

        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            var x = xDirection.Unit();
            var y = (yDirection - (yDirection * x) * x).Unit();
            Origin = origin; XAxis = x; YAxis = y; ZAxis = Vector3d.CrossProduct(x, y).Unit();
        }

        public Plane(Plane other) { Origin = other.Origin; XAxis = other.XAxis; YAxis = other.YAxis; ZAxis = other.ZAxis; }

        public static Plane WorldXY => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.XAxis, YAxis = Vector3d.YAxis, ZAxis = Vector3d.ZAxis };

        public Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;
        public Point3d PointAt(double u, double v, double w) => Origin + XAxis * u + YAxis * v + ZAxis * w;

        internal Point3d Local(Point3d p)
        {
            var d = p - Origin;
            return new Point3d(d * XAxis, d * YAxis, d * ZAxis);
        }

        public bool Transform(Transform xf)
        {
            var o = xf * Origin;
            var x = (xf * (Origin + XAxis)) - o;
            var y = (xf * (Origin + YAxis)) - o;
            this = new Plane(o, x, y);
            return true;
        }

        public bool Rotate(double angle, Vector3d axis) => Transform(Geometry.Transform.Rotation(angle, axis, Origin));

        public override string ToString() => "O(" + Origin + ") X(" + XAxis + ") Y(" + YAxis + ")";
    }

    /// <summary>4x4 affine/projective transform, row-major (M[row, col]), applied to column vectors.</summary>
    public struct Transform
    {
        /// <summary>
        /// Only the indexer reaches the sixteen entries; Rhino's M00 to M33 properties are absent
        /// here.
        /// </summary>
        double[,] m;
        double[,] M => m ?? (m = new double[4, 4]);

        // copy on write, so that copies of the struct stay independent values
        public double this[int row, int col] { get => M[row, col]; set { var c = (double[,])M.Clone(); c[row, col] = value; m = c; } }

        public static Transform Identity
        {
            get { var t = new Transform(); for (int i = 0; i < 4; i++) t[i, i] = 1; return t; }
        }

        public static Transform Translation(Vector3d motion) => Translation(motion.X, motion.Y, motion.Z);

        public static Transform Translation(double dx, double dy, double dz)
        {
            var t = Identity; t[0, 3] = dx; t[1, 3] = dy; t[2, 3] = dz; return t;
        }

        public static Transform Rotation(double angleRadians, Vector3d axis, Point3d center)
        {
            var a = axis.Unit();
            double c = Math.Cos(angleRadians), s = Math.Sin(angleRadians), k = 1 - c;
            var r = Identity;
            r[0, 0] = c + a.X * a.X * k; r[0, 1] = a.X * a.Y * k - a.Z * s; r[0, 2] = a.X * a.Z * k + a.Y * s;
            r[1, 0] = a.Y * a.X * k + a.Z * s; r[1, 1] = c + a.Y * a.Y * k; r[1, 2] = a.Y * a.Z * k - a.X * s;
            r[2, 0] = a.Z * a.X * k - a.Y * s; r[2, 1] = a.Z * a.Y * k + a.X * s; r[2, 2] = c + a.Z * a.Z * k;
            return Translation(new Vector3d(center)) * r * Translation(-new Vector3d(center));
        }

        /// <summary>Rotation taking direction <paramref name="from"/> onto <paramref name="to"/> about <paramref name="center"/>.</summary>
        public static Transform Rotation(Vector3d from, Vector3d to, Point3d center)
        {
            from = from.Unit(); to = to.Unit();
            var axis = Vector3d.CrossProduct(from, to);
            double angle = Math.Atan2(axis.Length, from * to);
            if (axis.Length < 1e-14)
                axis = angle > 1 ? Vector3d.Perpendicular(from) : Vector3d.ZAxis;
            return Rotation(angle, axis, center);
        }

        public static Transform Mirror(Plane mirrorPlane)
        {
            var n = mirrorPlane.ZAxis.Unit();
            var o = new Vector3d(mirrorPlane.Origin);
            double d = o * n;
            var t = Identity;
            double[] nv = { n.X, n.Y, n.Z };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++) t[i, j] -= 2 * nv[i] * nv[j];
                t[i, 3] = 2 * d * nv[i];
            }
            return t;
        }

        /// <summary>Maps plane0's frame onto plane1's: a point with coordinates (u,v,w) in plane0 goes to (u,v,w) in plane1.</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1)
        {
            var a = Identity; // world -> plane0 local
            Vector3d[] ax0 = { plane0.XAxis, plane0.YAxis, plane0.ZAxis }, ax1 = { plane1.XAxis, plane1.YAxis, plane1.ZAxis };
            for (int i = 0; i < 3; i++) { a[i, 0] = ax0[i].X; a[i, 1] = ax0[i].Y; a[i, 2] = ax0[i].Z; }
            var b = Identity; // plane1 local -> world
            for (int j = 0; j < 3; j++) { b[0, j] = ax1[j].X; b[1, j] = ax1[j].Y; b[2, j] = ax1[j].Z; }
            return Translation(new Vector3d(plane1.Origin)) * b * a * Translation(-new Vector3d(plane0.Origin));
        }

        public static Transform operator *(Transform a, Transform b)
        {
            var r = new Transform();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }

        public static Point3d operator *(Transform t, Point3d p)
        {
            double x = t[0, 0] * p.X + t[0, 1] * p.Y + t[0, 2] * p.Z + t[0, 3];
            double y = t[1, 0] * p.X + t[1, 1] * p.Y + t[1, 2] * p.Z + t[1, 3];
            double z = t[2, 0] * p.X + t[2, 1] * p.Y + t[2, 2] * p.Z + t[2, 3];
            double w = t[3, 0] * p.X + t[3, 1] * p.Y + t[3, 2] * p.Z + t[3, 3];
            return w != 1 && w != 0 ? new Point3d(x / w, y / w, z / w) : new Point3d(x, y, z);
        }
    }

    public struct Line
    {
        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public double Length => From.DistanceTo(To);
        public Vector3d Direction => To - From;
        public Point3d PointAt(double t) => From + (To - From) * t;
        public BoundingBox BoundingBox => new BoundingBox(new[] { From, To });
        public bool Transform(Transform xf) { From = xf * From; To = xf * To; return true; }
        internal double ClosestParameter(Point3d p)
        {
            var d = Direction; double l2 = d * d;
            return l2 == 0 ? 0 : ((p - From) * d) / l2;
        }
    }

    public struct Circle
    {
        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Circle(double radius) : this(Plane.WorldXY, radius) { }
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(Point3d center, double radius) : this(new Plane(center, Vector3d.ZAxis), radius) { }
        public Point3d Center => Plane.Origin;
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        public bool Transform(Transform xf)
        {
            var p = Plane; p.Transform(xf);
            var s = ((xf * (Plane.Origin + Plane.XAxis)) - (xf * Plane.Origin)).Length;
            Plane = p; Radius *= s; return true;
        }
        public NurbsCurve ToNurbsCurve() => NurbsCurve.FromConic(Plane, Radius, Radius, Radius);
    }

    public struct Arc
    {
        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Interval AngleDomain { get; set; }
        public Arc(Plane plane, double radius, double angleRadians) : this(plane, radius, new Interval(0, angleRadians)) { }
        internal Arc(Plane plane, double radius, Interval angles) { Plane = plane; Radius = radius; AngleDomain = angles; }
        public Arc(Circle circle, Interval angleIntervalRadians) : this(circle.Plane, circle.Radius, angleIntervalRadians) { }
        public double StartAngle => AngleDomain.T0;
        public double EndAngle => AngleDomain.T1;
        public double Angle => AngleDomain.Length;
        internal bool IsCircle => Math.Abs(Math.Abs(Angle) - 2 * Math.PI) < 1e-12;
        public Point3d StartPoint => PointAt(StartAngle);
        public Point3d EndPoint => PointAt(EndAngle);
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        /// <summary>As ON_Arc::Reverse: negate the angle interval and flip the plane's Y and Z axes.</summary>
        public void Reverse()
        {
            AngleDomain = new Interval(-AngleDomain.T1, -AngleDomain.T0);
            var p = Plane; p.YAxis = -p.YAxis; p.ZAxis = -p.ZAxis; Plane = p;
        }
        public bool Transform(Transform xf)
        {
            var c = new Circle(Plane, Radius); c.Transform(xf);
            Plane = c.Plane; Radius = c.Radius; return true;
        }
    }

    public struct Ellipse
    {
        public Plane Plane { get; set; }
        public double Radius1 { get; set; }
        public double Radius2 { get; set; }
        public NurbsCurve ToNurbsCurve() => NurbsCurve.FromConic(Plane, Radius1, Radius2, 1);
    }

    public struct Sphere
    {
        public Point3d Center { get; set; }
        public double Radius { get; set; }
    }

    public struct Rectangle3d
    {
        public Plane Plane { get; set; }
        public Interval X { get; set; }
        public Interval Y { get; set; }
        internal Point3d Corner(int index) => Plane.PointAt(index == 0 || index == 3 ? X.T0 : X.T1, index < 2 ? Y.T0 : Y.T1);
        public Polyline ToPolyline() => new Polyline(new[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) });
    }

    public struct Box
    {
        public Plane Plane { get; set; }
        public Interval X { get; set; }
        public Interval Y { get; set; }
        public Interval Z { get; set; }
        public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) { Plane = basePlane; X = xSize; Y = ySize; Z = zSize; }
        public Box(BoundingBox bbox) : this(Plane.WorldXY, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), new Interval(bbox.Min.Z, bbox.Max.Z)) { }
        /// <summary>Bottom corners counter-clockwise, then the top ones.</summary>
        public Point3d[] GetCorners()
        {
            var p = Plane; var x = X; var y = Y; var z = Z;
            return Enumerable.Range(0, 8).Select(i => p.PointAt(i % 4 == 0 || i % 4 == 3 ? x.T0 : x.T1, i % 4 < 2 ? y.T0 : y.T1, i < 4 ? z.T0 : z.T1)).ToArray();
        }
        public BoundingBox BoundingBox => new BoundingBox(GetCorners());
    }

    public struct BoundingBox
    {
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(IEnumerable<Point3d> points)
        {
            this = Empty;
            foreach (var p in points) Union(p);
        }
        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => (Min + Max) * 0.5;
        public Vector3d Diagonal => Max - Min;
        public void Union(Point3d p)
        {
            if (!IsValid) { Min = p; Max = p; return; }
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            Union(other.Min); Union(other.Max);
        }
    }

    /// <summary>
    /// Rhino's Polyline derives from Point3dList, not straight from List&lt;Point3d&gt;. Its own
    /// members, such as Length and IsClosed, are absent here, so only the List members and this
    /// constructor exist.
    /// </summary>
    public class Polyline : List<Point3d>
    {
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
    }

    /// <summary>
    /// Holds only the centroid, where Rhino's class also gives the area, its error estimates and
    /// moments. The centroid is an estimate from sampled polygons rather than an exact integral:
    /// straight pieces come out exact after the extrapolation, curved ones only close to it.
    /// </summary>
    public class AreaMassProperties
    {
        public Point3d Centroid { get; private set; }

        /// <summary>Area and centroid of a closed planar curve (Green's theorem over a fine polygon in the curve's plane).</summary>
        public static AreaMassProperties Compute(Curve closedPlanarCurve)
        {
            if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed || !closedPlanarCurve.TryGetPlane(out var plane)) return null;
            Func<int, double[]> sums = n =>
            {
                var pts = closedPlanarCurve.Sample(n).Select(plane.Local).ToList();
                var s = new double[3];
                for (int i = 0; i + 1 < pts.Count; i++)
                {
                    double cr = pts[i].X * pts[i + 1].Y - pts[i + 1].X * pts[i].Y;
                    s[0] += cr; s[1] += (pts[i].X + pts[i + 1].X) * cr; s[2] += (pts[i].Y + pts[i + 1].Y) * cr;
                }
                return s;
            };
            // polygons converge as h^2: Richardson-extrapolate (exact for straight pieces)
            double[] s1 = sums(64), s2 = sums(128);
            double a = (4 * s2[0] - s1[0]) / 3, cx = (4 * s2[1] - s1[1]) / 3, cy = (4 * s2[2] - s1[2]) / 3;
            if (Math.Abs(a) < 1e-300) return null;
            return new AreaMassProperties { Centroid = plane.PointAt(cx / (3 * a), cy / (3 * a)) };
        }
    }
}

namespace Rhino.Geometry.Intersect
{
    public static class Intersection
    {
        /// <summary>As ON_Intersect(plane, plane, line): direction planeB.Z x planeA.Z, through the point nearest both origins.</summary>
        public static bool PlanePlane(Plane planeA, Plane planeB, out Line intersectionLine)
        {
            var d = Vector3d.CrossProduct(planeB.ZAxis, planeA.ZAxis);
            var t = new Plane((planeA.Origin + planeB.Origin) * 0.5, d);
            bool ok = PlanePlanePlane(planeA, planeB, t, out var p);
            intersectionLine = new Line(p, p + d);
            return ok && d.Length > RhinoMath.ZeroTolerance;
        }

        static bool PlanePlanePlane(Plane a, Plane b, Plane c, out Point3d p)
        {
            var n = new[] { a.ZAxis, b.ZAxis, c.ZAxis };
            var d = new[] { n[0] * new Vector3d(a.Origin), n[1] * new Vector3d(b.Origin), n[2] * new Vector3d(c.Origin) };
            double det = n[0] * Vector3d.CrossProduct(n[1], n[2]);
            p = Point3d.Origin;
            if (Math.Abs(det) < 1e-300) return false;
            var v = (Vector3d.CrossProduct(n[1], n[2]) * d[0] + Vector3d.CrossProduct(n[2], n[0]) * d[1] + Vector3d.CrossProduct(n[0], n[1]) * d[2]) / det;
            p = new Point3d(v);
            return true;
        }
    }
}
