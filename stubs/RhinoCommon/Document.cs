// Stand-in for RhinoCommon (Rhino's SDK): the document (RhinoDoc), its objects and their attributes.
// Kept plain: one in-memory document model; ActiveDoc is whatever Create/Open made last (the host's part);
// attributes hold real values (user strings, user dictionary, groups, colours, plot weight, linetype,
// material) and Duplicate() copies them all. Files: see FileIO.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public class RhinoDoc
    {
        /// <summary>The open document: set by Create and Open (or directly by the host).</summary>
        public static RhinoDoc ActiveDoc { get; set; }

        public ObjectTable Objects { get; }
        public LayerTable Layers { get; }
        public GroupTable Groups { get; }
        public LinetypeTable Linetypes { get; }
        public RenderMaterialTable RenderMaterials { get; }
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = RhinoMath.ToRadians(1);
        public string Path { get; internal set; }

        internal RhinoDoc(bool withDefaultLayer)
        {
            Objects = new ObjectTable(this);
            Layers = new LayerTable();
            Groups = new GroupTable();
            Linetypes = new LinetypeTable();
            RenderMaterials = new RenderMaterialTable();
            if (withDefaultLayer) Layers.Add("Default", Color.Black);
        }

        /// <summary>A new document with one layer "Default"; it becomes the active document.</summary>
        public static RhinoDoc Create(string modelTemplateFileName) => ActiveDoc = new RhinoDoc(true);

        /// <summary>A new document that is not shown (nor made active).</summary>
        public static RhinoDoc CreateHeadless(string file3dmTemplatePath) => new RhinoDoc(true);

        /// <summary>Reads a document file (FileIO.cs form); it becomes the active document. Null (and the active
        /// document kept) when the file is missing or not in that form.</summary>
        public static RhinoDoc Open(string filePath, out bool wasAlreadyOpen)
        {
            wasAlreadyOpen = ActiveDoc != null && ActiveDoc.Path == filePath;
            var doc = new RhinoDoc(false);
            if (!FileIO.DocumentText.Read(doc, filePath)) return null;
            doc.Path = filePath;
            return ActiveDoc = doc;
        }

        public ObjectAttributes CreateDefaultAttributes() => new ObjectAttributes { LayerIndex = Layers.CurrentLayerIndex };

        public bool Write3dmFile(string path, FileIO.FileWriteOptions options) => FileIO.DocumentText.Write(this, path, options?.FileVersion ?? 7);

        /// <summary>Writes the document in the one plain form, whatever the extension; false when it cannot.</summary>
        public bool Export(string filePath) => FileIO.DocumentText.Write(this, filePath, 7);

        /// <summary>Adds the file's tables (merged by name and full path) and objects to this document.</summary>
        public bool Import(string filePath) => FileIO.DocumentText.Read(this, filePath);

        /// <summary>
        /// This empty body frees nothing, while RhinoCommon's Dispose releases the document, such
        /// as one made by CreateHeadless.
        /// </summary>
        public void Dispose() { }
    }
}

namespace Rhino.Collections
{
    /// <summary>Named values of plain types (string, number, bool, colour, Guid...).</summary>
    public class ArchivableDictionary
    {
        internal readonly Dictionary<string, object> items = new Dictionary<string, object>();
        public object this[string key] { get => items[key]; set => items[key] = value; }
        public bool ContainsKey(string key) => items.ContainsKey(key);
        public void Set(string key, string val) => items[key] = val;
        public void Set(string key, double val) => items[key] = val;
        public void Set(string key, bool val) => items[key] = val;
        public void Set(string key, Color val) => items[key] = val;
        public bool TryGetValue(string key, out object value) => items.TryGetValue(key, out value);
        bool TryGet<T>(string key, out T value)
        {
            if (items.TryGetValue(key, out var o) && o is T t) { value = t; return true; }
            value = default(T);
            return false;
        }
        public bool TryGetString(string key, out string value) => TryGet(key, out value);
        public bool TryGetDouble(string key, out double value) => TryGet(key, out value);
        public bool TryGetBool(string key, out bool value) => TryGet(key, out value);
        /// <summary>Copies every entry of source into this dictionary (same keys are replaced).</summary>
        public bool AddContentsFrom(ArchivableDictionary source)
        {
            if (source == null) return false;
            foreach (var kv in source.items) items[kv.Key] = kv.Value;
            return true;
        }
    }
}

namespace Rhino.DocObjects.Custom
{
    public abstract class UserData
    {
    }

    public class UserDataList : IEnumerable<UserData>
    {
        readonly List<UserData> items = new List<UserData>();
        public bool Add(UserData userdata) { if (userdata == null || items.Contains(userdata)) return false; items.Add(userdata); return true; }
        public IEnumerator<UserData> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint
    {
        Point = 1, PointCloud = 2, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20,
        SubD = 0x40000, Extrusion = 0x40000000, AnyObject = 0xFFFFFFFF
    }
    public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1 }
    public enum ObjectPlotColorSource { PlotColorFromLayer = 0, PlotColorFromObject = 1 }
    public enum ObjectPlotWeightSource { PlotWeightFromLayer = 0, PlotWeightFromObject = 1 }
    public enum ObjectLinetypeSource { LinetypeFromLayer = 0, LinetypeFromObject = 1 }
    public enum ObjectMaterialSource { MaterialFromLayer = 0, MaterialFromObject = 1 }
    public enum ObjectMode { Normal = 0 }
    public enum ObjectDecoration { None = 0 }
    public enum ActiveSpace { ModelSpace = 1 }

