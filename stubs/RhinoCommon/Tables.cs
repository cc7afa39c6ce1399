// Stand-in for RhinoCommon (Rhino's SDK): the document tables (objects, layers, groups, linetypes, render
// materials) and the layer, group, linetype and material records. Kept plain: tables are lists; records taken
// from a table are the live ones (changing them changes the document); no undo, events or deletion records
// except the objects' deleted flag. Lookups follow their callers: FindName gives null for a missing layer or
// group and a linetype with Index -1 for a missing linetype; Layers[-1] is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Render;

namespace Rhino.DocObjects
{
    public class Layer
    {
        internal Tables.LayerTable table;
        public int Index { get; internal set; } = -1;
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public string Name { get; set; } = "";
        public Guid ParentLayerId { get; set; }
        public Color Color { get; set; } = Color.Black;
        public Color PlotColor { get; set; } = Color.Black;
        public double PlotWeight { get; set; }
        public bool IsLocked { get; set; }
        public bool IsVisible { get; set; } = true;
        /// <summary>-1: continuous.</summary>
        public int LinetypeIndex { get; set; } = -1;
        public RenderMaterial RenderMaterial { get; set; }
        /// <summary>Names from the root down, joined by "::" (built from ParentLayerId).</summary>
        public string FullPath
        {
            get
            {
                var parent = table?.FindId(ParentLayerId);
                return parent == null || parent == this ? Name : parent.FullPath + "::" + Name;
            }
        }
    }

    public class Group
    {
        public int Index { get; internal set; }
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public string Name { get; set; }
    }

    /// <summary>A dash pattern: positive segment lengths are dashes, negative ones gaps.</summary>
    public class Linetype
    {
        internal List<double> segments = new List<double>();
        public int Index { get; internal set; } = -1;
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public string Name { get; set; } = "";
        /// <summary>Continuous: no segments.</summary>
        public void Default() { Name = "Continuous"; segments.Clear(); }
        public bool SetSegments(IEnumerable<double> segments)
        {
            var s = segments.ToList();
            if (s.Any(x => x == 0 || double.IsNaN(x))) return false;
            this.segments = s;
            return true;
        }
        public int SegmentCount => segments.Count;
        public void GetSegment(int index, out double length, out bool isSolid) { length = Math.Abs(segments[index]); isSolid = segments[index] > 0; }
        /// <summary>
        /// Writes nothing back and only reports whether the linetype has a table index, where Rhino
        /// stores the changed record in the document's table. Records taken from this stub's table
        /// are the live ones, so their edits already show, but edits to a linetype that was passed
        /// to Add do not reach the copy in the table.
        /// </summary>
        public bool CommitChanges() => Index >= 0;
        internal Linetype Copy() => new Linetype { segments = new List<double>(segments), Name = Name, Id = Id };
    }

    public class PhysicallyBasedMaterial
    {
        public Color4f BaseColor { get; set; } = new Color4f(Color.White);
        public double Opacity { get; set; } = 1;
        public double Roughness { get; set; }
        public double Metallic { get; set; }
        public Color4f Emission { get; set; } = new Color4f(Color.Black);
        internal PhysicallyBasedMaterial Copy() => (PhysicallyBasedMaterial)MemberwiseClone();
    }

    public class Material
    {
        public Material() { }
        public Material(Material source)
        {
            Name = source.Name; DiffuseColor = source.DiffuseColor; EmissionColor = source.EmissionColor;
            Transparency = source.Transparency; pbr = source.pbr?.Copy();
        }
        PhysicallyBasedMaterial pbr;
        public string Name { get; set; } = "";
        public Color DiffuseColor { get; set; } = Color.FromArgb(255, 255, 255);
        public Color EmissionColor { get; set; } = Color.Black;
        public double Transparency { get; set; }
        /// <summary>The PBR values (null until ToPhysicallyBased).</summary>
        public PhysicallyBasedMaterial PhysicallyBased => pbr;
        /// <summary>Adds PBR values seeded from the plain ones.</summary>
        public void ToPhysicallyBased()
        {
            if (pbr == null) pbr = new PhysicallyBasedMaterial { BaseColor = new Color4f(DiffuseColor), Opacity = 1 - Transparency, Emission = new Color4f(EmissionColor) };
        }
        public RenderMaterial RenderMaterial => RenderMaterial.FromMaterial(this, null);
    }
}

