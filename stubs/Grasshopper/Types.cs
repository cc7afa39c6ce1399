// Stand-in for Grasshopper (McNeel's visual programming host in Rhino): goo, the wrapped values that flow
// through wires, and GH_Convert, the casts between them (text to number, boolean, colour, time, point; a text
// GUID to the referenced Rhino object's geometry; lines, circles and polylines to curves; boxes to Breps).
// Geometric goo knows its bounding box, draws itself through Rhino's display pipeline and bakes itself.
// Kept plain: no transforms or morphs of goo, no serialization of goo.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Render;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo
    {
        string TypeName { get; }
        bool CastFrom(object source);
        bool CastTo<Q>(out Q target);
        object ScriptVariable();
    }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        Guid ReferenceID { get; set; }
        bool IsReferencedGeometry { get; }
        bool LoadGeometry();
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;
        protected GH_Goo() { }
        protected GH_Goo(T value) { m_value = value; }
        public virtual T Value { get => m_value; set => m_value = value; }
        public abstract string TypeName { get; }
        public virtual object ScriptVariable() => m_value;
        public virtual bool CastFrom(object source)
        {
            if (!GH_Convert.Cast(source, typeof(T), out object v)) return false;
            m_value = (T)v;
            return true;
        }
        public virtual bool CastTo<Q>(out Q target)
        {
            if (this is Q self) { target = self; return true; }
            var ok = GH_Convert.Cast(m_value, typeof(Q), out object v);
            target = ok ? (Q)v : default;
            return ok;
        }
        public override string ToString() => GH_Convert.Cast(m_value, typeof(string), out object s) ? (string)s : "Null";
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo, IGH_PreviewData, IGH_BakeAwareData
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }
        public Guid ReferenceID { get; set; }
        public bool IsReferencedGeometry => ReferenceID != Guid.Empty;
        public virtual BoundingBox Boundingbox => GH_Convert.BoundingBoxOf(m_value);
        public BoundingBox ClippingBox => Boundingbox;

        /// <summary>Reads the referenced object's geometry from the active Rhino document.</summary>
        public bool LoadGeometry()
        {
            var o = RhinoDoc.ActiveDoc?.Objects.FindId(ReferenceID);
            return o != null && base.CastFrom(o.Geometry);
        }
        public override bool CastFrom(object source)
        {
            var v = source is IGH_Goo g ? g.ScriptVariable() : source;
            if (GH_Convert.ToGuid(v, out Guid id)) { ReferenceID = id; return LoadGeometry(); }
            if (source is IGH_GeometricGoo gg) ReferenceID = gg.ReferenceID;
            return base.CastFrom(source);
        }
        public override string ToString() => m_value is Point3d ? base.ToString() : TypeName + (m_value is GeometryBase ? " (" + m_value.GetType().Name + ")" : "");

        public virtual void DrawViewportWires(GH_PreviewWireArgs args)
        {
            var p = args.Pipeline; var c = args.Color; var t = args.Thickness;
            // A Plane value matches no case below, so plane goo draws nothing in this stub, unlike
            // Grasshopper, which previews planes in the viewport.
            switch (m_value)
            {
                case Point3d pt: p.DrawPoint(pt, c); break;
                case Line l: p.DrawLine(l, c, t); break;
                case Circle ci: p.DrawCircle(ci, c, t); break;
                case Arc a: p.DrawArc(a, c, t); break;
                case Box b: p.DrawBox(b, c, t); break;
                case Rectangle3d r: p.DrawPolyline(r.ToPolyline(), c, t); break;
                case Curve cu: p.DrawCurve(cu, c, t); break;
                case Brep br: p.DrawBrepWires(br, c, t); break;
                case Mesh m: p.DrawMeshWires(m, c, t); break;
            }
        }
        public virtual void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            switch (m_value)
            {
                case Box b: args.Pipeline.DrawBrepShaded(Brep.CreateFromBox(b), args.Material); break;
                case Brep br: args.Pipeline.DrawBrepShaded(br, args.Material); break;
                case Mesh m: args.Pipeline.DrawMeshShaded(m, args.Material); break;
            }
        }
        public virtual bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            var o = doc.Objects;
            switch (m_value)
            {
                case Point3d p: obj_guid = o.AddPoint(p, att); break;
                case Line l: obj_guid = o.AddLine(l, att); break;
                case Circle c: obj_guid = o.AddCircle(c, att); break;
                case Arc a: obj_guid = o.AddArc(a, att); break;
                case Box b: obj_guid = o.AddBox(b, att); break;
                case Rectangle3d r: obj_guid = o.AddRectangle(r, att); break;
                case Curve c: obj_guid = o.AddCurve(c, att); break;
                case Brep b: obj_guid = o.AddBrep(b, att); break;
                case Mesh m: obj_guid = o.AddMesh(m, att); break;
                case SubD s: obj_guid = o.AddSubD(s, att); break;
                case PointCloud pc: obj_guid = o.AddPointCloud(pc, att); break;
                default: obj_guid = Guid.Empty; break;
            }
            return obj_guid != Guid.Empty;
        }
    }

    public class GH_String : GH_Goo<string> { public GH_String() { } public GH_String(string value) : base(value) { } public override string TypeName => "Text"; }
    public class GH_Number : GH_Goo<double> { public GH_Number() { } public GH_Number(double value) : base(value) { } public override string TypeName => "Number"; }
    public class GH_Integer : GH_Goo<int> { public GH_Integer() { } public GH_Integer(int value) : base(value) { } public override string TypeName => "Integer"; }
    public class GH_Boolean : GH_Goo<bool> { public GH_Boolean() { } public GH_Boolean(bool value) : base(value) { } public override string TypeName => "Boolean"; }
    public class GH_Colour : GH_Goo<Color> { public GH_Colour() { } public GH_Colour(Color value) : base(value) { } public override string TypeName => "Colour"; }
    public class GH_Time : GH_Goo<DateTime> { public GH_Time() { } public GH_Time(DateTime value) : base(value) { } public override string TypeName => "Time"; }
    public class GH_Point : GH_GeometricGoo<Point3d> { public GH_Point() { } public GH_Point(Point3d value) : base(value) { } public override string TypeName => "Point"; }
    public class GH_Line : GH_GeometricGoo<Line> { public GH_Line() { } public GH_Line(Line value) : base(value) { } public override string TypeName => "Line"; }
    public class GH_Circle : GH_GeometricGoo<Circle> { public GH_Circle() { } public GH_Circle(Circle value) : base(value) { } public override string TypeName => "Circle"; }
    public class GH_Arc : GH_GeometricGoo<Arc> { public GH_Arc() { } public GH_Arc(Arc value) : base(value) { } public override string TypeName => "Arc"; }
    public class GH_Box : GH_GeometricGoo<Box> { public GH_Box() { } public GH_Box(Box value) : base(value) { } public override string TypeName => "Box"; }
    public class GH_Plane : GH_GeometricGoo<Plane> { public GH_Plane() { } public GH_Plane(Plane value) : base(value) { } public override string TypeName => "Plane"; }
    public class GH_Rectangle : GH_GeometricGoo<Rectangle3d> { public GH_Rectangle() { } public GH_Rectangle(Rectangle3d value) : base(value) { } public override string TypeName => "Rectangle"; }
    public class GH_Curve : GH_GeometricGoo<Curve> { public GH_Curve() { } public GH_Curve(Curve value) : base(value) { } public override string TypeName => "Curve"; }
    public class GH_Brep : GH_GeometricGoo<Brep> { public GH_Brep() { } public GH_Brep(Brep value) : base(value) { } public override string TypeName => "Brep"; }
    /// <summary>A surface, held as a one-face Brep as in Grasshopper.</summary>
    public class GH_Surface : GH_GeometricGoo<Brep> { public GH_Surface() { } public GH_Surface(Brep value) : base(value) { } public override string TypeName => "Surface"; }
    public class GH_Mesh : GH_GeometricGoo<Mesh> { public GH_Mesh() { } public GH_Mesh(Mesh value) : base(value) { } public override string TypeName => "Mesh"; }
    public class GH_SubD : GH_GeometricGoo<SubD> { public GH_SubD(SubD value) : base(value) { } public override string TypeName => "SubD"; }
    public class GH_PointCloud : GH_GeometricGoo<PointCloud> { public GH_PointCloud(PointCloud value) : base(value) { } public override string TypeName => "Cloud"; }

    /// <summary>A preview shader: a display material, from a colour or a render material.</summary>
    public class GH_Material : GH_Goo<DisplayMaterial>
    {
        public GH_Material() { }
        public GH_Material(DisplayMaterial value) : base(value) { }
        public GH_Material(Color colour) : base(new DisplayMaterial(colour)) { }
        public GH_Material(RenderMaterial material) : base(new DisplayMaterial(material.ToMaterial(RenderTexture.TextureGeneration.Allow))) { }
        public override string TypeName => "Shader";
        public override string ToString() => m_value == null ? "Null" : "Shader " + GH_Convert.Text(m_value.Diffuse) + " transparency " + GH_Convert.Text(m_value.Transparency);
    }

    /// <summary>Any other object: it casts to what it is.</summary>
    public class GH_ObjectWrapper : GH_Goo<object>
    {
        public GH_ObjectWrapper(object value) : base(value) { }
        public override string TypeName => m_value?.GetType().Name ?? "Null";
        public override string ToString() => m_value?.ToString() ?? "Null";
    }
}

