// Stand-in for RhinoCommon (Rhino's SDK): GeometryBase and the curve classes (line, polyline, arc, poly and
// rational NURBS curves) with real evaluation, trimming, splitting, arc-length division and fillet arcs between
// straight segments. Kept plain: lengths, bounding boxes, planes and areas come from fine sampling of the curve,
// and fillets are computed for straight segments only (the ones the steel profiles use).
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    /// <summary>
    /// Each curve turns a domain parameter into a point. The shared Curve methods (bounding box,
    /// closest parameter, split, equal-length division, plane and fillet) reach the geometry only
    /// through PointAt, SampleParams, KinkParams and TrimInternal, so their results are sampled
    /// approximations.
    /// </summary>
    public abstract class GeometryBase
    {
        public abstract ObjectType ObjectType { get; }
        public abstract BoundingBox GetBoundingBox(bool accurate);
        public abstract bool Transform(Transform xform);
        /// <summary>A deep copy.</summary>
        public abstract GeometryBase Duplicate();
        public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) =>
            Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
        public override string ToString() => GetType().Name;
    }

    public abstract class Curve : GeometryBase
    {
        public override ObjectType ObjectType => ObjectType.Curve;
        public abstract Interval Domain { get; }
        public abstract Point3d PointAt(double t);
        public abstract bool Reverse();
        /// <summary>The piece of the curve over [t0, t1] (t0 &lt; t1, inside the domain), keeping those parameters.</summary>
        internal abstract Curve TrimInternal(double t0, double t1);
        /// <summary>Parameters from start to end, dense enough to draw and measure the curve (perSpan per span or quarter turn).</summary>
        internal abstract List<double> SampleParams(int perSpan);
        /// <summary>Parameters of corners (where the tangent may jump), ends included.</summary>
        internal virtual List<double> KinkParams() => new List<double> { Domain.T0, Domain.T1 };

        public Point3d PointAtStart => PointAt(Domain.T0);
        public Point3d PointAtEnd => PointAt(Domain.T1);
        public Vector3d TangentAtStart => TangentAt(Domain.T0);
        public virtual bool IsClosed => PointAtStart.DistanceTo(PointAtEnd) <= 1e-9 * (1 + GetBoundingBox(false).Diagonal.Length);

        public virtual Vector3d TangentAt(double t)
        {
            var d = Domain; double h = 1e-7 * Math.Max(1, Math.Abs(d.Length));
            double a = Math.Max(d.T0, t - h), b = Math.Min(d.T1, t + h);
            return (PointAt(b) - PointAt(a)).Unit();
        }

        public Curve DuplicateCurve() => (Curve)Duplicate();

        internal List<Point3d> Sample(int perSpan) => SampleParams(perSpan).Select(PointAt).ToList();

        /// <summary>
        /// The accurate flag is ignored. Both values refine every extreme by sampling. RhinoCommon
        /// may return a looser box when the flag is false.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var ts = SampleParams(16);
            var box = new BoundingBox(ts.Select(PointAt));
            if (this is LineCurve || this is PolylineCurve) return box;
            // refine each of the six extremes around its best sample
            for (int axis = 0; axis < 3; axis++)
                for (int sign = -1; sign <= 1; sign += 2)
                {
                    Func<double, double> f = t => { var p = PointAt(t); return sign * (axis == 0 ? p.X : axis == 1 ? p.Y : p.Z); };
                    int best = 0;
                    for (int i = 1; i < ts.Count; i++) if (f(ts[i]) > f(ts[best])) best = i;
                    double lo = ts[Math.Max(0, best - 1)], hi = ts[Math.Min(ts.Count - 1, best + 1)];
                    for (int k = 0; k < 100 && hi - lo > 1e-15; k++)
                    {
                        double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                        if (f(m1) < f(m2)) lo = m1; else hi = m2;
                    }
                    box.Union(PointAt(0.5 * (lo + hi)));
                }
            return box;
        }

        /// <summary>Parameter of the point of the curve nearest to p (sampling, then golden-section refinement).</summary>
        internal virtual double ClosestParameter(Point3d p)
        {
            var ts = SampleParams(32); int best = 0;
            for (int i = 1; i < ts.Count; i++) if (PointAt(ts[i]).DistanceTo(p) < PointAt(ts[best]).DistanceTo(p)) best = i;
            double lo = ts[Math.Max(0, best - 1)], hi = ts[Math.Min(ts.Count - 1, best + 1)];
            for (int k = 0; k < 200 && hi - lo > 1e-15; k++)
            {
                double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                if (PointAt(m1).DistanceTo(p) > PointAt(m2).DistanceTo(p)) lo = m1; else hi = m2;
            }
            return 0.5 * (lo + hi);
        }

        public Curve[] Split(double t) => Split(new[] { t });

        /// <summary>Pieces between the parameters that lie inside the domain (sorted, ends and repeats ignored); null when none does.</summary>
        public Curve[] Split(IEnumerable<double> t)
        {
            var d = Domain; double tol = 1e-12 * Math.Max(1, Math.Abs(d.Length));
            var cuts = new List<double> { d.T0 };
            foreach (var x in t.OrderBy(x => x))
                if (x > d.T0 + tol && x < d.T1 - tol && x > cuts[cuts.Count - 1] + tol) cuts.Add(x);
            if (cuts.Count == 1) return null;
            cuts.Add(d.T1);
            var pieces = new Curve[cuts.Count - 1];
            for (int i = 0; i < pieces.Length; i++) pieces[i] = TrimInternal(cuts[i], cuts[i + 1]);
            return pieces;
        }

        /// <summary>Parameters (and points) dividing the curve into segmentCount pieces of equal length.</summary>
        public double[] DivideByCount(int segmentCount, bool includeEnds, out Point3d[] points)
        {
            points = null;
            if (segmentCount < 1) return null;
            var ts = SampleParams(256);
            var cum = new double[ts.Count];
            for (int i = 1; i < ts.Count; i++) cum[i] = cum[i - 1] + PointAt(ts[i - 1]).DistanceTo(PointAt(ts[i]));
            double total = cum[cum.Length - 1];
            var result = new List<double>();
            int last = IsClosed ? segmentCount - 1 : segmentCount;
            for (int k = includeEnds ? 0 : 1; k <= (includeEnds ? last : segmentCount - 1); k++)
            {
                double target = total * k / segmentCount;
                int j = Array.BinarySearch(cum, target);
                if (j >= 0) { result.Add(ts[j]); continue; }
                j = ~j;
                if (j >= cum.Length) { result.Add(ts[ts.Count - 1]); continue; }
                double f = (target - cum[j - 1]) / (cum[j] - cum[j - 1]);
                result.Add(ts[j - 1] + f * (ts[j] - ts[j - 1]));
            }
            points = result.Select(PointAt).ToArray();
            return result.ToArray();
        }

        /// <summary>Plane of a planar curve: world XY axes (Z up) when the curve lies parallel to XY, else the
        /// plane from its Newell normal; origin at the start point.</summary>
        public bool TryGetPlane(out Plane plane)
        {
            var pts = Sample(8);
            var o = pts[0];
            var n = Vector3d.Zero;
            for (int i = 0; i < pts.Count; i++)
            {
                var a = pts[i] - o; var b = pts[(i + 1) % pts.Count] - o;
                n += Vector3d.CrossProduct(a, b);
            }
            if (n.Length < 1e-12)
            {
                var far = pts.OrderByDescending(p => p.DistanceTo(o)).First();
                var dir = far - o;
                n = Vector3d.Perpendicular(dir);
            }
            n.Unitize();
            if (Math.Abs(Math.Abs(n.Z) - 1) < 1e-12) plane = new Plane(o, Vector3d.XAxis, Vector3d.YAxis);
            else plane = new Plane(o, n);
            double size = 1 + GetBoundingBox(false).Diagonal.Length;
            var z = plane.ZAxis;
            return pts.All(p => Math.Abs((p - o) * z) <= 1e-9 * size);
        }

        /// <summary>
        /// When the lines are parallel or meet in a straight line, this gives a default new Arc().
        /// RhinoCommon's CreateFillet gives Arc.Unset on failure.
        /// </summary>
        public static Arc CreateFillet(Curve curve0, Curve curve1, double radius, double t0, double t1)
        {
            Fillet(curve0, curve1, radius, t0, t1, out var arc, out _, out _);
            return arc;
        }

        public static bool GetFilletPoints(Curve curve0, Curve curve1, double radius, double t0, double t1,
            out double parameter0, out double parameter1, out Plane filletPlane)
        {
            bool ok = Fillet(curve0, curve1, radius, t0, t1, out var arc, out parameter0, out parameter1);
            filletPlane = arc.Plane;
            return ok;
        }

        /// <summary>Fillet arc of the given radius between two straight curves, on the side of the picked parameters:
        /// tangent points at r / tan(theta/2) from the corner, centre on the bisector at r / sin(theta/2).</summary>
        static bool Fillet(Curve c0, Curve c1, double r, double t0, double t1, out Arc arc, out double p0, out double p1)
        {
            arc = new Arc(); p0 = p1 = 0;
            // Any curve stands for the infinite line through its start and end points. A curved
            // input is filleted along that chord, not along the curve itself as in RhinoCommon.
            Line l0 = new Line(c0.PointAtStart, c0.PointAtEnd), l1 = new Line(c1.PointAtStart, c1.PointAtEnd);
            Vector3d d0 = l0.Direction, d1 = l1.Direction, w = l0.From - l1.From;
            double a = d0 * d0, b = d0 * d1, c = d1 * d1, d = d0 * w, e = d1 * w, den = a * c - b * b;
            if (Math.Abs(den) < 1e-14 * a * c) return false;
            var corner = l0.PointAt((b * e - c * d) / den);
            var u0 = ((c0.PointAt(t0) - corner) * d0 >= 0 ? d0 : -d0).Unit();
            var u1 = ((c1.PointAt(t1) - corner) * d1 >= 0 ? d1 : -d1).Unit();
            double theta = Vector3d.VectorAngle(u0, u1);
            if (theta < 1e-12 || Math.PI - theta < 1e-12) return false;
            double dist = r / Math.Tan(theta / 2);
            Point3d q0 = corner + u0 * dist, q1 = corner + u1 * dist;
            var center = corner + (u0 + u1).Unit() * (r / Math.Sin(theta / 2));
            arc = new Arc(new Plane(center, q0 - center, q1 - center), r, Math.PI - theta);
            p0 = c0.ClosestParameter(q0);
            p1 = c1.ClosestParameter(q1);
            return true;
        }

        internal static List<double> Steps(double t0, double t1, int n)
        {
            var l = new List<double>(n + 1);
            for (int i = 0; i <= n; i++) l.Add(i == n ? t1 : t0 + (t1 - t0) * i / n);
            return l;
        }
    }

    public class LineCurve : Curve
    {
        internal Interval dom;
        public Line Line { get; private set; }
        public LineCurve(Line line) : this(line, new Interval(0, line.Length)) { }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
        internal LineCurve(Line line, Interval domain) { Line = line; dom = domain; }
        public override Interval Domain => dom;
        public override Point3d PointAt(double t) => Line.PointAt(dom.NormalizedParameterAt(t));
        public override Vector3d TangentAt(double t) => Line.Direction.Unit();
        public override bool Reverse() { Line = new Line(Line.To, Line.From); dom = new Interval(-dom.T1, -dom.T0); return true; }
        internal override Curve TrimInternal(double t0, double t1) => new LineCurve(new Line(PointAt(t0), PointAt(t1)), new Interval(t0, t1));
        internal override List<double> SampleParams(int perSpan) => new List<double> { dom.T0, dom.T1 };
        internal override double ClosestParameter(Point3d p) => dom.ParameterAt(Math.Max(0, Math.Min(1, Line.ClosestParameter(p))));
        public override bool Transform(Transform xform) { var l = Line; l.Transform(xform); Line = l; return true; }
        public override GeometryBase Duplicate() => new LineCurve(Line, dom);
    }

    public class PolylineCurve : Curve
    {
        internal List<Point3d> pts;
        internal List<double> ts;
        public PolylineCurve(IEnumerable<Point3d> points)
        {
            pts = points.ToList();
            ts = Enumerable.Range(0, pts.Count).Select(i => (double)i).ToList();
        }
        internal PolylineCurve(List<Point3d> points, List<double> parameters) { pts = points; ts = parameters; }
        public int PointCount => pts.Count;
        public Point3d Point(int index) => pts[index];
        public override Interval Domain => new Interval(ts[0], ts[ts.Count - 1]);
        int Seg(double t)
        {
            int i = 0;
            while (i < ts.Count - 2 && t > ts[i + 1]) i++;
            return i;
        }
        public override Point3d PointAt(double t)
        {
            if (pts.Count == 1) return pts[0];
            int i = Seg(t);
            double f = (t - ts[i]) / (ts[i + 1] - ts[i]);
            return pts[i] + (pts[i + 1] - pts[i]) * f;
        }
        public override Vector3d TangentAt(double t)
        {
            int i = Seg(t);
            return (pts[i + 1] - pts[i]).Unit();
        }
        public override bool Reverse()
        {
            pts.Reverse();
            ts = ts.Select(t => -t).Reverse().ToList();
            return true;
        }
        internal override Curve TrimInternal(double t0, double t1)
        {
            var p = new List<Point3d> { PointAt(t0) }; var t = new List<double> { t0 };
            for (int i = 0; i < ts.Count; i++)
                if (ts[i] > t0 && ts[i] < t1) { p.Add(pts[i]); t.Add(ts[i]); }
            p.Add(PointAt(t1)); t.Add(t1);
            return new PolylineCurve(p, t);
        }
        internal override List<double> SampleParams(int perSpan) => new List<double>(ts);
        internal override List<double> KinkParams() => new List<double>(ts);
        internal override double ClosestParameter(Point3d p)
        {
            double bestT = ts[0], bestD = double.MaxValue;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                double f = Math.Max(0, Math.Min(1, new Line(pts[i], pts[i + 1]).ClosestParameter(p)));
                double t = ts[i] + f * (ts[i + 1] - ts[i]);
                double dd = PointAt(t).DistanceTo(p);
                if (dd < bestD) { bestD = dd; bestT = t; }
            }
            return bestT;
        }
        public override bool Transform(Transform xform) { pts = pts.Select(q => xform * q).ToList(); return true; }
        public override GeometryBase Duplicate() => new PolylineCurve(new List<Point3d>(pts), new List<double>(ts));
    }

    public class ArcCurve : Curve
    {
        internal Interval dom;
        public Arc Arc { get; private set; }
        public ArcCurve(Arc arc) : this(arc, arc.AngleDomain) { }
        public ArcCurve(Circle circle) : this(new Arc(circle, new Interval(0, 2 * Math.PI))) { }
        internal ArcCurve(Arc arc, Interval domain) { Arc = arc; dom = domain; }
        public override Interval Domain => dom;
        public double Radius => Arc.Radius;
        double Angle(double t) => Arc.AngleDomain.ParameterAt(dom.NormalizedParameterAt(t));
        public override Point3d PointAt(double t) => Arc.PointAt(Angle(t));
        public override Vector3d TangentAt(double t)
        {
            double a = Angle(t);
            var v = Arc.Plane.XAxis * -Math.Sin(a) + Arc.Plane.YAxis * Math.Cos(a);
            return Arc.AngleDomain.Length >= 0 ? v : -v;
        }
        public override bool IsClosed => Arc.IsCircle;
        public override bool Reverse() { var a = Arc; a.Reverse(); Arc = a; dom = new Interval(-dom.T1, -dom.T0); return true; }
        internal override Curve TrimInternal(double t0, double t1) =>
            new ArcCurve(new Arc(Arc.Plane, Arc.Radius, new Interval(Angle(t0), Angle(t1))), new Interval(t0, t1));
        internal override List<double> SampleParams(int perSpan) =>
            Steps(dom.T0, dom.T1, Math.Max(2, (int)Math.Ceiling(Math.Abs(Arc.Angle) / (Math.PI / 2) * perSpan)));
        public override bool Transform(Transform xform) { var a = Arc; a.Transform(xform); Arc = a; return true; }
        public override GeometryBase Duplicate() => new ArcCurve(Arc, dom);
    }

    public class PolyCurve : Curve
    {
        internal List<Curve> segs = new List<Curve>();
        internal List<double> ts = new List<double>();
        public PolyCurve() { }
        public int SegmentCount => segs.Count;
        public Curve SegmentCurve(int index) => segs[index];
        public override Interval Domain => ts.Count == 0 ? new Interval(0, 0) : new Interval(ts[0], ts[ts.Count - 1]);

        /// <summary>
        /// Only a null curve fails here. The copy is stored as it is, even when its start lies away
        /// from the current end. RhinoCommon's Append moves the new curve's start onto the
        /// polycurve's end, and it can fail when that cannot be done.
        /// </summary>
        public bool Append(Curve curve)
        {
            if (curve == null) return false;
            var c = curve.DuplicateCurve();
            if (ts.Count == 0) { ts.Add(c.Domain.T0); ts.Add(c.Domain.T1); }
            else ts.Add(ts[ts.Count - 1] + c.Domain.Length);
            segs.Add(c);
            return true;
        }
        public bool Append(Arc arc) => Append(new ArcCurve(arc));
        public PolyCurve DuplicatePolyCurve() => (PolyCurve)Duplicate();

        int Seg(double t)
        {
            int i = 0;
            while (i < segs.Count - 1 && t > ts[i + 1]) i++;
            return i;
        }
        double Local(int i, double t) => segs[i].Domain.ParameterAt((t - ts[i]) / (ts[i + 1] - ts[i]));
        double Global(int i, double s) => ts[i] + segs[i].Domain.NormalizedParameterAt(s) * (ts[i + 1] - ts[i]);
        public override Point3d PointAt(double t) { int i = Seg(t); return segs[i].PointAt(Local(i, t)); }
        public override Vector3d TangentAt(double t) { int i = Seg(t); return segs[i].TangentAt(Local(i, t)); }
        public override bool Reverse()
        {
            segs.Reverse();
            foreach (var s in segs) s.Reverse();
            ts = ts.Select(t => -t).Reverse().ToList();
            return true;
        }
        internal override Curve TrimInternal(double t0, double t1)
        {
            var pc = new PolyCurve();
            for (int i = 0; i < segs.Count; i++)
            {
                double a = Math.Max(t0, ts[i]), b = Math.Min(t1, ts[i + 1]);
                if (b - a <= 1e-14 * Math.Max(1, Math.Abs(b))) continue;
                var piece = (a <= ts[i] && b >= ts[i + 1]) ? segs[i].DuplicateCurve() : segs[i].TrimInternal(Local(i, a), Local(i, b));
                pc.segs.Add(piece);
                if (pc.ts.Count == 0) pc.ts.Add(a);
                pc.ts.Add(b);
            }
            return pc;
        }
        internal override List<double> SampleParams(int perSpan)
        {
            var l = new List<double>();
            for (int i = 0; i < segs.Count; i++)
                foreach (var s in segs[i].SampleParams(perSpan).Skip(i == 0 ? 0 : 1)) l.Add(Global(i, s));
            return l;
        }
        internal override List<double> KinkParams()
        {
            var l = new List<double>();
            for (int i = 0; i < segs.Count; i++)
                foreach (var s in segs[i].KinkParams().Skip(i == 0 ? 0 : 1)) l.Add(Global(i, s));
            return l;
        }
        public override bool Transform(Transform xform) { foreach (var s in segs) s.Transform(xform); return true; }
        public override GeometryBase Duplicate()
        {
            var pc = new PolyCurve { segs = segs.Select(s => s.DuplicateCurve()).ToList(), ts = new List<double>(ts) };
            return pc;
        }
    }

    /// <summary>Rational NURBS curve: homogeneous control points (x*w, y*w, z*w, w) and the full clamped knot vector.</summary>
    public class NurbsCurve : Curve
    {
        internal int p;
        internal List<double[]> cv;
        internal List<double> U;
        internal NurbsCurve(int degree, List<double[]> controlPoints, List<double> fullKnots) { p = degree; cv = controlPoints; U = fullKnots; }
        int N => cv.Count;
        public override Interval Domain => new Interval(U[p], U[N]);

        /// <summary>Circle or ellipse as the 9-point rational quadratic Rhino uses (knots scaled by knotScale).</summary>
        internal static NurbsCurve FromConic(Plane plane, double r1, double r2, double knotScale)
        {
            double[][] c = { new[] { 1.0, 0 }, new[] { 1.0, 1 }, new[] { 0.0, 1 }, new[] { -1.0, 1 }, new[] { -1.0, 0 }, new[] { -1.0, -1 }, new[] { 0.0, -1 }, new[] { 1.0, -1 }, new[] { 1.0, 0 } };
            var cvs = new List<double[]>();
            for (int i = 0; i < 9; i++)
            {
                double w = i % 2 == 0 ? 1 : Math.Sqrt(0.5);
                var q = plane.PointAt(r1 * c[i][0], r2 * c[i][1]);
                cvs.Add(new[] { q.X * w, q.Y * w, q.Z * w, w });
            }
            double h = 0.5 * Math.PI * knotScale;
            var knots = new List<double> { 0, 0, 0, h, h, 2 * h, 2 * h, 3 * h, 3 * h, 4 * h, 4 * h, 4 * h };
            return new NurbsCurve(2, cvs, knots);
        }

        int Span(double t)
        {
            if (t >= U[N]) return N - 1;
            int k = p;
            while (k < N - 1 && t >= U[k + 1]) k++;
            return k;
        }

        public override Point3d PointAt(double t)
        {
            int k = Span(t);
            var d = new double[p + 1][];
            for (int j = 0; j <= p; j++) d[j] = (double[])cv[j + k - p].Clone();
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    double den = U[j + 1 + k - r] - U[j + k - p];
                    double a = den == 0 ? 0 : (t - U[j + k - p]) / den;
                    for (int c = 0; c < 4; c++) d[j][c] = (1 - a) * d[j - 1][c] + a * d[j][c];
                }
            return new Point3d(d[p][0] / d[p][3], d[p][1] / d[p][3], d[p][2] / d[p][3]);
        }

        // Boehm knot insertion, once
        void Insert(double u)
        {
            int k = Span(u);
            var q = new List<double[]>();
            for (int i = 0; i <= N; i++)
            {
                if (i <= k - p) q.Add(cv[i]);
                else if (i > k) q.Add(cv[i - 1]);
                else
                {
                    double a = (u - U[i]) / (U[i + p] - U[i]);
                    q.Add(Enumerable.Range(0, 4).Select(c => a * cv[i][c] + (1 - a) * cv[i - 1][c]).ToArray());
                }
            }
            cv = q;
            U.Insert(k + 1, u);
        }

        internal override Curve TrimInternal(double t0, double t1)
        {
            var c = (NurbsCurve)Duplicate();
            foreach (var u in new[] { t0, t1 })
            {
                while (c.U.Count(x => Math.Abs(x - u) < 1e-13) < c.p) c.Insert(u);
                for (int i = 0; i < c.U.Count; i++) if (Math.Abs(c.U[i] - u) < 1e-13) c.U[i] = u;
            }
            int sa = c.U.LastIndexOf(t0) - c.p + 1, sb = c.U.IndexOf(t1);
            var knots = Enumerable.Repeat(t0, c.p + 1).Concat(c.U.Where(x => x > t0 && x < t1)).Concat(Enumerable.Repeat(t1, c.p + 1)).ToList();
            return new NurbsCurve(c.p, c.cv.GetRange(sa - 1, sb - sa + 1), knots);
        }

        internal override List<double> SampleParams(int perSpan)
        {
            var l = new List<double> { U[p] };
            for (int k = p; k < N; k++)
                if (U[k + 1] > U[k]) l.AddRange(Steps(U[k], U[k + 1], perSpan).Skip(1));
            return l;
        }

        public override bool Reverse()
        {
            cv.Reverse();
            U = U.Select(x => -x).Reverse().ToList();
            return true;
        }

        public override bool Transform(Transform xform)
        {
            cv = cv.Select(h =>
            {
                var q = xform * new Point3d(h[0] / h[3], h[1] / h[3], h[2] / h[3]);
                return new[] { q.X * h[3], q.Y * h[3], q.Z * h[3], h[3] };
            }).ToList();
            return true;
        }

        public override GeometryBase Duplicate() => new NurbsCurve(p, cv.Select(h => (double[])h.Clone()).ToList(), new List<double>(U));
    }
}