namespace Rhino.Render
{
    public abstract class RenderTexture
    {
        public enum TextureGeneration { Allow = 0, Skip = 2 }
    }

    public class RenderMaterial
    {
        internal Material material;
        public string Name { get; set; }
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public static RenderMaterial FromMaterial(Material material, RhinoDoc doc) =>
            new RenderMaterial { material = new Material(material), Name = material.Name };
        public Material ToMaterial(RenderTexture.TextureGeneration tg) => new Material(material) { Name = Name };
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        readonly RhinoDoc doc;
        internal readonly List<RhinoObject> list = new List<RhinoObject>();
        internal ObjectTable(RhinoDoc document) { doc = document; }
        IEnumerable<RhinoObject> Live => list.Where(o => !o.IsDeleted);
        public int Count => Live.Count();
        public IEnumerator<RhinoObject> GetEnumerator() => Live.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public RhinoObject FindId(Guid id) => Live.FirstOrDefault(o => o.Id == id);

        /// <summary>Adds a copy of the geometry with a copy of the attributes (a new id when theirs is empty or taken).</summary>
        internal Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null) return Guid.Empty;
            var a = (attributes ?? doc.CreateDefaultAttributes()).Duplicate();
            if (a.ObjectId == Guid.Empty || FindId(a.ObjectId) != null) a.ObjectId = Guid.NewGuid();
            list.Add(new RhinoObject(geometry.Duplicate(), a));
            return a.ObjectId;
        }

        public Guid AddPoint(Point3d point, ObjectAttributes attributes) => Add(new Geometry.Point(point), attributes);
        public Guid AddPointCloud(PointCloud cloud, ObjectAttributes attributes) => Add(cloud, attributes);
        public Guid AddLine(Line line, ObjectAttributes attributes) => Add(new LineCurve(line), attributes);
        public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) => Add(new PolylineCurve(points), attributes);
        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);
        public Guid AddCircle(Circle circle, ObjectAttributes attributes) => Add(new ArcCurve(circle), attributes);
        public Guid AddArc(Arc arc, ObjectAttributes attributes) => Add(new ArcCurve(arc), attributes);
        public Guid AddEllipse(Ellipse ellipse, ObjectAttributes attributes) => Add(ellipse.ToNurbsCurve(), attributes);
        public Guid AddRectangle(Rectangle3d rectangle, ObjectAttributes attributes) => Add(new PolylineCurve(rectangle.ToPolyline()), attributes);
        public Guid AddBox(Box box, ObjectAttributes attributes) => Add(Brep.CreateFromBox(box), attributes);
        public Guid AddSphere(Sphere sphere, ObjectAttributes attributes) => Add(Brep.CreateFromSphere(sphere), attributes);
        public Guid AddBrep(Brep brep, ObjectAttributes attributes) => Add(brep, attributes);
        public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) => Add(mesh, attributes);
        public Guid AddSurface(Surface surface, ObjectAttributes attributes) => Add(surface, attributes);
        public Guid AddExtrusion(Extrusion extrusion, ObjectAttributes attributes) => Add(extrusion, attributes);
        public Guid AddSubD(SubD subD, ObjectAttributes attributes) => Add(subD, attributes);

        public RhinoObject[] GetObjectList(ObjectType typeFilter) => Live.Where(o => (o.ObjectType & typeFilter) != 0).ToArray();
        /// <summary>
        /// Both flags are ignored: every selected object that is not deleted is returned, where
        /// Rhino leaves selected lights and grips out unless these flags ask for them.
        /// </summary>
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => Live.Where(o => o.selected).ToList();

        public int Select(IEnumerable<Guid> objectIds, bool select)
        {
            int n = 0;
            foreach (var id in objectIds) { var o = FindId(id); if (o != null) { o.selected = select; n++; } }
            return n;
        }
        public int UnselectAll() { int n = 0; foreach (var o in Live.Where(o => o.selected)) { o.selected = false; n++; } return n; }

        /// <summary>
        /// The quiet flag is ignored, since this stub reports nothing; ids that are not found are
        /// skipped and not counted.
        /// </summary>
        public int Delete(IEnumerable<Guid> objectIds, bool quiet)
        {
            int n = 0;
            foreach (var id in objectIds.ToList()) { var o = FindId(id); if (o != null) { o.IsDeleted = true; o.selected = false; n++; } }
            return n;
        }

        /// <summary>Gives the object a copy of the attributes, keeping its id.</summary>
        public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet)
        {
            var o = FindId(objectId);
            if (o == null || newAttributes == null) return false;
            var a = newAttributes.Duplicate();
            a.ObjectId = o.Id;
            o.Attributes = a;
            return true;
        }
    }

    public class LayerTable : IEnumerable<Layer>
    {
        internal readonly List<Layer> list = new List<Layer>();
        internal LayerTable() { }
        public int Count => list.Count;
        public Layer this[int index] => index >= 0 && index < list.Count ? list[index] : null;
        public IEnumerator<Layer> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public int CurrentLayerIndex { get; set; }

        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });
        /// <summary>Adds a copy of the layer at the end of the table.</summary>
        public int Add(Layer layer)
        {
            var l = new Layer
            {
                Name = layer.Name, ParentLayerId = layer.ParentLayerId, Color = layer.Color, PlotColor = layer.PlotColor, PlotWeight = layer.PlotWeight,
                IsLocked = layer.IsLocked, IsVisible = layer.IsVisible, RenderMaterial = layer.RenderMaterial, Index = list.Count, table = this
            };
            if (FindId(layer.Id) == null) l.Id = layer.Id;
            list.Add(l);
            return l.Index;
        }
        public Layer FindIndex(int index) => this[index];
        public Layer FindId(Guid id) => id == Guid.Empty ? null : list.FirstOrDefault(l => l.Id == id);
        /// <summary>First layer with this (short) name, or null.</summary>
        public Layer FindName(string layerName) => list.FirstOrDefault(l => l.Name == layerName);
        /// <summary>Index of the layer with this full path ("Parent::Child"), or notFoundReturnValue.</summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue) => list.FirstOrDefault(l => l.FullPath == layerPath)?.Index ?? notFoundReturnValue;
    }

    public class GroupTable : IEnumerable<Group>
    {
        internal readonly List<Group> list = new List<Group>();
        public int Count => list.Count;
        public IEnumerator<Group> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public int Add(string groupName) { list.Add(new Group { Name = groupName, Index = list.Count }); return list.Count - 1; }
        public Group FindName(string groupName) => list.FirstOrDefault(g => g.Name == groupName);
        public Group FindIndex(int groupIndex) => groupIndex >= 0 && groupIndex < list.Count ? list[groupIndex] : null;
        public string GroupName(int groupIndex) => FindIndex(groupIndex)?.Name;
        /// <summary>The names, or null when there are no groups.</summary>
        public string[] GroupNames(bool ignoreDeletedGroups) => list.Count == 0 ? null : list.Select(g => g.Name).ToArray();
    }

    public class LinetypeTable : IEnumerable<Linetype>
    {
        internal readonly List<Linetype> list = new List<Linetype>();
        public IEnumerator<Linetype> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>Adds a copy; gives its index, or -1 when the name is taken.</summary>
        public int Add(Linetype linetype)
        {
            if (linetype == null || FindName(linetype.Name).Index >= 0) return -1;
            var l = linetype.Copy();
            if (list.Any(x => x.Id == l.Id)) l.Id = Guid.NewGuid();
            l.Index = list.Count;
            list.Add(l);
            return l.Index;
        }
        public Linetype FindIndex(int index) => index >= 0 && index < list.Count ? list[index] : null;
        /// <summary>The linetype with this name, or a new one (Index -1) when there is none.</summary>
        public Linetype FindName(string name) => list.FirstOrDefault(l => l.Name == name) ?? new Linetype { Name = name };
    }

    public class RenderMaterialTable : IEnumerable<RenderMaterial>
    {
        internal readonly List<RenderMaterial> list = new List<RenderMaterial>();
        public IEnumerator<RenderMaterial> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public bool Add(RenderMaterial material)
        {
            if (material == null || list.Contains(material)) return false;
            list.Add(material);
            return true;
        }
    }
}