namespace Grasshopper.Kernel
{
    public static class GH_Convert
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>Wraps a plain value in the goo that Grasshopper uses for it.</summary>
        public static IGH_Goo ToGoo(object data)
        {
            switch (data)
            {
                case null: return null;
                case IGH_Goo g: return g;
                case string s: return new GH_String(s);
                case double d: return new GH_Number(d);
                case int i: return new GH_Integer(i);
                case bool b: return new GH_Boolean(b);
                case Color c: return new GH_Colour(c);
                case DateTime t: return new GH_Time(t);
                case DisplayMaterial m: return new GH_Material(m);
            }
            return (IGH_Goo)ToGeometricGoo(data) ?? new GH_ObjectWrapper(data);
        }

        /// <summary>Geometry goo for a geometry value, a point text "x,y,z", or a GUID text (the referenced object's geometry).</summary>
        public static IGH_GeometricGoo ToGeometricGoo(object data)
        {
            if (data is IGH_GeometricGoo gg) return gg;
            var v = data is IGH_Goo g ? g.ScriptVariable() : data;
            if (ToGuid(v, out Guid id))
            {
                var o = RhinoDoc.ActiveDoc?.Objects.FindId(id);
                var r = o == null ? null : ToGeometricGoo(o.Geometry);
                if (r != null) r.ReferenceID = id;
                return r;
            }
            switch (v)
            {
                case string s: return Cast(s, typeof(Point3d), out object xyz) ? new GH_Point((Point3d)xyz) : null;
                case Point3d p: return new GH_Point(p);
                case Rhino.Geometry.Point pt: return new GH_Point(pt.Location);
                case Line l: return new GH_Line(l);
                case Circle c: return new GH_Circle(c);
                case Arc a: return new GH_Arc(a);
                case Box b: return new GH_Box(b);
                case Plane pl: return new GH_Plane(pl);
                case Rectangle3d r: return new GH_Rectangle(r);
                case Polyline pl: return new GH_Curve(new PolylineCurve(pl));
                case Curve c: return new GH_Curve(c);
                case Brep b: return new GH_Brep(b);
                case Mesh m: return new GH_Mesh(m);
                case SubD d: return new GH_SubD(d);
                case PointCloud pc: return new GH_PointCloud(pc);
            }
            return null;
        }

