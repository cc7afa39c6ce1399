// Stand-in for RhinoCommon (Rhino's SDK): document files (Write3dmFile, Export, Import, Open, File3dm.Read).
// Kept plain: reading and writing 3dm, DWG, DXF, OBJ, STL, SVG... is Rhino's own work, so every extension gets
// the same plain text form of the document, written and read back identically:
//   RhinoDoc text 1
//   document version=7 units=Meters
//   material id=.. name=.. diffuse=A,R,G,B emission=.. transparency=.. [pbr=base;opacity;roughness;metallic;emission]
//   layer index=.. id=.. parent=.. name=.. color=.. plotColor=.. plotWeight=.. locked=.. visible=.. material=id
//   group index=.. id=.. name=..
//   linetype index=.. id=.. name=.. segments=1;-0.5
//   object id=.. name=.. layer=.. groups=0;2 linetype=.. rendermaterial=id ... us.KEY=text ud.KEY=type:value
//   geometry TYPE numbers...    (the object's geometry, on the line after it)
// Values escape '%', space, '=', tabs and line breaks as %XX. Geometry is a token list (see GeometryText).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Render;

namespace Rhino.FileIO
{
    public class FileWriteOptions
    {
        public bool IncludeRenderMeshes { get; set; }
        public bool IncludePreviewImage { get; set; }
        public bool IncludeBitmapTable { get; set; }
        public bool WriteUserData { get; set; }
        public int FileVersion { get; set; } = 7;
    }

    public class File3dmObject
    {
        internal File3dmObject(RhinoObject o) { Geometry = o.Geometry; Attributes = o.Attributes; }
        public GeometryBase Geometry { get; }
        public ObjectAttributes Attributes { get; }
    }