    public class ObjectAttributes
    {
        internal NameValueCollection userStrings = new NameValueCollection();
        internal List<int> groups = new List<int>();

        public Guid ObjectId { get; set; }
        public string Name { get; set; } = "";
        public int LayerIndex { get; set; }
        public bool CastsShadows { get; set; } = true;
        public bool ReceivesShadows { get; set; } = true;
        public ObjectColorSource ColorSource { get; set; }
        public Color ObjectColor { get; set; } = Color.Black;
        public MeshingParameters CustomMeshingParameters { get; set; }
        public int DisplayOrder { get; set; }
        public int LinetypeIndex { get; set; } = -1;
        public ObjectLinetypeSource LinetypeSource { get; set; }
        public int MaterialIndex { get; set; } = -1;
        public ObjectMaterialSource MaterialSource { get; set; }
        public ObjectMode Mode { get; set; }
        public ObjectDecoration ObjectDecoration { get; set; }
        public Color PlotColor { get; set; } = Color.Black;
        public ObjectPlotColorSource PlotColorSource { get; set; }
        public double PlotWeight { get; set; }
        public ObjectPlotWeightSource PlotWeightSource { get; set; }
        public ActiveSpace Space { get; set; } = ActiveSpace.ModelSpace;
        public string Url { get; set; } = "";
        public Guid ViewportId { get; set; }
        public bool Visible { get; set; } = true;
        public int WireDensity { get; set; } = 1;
        public Custom.UserDataList UserData { get; private set; } = new Custom.UserDataList();
        public ArchivableDictionary UserDictionary { get; private set; } = new ArchivableDictionary();

        Render.RenderMaterial renderMaterial;
        /// <summary>Setting it makes the object take its material from itself.</summary>
        public Render.RenderMaterial RenderMaterial
        {
            get => renderMaterial;
            set { renderMaterial = value; if (value != null) MaterialSource = ObjectMaterialSource.MaterialFromObject; }
        }

        /// <summary>A copy of the user strings (its Keys are strings, as the toolbox's callers use them).</summary>
        public UserStringCollection GetUserStrings() { var c = new UserStringCollection(); c.Add(userStrings); return c; }
        public string GetUserString(string key) => userStrings[key];
        public bool SetUserString(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) return false;
            if (value == null) userStrings.Remove(key); else userStrings[key] = value;
            return true;
        }

        public int GroupCount => groups.Count;
        public int[] GetGroupList() => groups.ToArray();
        public void AddToGroup(int groupIndex) { if (groupIndex >= 0 && !groups.Contains(groupIndex)) groups.Add(groupIndex); }

        /// <summary>A plain ObjectAttributes (even from a derived instance) with copies of every value.</summary>
        public ObjectAttributes Duplicate()
        {
            var a = new ObjectAttributes();
            foreach (var f in typeof(ObjectAttributes).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                f.SetValue(a, f.GetValue(this));
            a.userStrings = new NameValueCollection(userStrings);
            a.groups = new List<int>(groups);
            a.UserDictionary = new ArchivableDictionary();
            a.UserDictionary.AddContentsFrom(UserDictionary);
            a.UserData = new Custom.UserDataList();
            foreach (var d in UserData) a.UserData.Add(d);
            return a;
        }
    }

    public class UserStringCollection : NameValueCollection
    {
        public new string[] Keys => AllKeys;
    }

    public class RhinoObject
    {
        internal bool selected;
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry; Attributes = attributes;
        }
        public Guid Id => Attributes.ObjectId;
        public GeometryBase Geometry { get; internal set; }
        public ObjectAttributes Attributes { get; set; }
        public ObjectType ObjectType => Geometry.ObjectType;
        public bool IsDeleted { get; internal set; }
        /// <summary>Attributes are live here: changes are already in the document.</summary>
        public bool CommitChanges() => !IsDeleted;

        /// <summary>References to the objects that have a render mesh (every Brep carries its face mesh).</summary>
        public static ObjRef[] GetRenderMeshes(IEnumerable<RhinoObject> rhinoObjects, bool okToCreate, bool returnAllObjects) =>
            rhinoObjects.Where(o => returnAllObjects || o.Geometry is Brep).Select(o => new ObjRef(o)).ToArray();
    }

    public class ObjRef
    {
        readonly RhinoObject obj;
        internal ObjRef(RhinoObject o) { obj = o; ObjectId = o.Id; }
        public ObjRef(RhinoDoc doc, Guid id) { ObjectId = id; obj = doc?.Objects.FindId(id); }
        public Guid ObjectId { get; }
        public RhinoObject Object() => obj;
        public GeometryBase Geometry() => obj?.Geometry;
    }
}