        /// <summary>What DA.GetData does with an item: the goo itself, its cast to T, or new goo of type T cast from it.</summary>
        internal static bool CastGoo<T>(IGH_Goo goo, out T value)
        {
            value = default;
            if (goo == null) return false;
            if (goo is T t) { value = t; return true; }
            if (goo.CastTo(out value)) return true;
            var type = typeof(T);
            if (type == typeof(IGH_GeometricGoo) && ToGeometricGoo(goo) is T g) { value = g; return true; }
            if (!typeof(IGH_Goo).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return false;
            var n = (IGH_Goo)Activator.CreateInstance(type);
            if (!n.CastFrom(goo)) return false;
            value = (T)n;
            return true;
        }

        internal static bool ToGuid(object v, out Guid id)
        {
            if (v is Guid g) { id = g; return true; }
            id = Guid.Empty;
            return v is string s && Guid.TryParse(s.Trim(), out id);
        }

        internal static string Text(object v)
        {
            switch (v)
            {
                case string s: return s;
                case Color c: return c.R + "," + c.G + "," + c.B + (c.A < 255 ? "," + c.A : "");
                case DateTime t: return t.ToString("yyyy-MM-dd HH:mm:ss", inv);
                case Point3d p: return Text(p.X) + "," + Text(p.Y) + "," + Text(p.Z);
                case IFormattable f: return f.ToString(null, inv);
            }
            return v.ToString();
        }

        /// <summary>Casts a value (or a goo's value) to a type, as the goo types' CastFrom and CastTo do.</summary>
        internal static bool Cast(object v, Type to, out object r)
        {
            r = null;
            if (v is IGH_Goo g) v = g.ScriptVariable();
            if (v == null) return false;
            if (to.IsInstanceOfType(v)) { r = v; return true; }
            if (to == typeof(string)) { r = Text(v); return true; }
            var s = (v as string)?.Trim();
            if (s != null && to != typeof(Guid) && ToGuid(s, out Guid id))
            {
                var o = RhinoDoc.ActiveDoc?.Objects.FindId(id);
                return o != null && Cast(o.Geometry, to, out r);
            }
            if (to == typeof(double))
            {
                if (s == null && v is IConvertible && !(v is DateTime)) { r = Convert.ToDouble(v, inv); return true; }
                if (s != null && double.TryParse(s, NumberStyles.Float, inv, out double d)) r = d;
            }
            else if (to == typeof(int))
            {
                if (Cast(v, typeof(double), out object d)) r = (int)Math.Round((double)d);
            }
            else if (to == typeof(bool))
            {
                if (s != null && bool.TryParse(s, out bool b)) r = b;
                else if (Cast(v, typeof(double), out object d)) r = (double)d != 0;
            }
            else if (to == typeof(Color))
            {
                var parts = s?.Split(',').Select(x => int.TryParse(x.Trim(), out int n) ? n : -1).ToArray();
                if (v is int argb) r = Color.FromArgb(argb);
                else if (parts != null && (parts.Length == 3 || parts.Length == 4) && parts.All(n => n >= 0 && n < 256))
                    r = Color.FromArgb(parts.Length == 4 ? parts[3] : 255, parts[0], parts[1], parts[2]);
                else if (s != null && Color.FromName(s).IsKnownColor) r = Color.FromName(s);
            }
            else if (to == typeof(DateTime))
            {
                if (s != null && DateTime.TryParse(s, inv, DateTimeStyles.None, out DateTime t)) r = t;
            }
            else if (to == typeof(Point3d))
            {
                var xyz = s?.Trim('{', '}', '(', ')').Split(',');
                if (v is Rhino.Geometry.Point pt) r = pt.Location;
                else if (xyz != null && xyz.Length == 3 && xyz.All(x => double.TryParse(x, NumberStyles.Float, inv, out _)))
                    r = new Point3d(double.Parse(xyz[0], inv), double.Parse(xyz[1], inv), double.Parse(xyz[2], inv));
            }
            else if (to == typeof(Guid))
            {
                if (ToGuid(v, out Guid gid)) r = gid;
            }
            else if (to == typeof(DisplayMaterial))
            {
                if (Cast(v, typeof(Color), out object c)) r = new DisplayMaterial((Color)c);
            }
            else if (to == typeof(Line))
            {
                if (v is LineCurve lc) r = lc.Line;
            }
            else if (typeof(GeometryBase).IsAssignableFrom(to))
            {
                object geo = v is Line l ? new LineCurve(l) : v is Circle ci ? new ArcCurve(ci) : v is Arc a ? new ArcCurve(a)
                    : v is Polyline pl ? new PolylineCurve(pl) : v is Rectangle3d rc ? new PolylineCurve(rc.ToPolyline())
                    : v is Box bx ? (object)Brep.CreateFromBox(bx) : null;
                if (to.IsInstanceOfType(geo)) r = geo;
            }
            return r != null;
        }

        internal static BoundingBox BoundingBoxOf(object v)
        {
            switch (v)
            {
                case Point3d p: return new BoundingBox(p, p);
                case Line l: return l.BoundingBox;
                case Circle c: return new ArcCurve(c).GetBoundingBox(true);
                case Arc a: return new ArcCurve(a).GetBoundingBox(true);
                case Box b: return b.BoundingBox;
                case Rectangle3d r: return new BoundingBox(r.ToPolyline());
                case Plane pl: return new BoundingBox(pl.Origin, pl.Origin);
                case GeometryBase g: return g.GetBoundingBox(true);
            }
            return BoundingBox.Empty;
        }
    }
}