    /// <summary>
    /// Only enumeration is offered here; RhinoCommon's File3dmObjectTable also has Count and Add
    /// methods for putting objects into the file.
    /// </summary>
    public class File3dmObjectTable : IEnumerable<File3dmObject>
    {
        readonly List<File3dmObject> list;
        internal File3dmObjectTable(IEnumerable<RhinoObject> objects) { list = objects.Select(o => new File3dmObject(o)).ToList(); }
        public IEnumerator<File3dmObject> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A document file read into memory (tables with the file's own indexes).</summary>
    public class File3dm : IDisposable
    {
        readonly RhinoDoc doc = new RhinoDoc(false);
        public static File3dm Read(string path)
        {
            var f = new File3dm();
            return DocumentText.Read(f.doc, path) ? f : null;
        }
        public File3dmObjectTable Objects => new File3dmObjectTable(doc.Objects);
        /// <summary>
        /// Dispose does nothing here, while RhinoCommon's File3dm releases the native model it
        /// wraps.
        /// </summary>
        public void Dispose() { }
    }

    internal static class DocumentText
    {
        static string Esc(string s) => (s ?? "").Replace("%", "%25").Replace(" ", "%20").Replace("=", "%3D").Replace("\t", "%09").Replace("\r", "%0D").Replace("\n", "%0A");
        static string Col(Color c) => c.A + "," + c.R + "," + c.G + "," + c.B;
        static Color Col(string s) { var p = s.Split(',').Select(int.Parse).ToArray(); return Color.FromArgb(p[0], p[1], p[2], p[3]); }
        static string F(double v) => RhinoMath.F(v);

        static string Line(string kind, IEnumerable<KeyValuePair<string, string>> fields) =>
            kind + string.Concat(fields.Select(kv => " " + Esc(kv.Key) + "=" + Esc(kv.Value)));

        static KeyValuePair<string, string> KV(string k, object v) =>
            new KeyValuePair<string, string>(k, v is double d ? F(d) : Convert.ToString(v, CultureInfo.InvariantCulture));

        /// <summary>False when the file cannot be written (a missing or read-only folder), as in Rhino.</summary>
        public static bool Write(RhinoDoc doc, string path, int version)
        {
            var sb = new StringBuilder();
            sb.AppendLine("RhinoDoc text 1");
            sb.AppendLine(Line("document", new[] { KV("version", version), KV("units", doc.ModelUnitSystem) }));
            foreach (var rm in doc.RenderMaterials)
            {
                var m = rm.material; var pbr = m.PhysicallyBased;
                var f = new List<KeyValuePair<string, string>> { KV("id", rm.Id), KV("name", rm.Name), KV("diffuse", Col(m.DiffuseColor)), KV("emission", Col(m.EmissionColor)), KV("transparency", m.Transparency) };
                if (pbr != null)
                    f.Add(KV("pbr", string.Join(";", Col(pbr.BaseColor.AsSystemColor()), F(pbr.Opacity), F(pbr.Roughness), F(pbr.Metallic), Col(pbr.Emission.AsSystemColor()))));
                sb.AppendLine(Line("material", f));
            }
            foreach (var l in doc.Layers)
                sb.AppendLine(Line("layer", new[] { KV("index", l.Index), KV("id", l.Id), KV("parent", l.ParentLayerId), KV("name", l.Name), KV("color", Col(l.Color)),
                    KV("plotColor", Col(l.PlotColor)), KV("plotWeight", l.PlotWeight), KV("locked", l.IsLocked), KV("visible", l.IsVisible), KV("material", l.RenderMaterial?.Id.ToString() ?? "") }));
            foreach (var g in doc.Groups)
                sb.AppendLine(Line("group", new[] { KV("index", g.Index), KV("id", g.Id), KV("name", g.Name) }));
            foreach (var t in doc.Linetypes)
                sb.AppendLine(Line("linetype", new[] { KV("index", t.Index), KV("id", t.Id), KV("name", t.Name), KV("segments", string.Join(";", t.segments.Select(F))) }));
            foreach (var o in doc.Objects)
            {
                var a = o.Attributes;
                var f = new List<KeyValuePair<string, string>>
                {
                    KV("id", a.ObjectId), KV("name", a.Name), KV("layer", a.LayerIndex), KV("groups", string.Join(";", a.groups)),
                    KV("colorSource", a.ColorSource), KV("color", Col(a.ObjectColor)), KV("plotColorSource", a.PlotColorSource), KV("plotColor", Col(a.PlotColor)),
                    KV("plotWeightSource", a.PlotWeightSource), KV("plotWeight", a.PlotWeight), KV("linetypeSource", a.LinetypeSource), KV("linetype", a.LinetypeIndex),
                    KV("materialSource", a.MaterialSource), KV("material", a.MaterialIndex), KV("rendermaterial", a.RenderMaterial?.Id.ToString() ?? ""),
                    KV("visible", a.Visible), KV("mode", a.Mode), KV("url", a.Url), KV("displayOrder", a.DisplayOrder), KV("castsShadows", a.CastsShadows),
                    KV("receivesShadows", a.ReceivesShadows), KV("space", a.Space), KV("wireDensity", a.WireDensity), KV("viewport", a.ViewportId), KV("decoration", a.ObjectDecoration)
                };
                foreach (string k in a.userStrings.AllKeys) f.Add(KV("us." + k, a.userStrings[k]));
                foreach (var kv in a.UserDictionary.items) f.Add(KV("ud." + kv.Key, Typed(kv.Value)));
                sb.AppendLine(Line("object", f));
                sb.AppendLine("geometry " + GeometryText.Write(o.Geometry));
            }
            try { File.WriteAllText(path, sb.ToString()); return true; }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return false; }
        }

        static string Typed(object v)
        {
            switch (v)
            {
                case string s: return "s:" + s;
                case double d: return "d:" + F(d);
                case int i: return "i:" + i.ToString(CultureInfo.InvariantCulture);
                case bool b: return "b:" + b;
                case Color c: return "c:" + Col(c);
                case Guid g: return "g:" + g;
                // Only these six value types round-trip here, and any other user dictionary value
                // throws NotSupportedException. RhinoCommon's ArchivableDictionary also stores
                // arrays, geometry and further types.
                default: throw new NotSupportedException("user dictionary value of type " + v?.GetType().Name);
            }
        }

        static object Untyped(string s)
        {
            string v = s.Substring(2);
            switch (s[0])
            {
                case 's': return v;
                case 'd': return RhinoMath.P(v);
                case 'i': return int.Parse(v, CultureInfo.InvariantCulture);
                case 'b': return bool.Parse(v);
                case 'c': return Col(v);
                default: return new Guid(v);
            }
        }

        static List<KeyValuePair<string, string>> Fields(string line) =>
            line.Split(' ').Skip(1).Where(t => t.Length > 0).Select(t =>
            {
                int e = t.IndexOf('=');
                return new KeyValuePair<string, string>(Uri.UnescapeDataString(t.Substring(0, e)), Uri.UnescapeDataString(t.Substring(e + 1)));
            }).ToList();

        static T En<T>(string s) => (T)Enum.Parse(typeof(T), s);

        /// <summary>Reads the file into the document (false when it is missing or not in this form). Into an empty document (Open, File3dm.Read) the tables are
        /// taken as they are; into one that has content (Import) layers merge by full path, groups and linetypes
        /// by name and render materials by id, and the objects' indexes are mapped to the merged tables.</summary>
        public static bool Read(RhinoDoc doc, string path)
        {
            if (!File.Exists(path)) return false;
            var lines = File.ReadAllLines(path);
            if (lines.Length == 0 || lines[0] != "RhinoDoc text 1") return false;
            bool fresh = doc.Layers.Count == 0;
            var recs = lines.Skip(1).Where(l => l.Length > 0).Select(l => new { Kind = l.Split(' ')[0], Line = l }).ToList();
            var mats = new Dictionary<Guid, RenderMaterial>();
            foreach (var m in doc.RenderMaterials) mats[m.Id] = m;
            var layerRecs = new List<Dictionary<string, string>>();
            var layerMap = new Dictionary<int, int>();
            var groupMap = new Dictionary<int, int>();
            var ltMap = new Dictionary<int, int>();
            for (int r = 0; r < recs.Count; r++)
            {
                if (recs[r].Kind == "geometry") continue;
                var f = Fields(recs[r].Line);
                var d = new Dictionary<string, string>();
                foreach (var kv in f) d[kv.Key] = kv.Value;
                switch (recs[r].Kind)
                {
                    case "document":
                        if (fresh) doc.ModelUnitSystem = En<UnitSystem>(d["units"]);
                        break;
                    case "material":
                        var id = new Guid(d["id"]);
                        if (mats.ContainsKey(id)) break;
                        var mat = new Material { Name = d["name"], DiffuseColor = Col(d["diffuse"]), EmissionColor = Col(d["emission"]), Transparency = RhinoMath.P(d["transparency"]) };
                        if (d.TryGetValue("pbr", out var pb))
                        {
                            var p = pb.Split(';');
                            mat.ToPhysicallyBased();
                            mat.PhysicallyBased.BaseColor = new Display.Color4f(Col(p[0]));
                            mat.PhysicallyBased.Opacity = RhinoMath.P(p[1]);
                            mat.PhysicallyBased.Roughness = RhinoMath.P(p[2]);
                            mat.PhysicallyBased.Metallic = RhinoMath.P(p[3]);
                            mat.PhysicallyBased.Emission = new Display.Color4f(Col(p[4]));
                        }
                        var rm = RenderMaterial.FromMaterial(mat, doc);
                        rm.Id = id;
                        doc.RenderMaterials.Add(rm);
                        mats[id] = rm;
                        break;
                    case "layer":
                        layerRecs.Add(d);
                        break;
                    case "group":
                        var g = fresh ? null : doc.Groups.FindName(d["name"]);
                        groupMap[int.Parse(d["index"])] = g?.Index ?? doc.Groups.Add(d["name"]);
                        if (g == null) doc.Groups.list[doc.Groups.Count - 1].Id = new Guid(d["id"]);
                        break;
                    case "linetype":
                        var lt = doc.Linetypes.FindName(d["name"]);
                        if (lt.Index < 0)
                        {
                            lt.Id = new Guid(d["id"]);
                            if (d["segments"] != "") lt.SetSegments(d["segments"].Split(';').Select(RhinoMath.P));
                            doc.Linetypes.Add(lt);
                            lt = doc.Linetypes.FindName(d["name"]);
                        }
                        ltMap[int.Parse(d["index"])] = lt.Index;
                        break;
                    case "object":
                        if (layerRecs.Count > 0 && layerMap.Count == 0) MapLayers(doc, layerRecs, layerMap, mats, fresh);
                        var a = new ObjectAttributes
                        {
                            ObjectId = new Guid(d["id"]), Name = d["name"], ColorSource = En<ObjectColorSource>(d["colorSource"]), ObjectColor = Col(d["color"]),
                            PlotColorSource = En<ObjectPlotColorSource>(d["plotColorSource"]), PlotColor = Col(d["plotColor"]),
                            PlotWeightSource = En<ObjectPlotWeightSource>(d["plotWeightSource"]), PlotWeight = RhinoMath.P(d["plotWeight"]),
                            LinetypeSource = En<ObjectLinetypeSource>(d["linetypeSource"]), MaterialIndex = int.Parse(d["material"]),
                            Visible = bool.Parse(d["visible"]), Mode = En<ObjectMode>(d["mode"]), Url = d["url"], DisplayOrder = int.Parse(d["displayOrder"]),
                            CastsShadows = bool.Parse(d["castsShadows"]), ReceivesShadows = bool.Parse(d["receivesShadows"]), Space = En<ActiveSpace>(d["space"]),
                            WireDensity = int.Parse(d["wireDensity"]), ViewportId = new Guid(d["viewport"]), ObjectDecoration = En<ObjectDecoration>(d["decoration"])
                        };
                        int li = int.Parse(d["layer"]), lti = int.Parse(d["linetype"]);
                        a.LayerIndex = layerMap.TryGetValue(li, out var mli) ? mli : li;
                        a.LinetypeIndex = ltMap.TryGetValue(lti, out var mlt) ? mlt : lti;
                        if (d["rendermaterial"] != "" && mats.TryGetValue(new Guid(d["rendermaterial"]), out var orm)) a.RenderMaterial = orm;
                        a.MaterialSource = En<ObjectMaterialSource>(d["materialSource"]);
                        foreach (var gi in d["groups"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse))
                            a.AddToGroup(groupMap.TryGetValue(gi, out var mg) ? mg : gi);
                        foreach (var kv in f)
                        {
                            if (kv.Key.StartsWith("us.")) a.SetUserString(kv.Key.Substring(3), kv.Value);
                            if (kv.Key.StartsWith("ud.")) a.UserDictionary.items[kv.Key.Substring(3)] = Untyped(kv.Value);
                        }
                        var geo = GeometryText.Read(recs[r + 1].Line.Substring("geometry ".Length));
                        doc.Objects.Add(geo, a);
                        break;
                }
            }
            if (layerMap.Count == 0) MapLayers(doc, layerRecs, layerMap, mats, fresh);
            return true;
        }

        static void MapLayers(RhinoDoc doc, List<Dictionary<string, string>> recs, Dictionary<int, int> map, Dictionary<Guid, RenderMaterial> mats, bool fresh)
        {
            var byId = recs.ToDictionary(d => new Guid(d["id"]));
            Func<Dictionary<string, string>, Layer> make = d => new Layer
            {
                Name = d["name"], Color = Col(d["color"]), PlotColor = Col(d["plotColor"]), PlotWeight = RhinoMath.P(d["plotWeight"]),
                IsLocked = bool.Parse(d["locked"]), IsVisible = bool.Parse(d["visible"]), Id = new Guid(d["id"]),
                RenderMaterial = d["material"] != "" && mats.TryGetValue(new Guid(d["material"]), out var m) ? m : null
            };
            if (fresh)
            {
                foreach (var d in recs) { var l = make(d); l.ParentLayerId = new Guid(d["parent"]); map[int.Parse(d["index"])] = doc.Layers.Add(l); }
                return;
            }
            Func<Dictionary<string, string>, string> fullPath = null;
            fullPath = d => byId.TryGetValue(new Guid(d["parent"]), out var p) && p != d ? fullPath(p) + "::" + d["name"] : d["name"];
            Func<Dictionary<string, string>, int> mapOne = null;
            mapOne = d =>
            {
                int fi = int.Parse(d["index"]);
                if (map.TryGetValue(fi, out var di)) return di;
                di = doc.Layers.FindByFullPath(fullPath(d), -1);
                if (di < 0)
                {
                    var l = make(d);
                    if (byId.TryGetValue(new Guid(d["parent"]), out var p) && p != d) l.ParentLayerId = doc.Layers[mapOne(p)].Id;
                    di = doc.Layers.Add(l);
                }
                return map[fi] = di;
            };
            foreach (var d in recs) mapOne(d);
        }
    }

    /// <summary>Geometry as a flat token list: a type name and its numbers (nested for poly curves and Breps).</summary>
    internal static class GeometryText
    {
        public static string Write(GeometryBase g)
        {
            var t = new List<string>();
            Put(g, t);
            return string.Join(" ", t);
        }

        static void Pt(Point3d p, List<string> t) { t.Add(RhinoMath.F(p.X)); t.Add(RhinoMath.F(p.Y)); t.Add(RhinoMath.F(p.Z)); }
        static void Num(double v, List<string> t) => t.Add(RhinoMath.F(v));

        static void Put(GeometryBase g, List<string> t)
        {
            t.Add(g.GetType().Name);
            switch (g)
            {
                case Geometry.Point p: Pt(p.Location, t); break;
                case PointCloud pc: t.Add(pc.pts.Count.ToString()); pc.pts.ForEach(p => Pt(p, t)); break;
                case LineCurve lc: Pt(lc.Line.From, t); Pt(lc.Line.To, t); Num(lc.dom.T0, t); Num(lc.dom.T1, t); break;
                case PolylineCurve pl:
                    t.Add(pl.pts.Count.ToString());
                    for (int i = 0; i < pl.pts.Count; i++) { Pt(pl.pts[i], t); Num(pl.ts[i], t); }
                    break;
                case ArcCurve ac:
                    var pln = ac.Arc.Plane;
                    Pt(pln.Origin, t); Pt(new Point3d(pln.XAxis), t); Pt(new Point3d(pln.YAxis), t);
                    Num(ac.Arc.Radius, t); Num(ac.Arc.AngleDomain.T0, t); Num(ac.Arc.AngleDomain.T1, t); Num(ac.dom.T0, t); Num(ac.dom.T1, t);
                    break;
                case NurbsCurve nc:
                    t.Add(nc.p.ToString()); t.Add(nc.cv.Count.ToString());
                    foreach (var h in nc.cv) foreach (var v in h) Num(v, t);
                    foreach (var k in nc.U) Num(k, t);
                    break;
                case PolyCurve pc:
                    t.Add(pc.segs.Count.ToString());
                    foreach (var x in pc.ts) Num(x, t);
                    foreach (var s in pc.segs) Put(s, t);
                    break;
                case Mesh m:
                    t.Add(m.Vertices.Count.ToString()); m.Vertices.v.ForEach(p => Pt(p, t));
                    t.Add(m.Faces.Count.ToString());
                    foreach (var f in m.Faces) { t.Add(f.A.ToString()); t.Add(f.B.ToString()); t.Add(f.C.ToString()); t.Add(f.D.ToString()); }
                    break;
                // A Brep is written here only as its edge curves plus one face mesh. A Brep in a
                // Rhino 3dm file keeps its surfaces, trims and topology.
                case Brep b:
                    t.Add(b.edges.Count.ToString());
                    foreach (var e in b.edges) Put(e, t);
                    Put(b.faces, t);
                    break;
                // Geometry of any type not listed above throws NotSupportedException in this stub.
                // Rhino writes surfaces, extrusions, annotations and its other object types to
                // 3dm.
                default: throw new NotSupportedException("no text form for " + g.GetType().Name);
            }
        }

        public static GeometryBase Read(string text)
        {
            var q = new Queue<string>(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            return Get(q);
        }

        static double D(Queue<string> q) => RhinoMath.P(q.Dequeue());
        static int I(Queue<string> q) => int.Parse(q.Dequeue(), CultureInfo.InvariantCulture);
        static Point3d Pt(Queue<string> q) => new Point3d(D(q), D(q), D(q));

        static GeometryBase Get(Queue<string> q)
        {
            string type = q.Dequeue();
            int n;
            switch (type)
            {
                case "Point": return new Geometry.Point(Pt(q));
                case "PointCloud": n = I(q); return new PointCloud(Enumerable.Range(0, n).Select(_ => Pt(q)).ToList());
                case "LineCurve": { var a = Pt(q); var b = Pt(q); return new LineCurve(new Line(a, b), new Interval(D(q), D(q))); }
                case "PolylineCurve":
                    {
                        n = I(q); var p = new List<Point3d>(); var ts = new List<double>();
                        for (int i = 0; i < n; i++) { p.Add(Pt(q)); ts.Add(D(q)); }
                        return new PolylineCurve(p, ts);
                    }
                case "ArcCurve":
                    {
                        var o = Pt(q); var x = new Vector3d(Pt(q)); var y = new Vector3d(Pt(q));
                        var pl = new Plane { Origin = o, XAxis = x, YAxis = y, ZAxis = Vector3d.CrossProduct(x, y) };
                        double r = D(q);
                        var arc = new Arc(pl, r, new Interval(D(q), D(q)));
                        return new ArcCurve(arc, new Interval(D(q), D(q)));
                    }
                case "NurbsCurve":
                    {
                        int deg = I(q); n = I(q);
                        var cv = Enumerable.Range(0, n).Select(_ => new[] { D(q), D(q), D(q), D(q) }).ToList();
                        var u = Enumerable.Range(0, n + deg + 1).Select(_ => D(q)).ToList();
                        return new NurbsCurve(deg, cv, u);
                    }
                case "PolyCurve":
                    {
                        n = I(q);
                        var pc = new PolyCurve { ts = Enumerable.Range(0, n + 1).Select(_ => D(q)).ToList() };
                        for (int i = 0; i < n; i++) pc.segs.Add((Curve)Get(q));
                        return pc;
                    }
                case "Mesh":
                    {
                        var m = new Mesh();
                        n = I(q); for (int i = 0; i < n; i++) m.Vertices.Add(Pt(q));
                        n = I(q); for (int i = 0; i < n; i++) m.Faces.AddFace(I(q), I(q), I(q), I(q));
                        return m;
                    }
                case "Brep":
                    {
                        var b = new Brep();
                        n = I(q); for (int i = 0; i < n; i++) b.edges.Add((Curve)Get(q));
                        b.faces = (Mesh)Get(q);
                        return b;
                    }
                default: throw new InvalidDataException("unknown geometry " + type);
            }
        }
    }
}
