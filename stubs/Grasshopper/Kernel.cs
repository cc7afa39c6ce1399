// Stand-in for Grasshopper (McNeel's visual programming host in Rhino): the kernel. Document objects, components
// and their solution cycle (longest list over item inputs, whole list for list inputs, whole tree for tree
// inputs), the document that solves its expired objects in order, data access, runtime messages, context menus,
// preview arguments and plug-in loading (assembly info, priority load, the component server).
// Kept plain: no canvas, no undo, no threading; the host (example/) places, wires and draws the objects.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper
{
    public static class Instances
    {
        public static Kernel.GH_ComponentServer ComponentServer { get; } = new Kernel.GH_ComponentServer();
    }

    public static class CentralSettings
    {
        public static bool PreviewMeshEdges { get; set; } = true;
    }
}

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }
    /// <summary>
    /// This stub's GH_Exposure ends at septenary; Grasshopper's also has an obscure flag.
    /// </summary>
    [Flags] public enum GH_Exposure { hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32, senary = 64, septenary = 128 }
    public enum GH_RuntimeMessageLevel { Blank = 0, Remark = 1, Warning = 10, Error = 20 }
    public enum GH_LoadingInstruction { Proceed, Abort }

    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => "";
        public virtual Bitmap Icon => null;
        public virtual string Description => "";
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => "";
        public virtual string AuthorContact => "";
        public virtual string AssemblyVersion => "";
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public class GH_ComponentServer
    {
        readonly Dictionary<string, Bitmap> icons = new Dictionary<string, Bitmap>();
        readonly Dictionary<string, char> symbols = new Dictionary<string, char>();
        public void AddCategoryIcon(string category, Bitmap icon) => icons[category] = icon;
        public void AddCategorySymbolName(string category, char symbol) => symbols[category] = symbol;
        public Bitmap GetCategoryIcon(string category) => icons.TryGetValue(category, out var b) ? b : null;
        public char GetCategorySymbolName(string category) => symbols.TryGetValue(category, out var c) ? c : '\0';
    }

    public interface IGH_Attributes
    {
        bool Selected { get; set; }
        IGH_DocumentObject DocObject { get; }
        void AppendToAttributeTree(List<IGH_Attributes> attributes);
    }

    /// <summary>An object's attributes; a component's tree holds its own and those of its parameters.</summary>
    public class GH_Attributes : IGH_Attributes
    {
        public GH_Attributes(IGH_DocumentObject owner) { DocObject = owner; }
        public bool Selected { get; set; }
        public IGH_DocumentObject DocObject { get; }
        public void AppendToAttributeTree(List<IGH_Attributes> attributes)
        {
            attributes.Add(this);
            if (DocObject is GH_Component c)
                foreach (var p in c.Params.Input.Concat(c.Params.Output)) p.Attributes.AppendToAttributeTree(attributes);
        }
    }

    public interface IGH_DocumentObject
    {
        string Name { get; set; }
        string NickName { get; set; }
        IGH_Attributes Attributes { get; }
        GH_Document OnPingDocument();
        void AddedToDocument(GH_Document document);
        void ExpireSolution(bool recompute);
    }

    public abstract class GH_DocumentObject : IGH_DocumentObject, GH_ISerializable
    {
        internal GH_Document document;
        internal GH_DocumentObject owner;   // the component of a component's parameter
        internal bool expired = true;
        readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_DocumentObject() { Attributes = new GH_Attributes(this); }

        public string Name { get; set; } = "";
        public string NickName { get; set; } = "";
        public string Description { get; set; } = "";
        public string Category { get; set; } = "";
        public string SubCategory { get; set; } = "";
        public abstract Guid ComponentGuid { get; }
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;
        public IGH_Attributes Attributes { get; }
        public bool Locked { get; set; }

        public virtual GH_Document OnPingDocument() => owner != null ? owner.OnPingDocument() : document;
        public virtual void AddedToDocument(GH_Document document) { }

        /// <summary>Expires this object and everything downstream; with recompute its document solves again.</summary>
        public virtual void ExpireSolution(bool recompute)
        {
            (owner ?? this).Expire();
            if (recompute) OnPingDocument()?.NewSolution(false);
        }
        internal void Expire()
        {
            expired = true;
            foreach (var output in Outputs())
                foreach (var r in output.Recipients.Cast<GH_DocumentObject>()) (r.owner ?? r).Expire();
        }
        internal abstract IEnumerable<IGH_Param> Outputs();
        internal abstract IEnumerable<IGH_Param> Inputs();
        internal abstract void Solve();
        internal void Compute()
        {
            // Locked is never checked, so a locked object still solves here, whereas Grasshopper
            // does not solve a locked (disabled) object.
            if (!expired) return;
            expired = false;
            foreach (var i in Inputs())
                foreach (var s in i.Sources.Cast<GH_DocumentObject>()) (s.owner ?? s).Compute();
            Solve();
        }

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            // as in Grasshopper, a message given again (by another iteration) is shown once
            var message = new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text);
            if (!messages.Contains(message)) messages.Add(message);
        }
        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) => messages.Where(m => m.Key == level).Select(m => m.Value).ToList();
        public void ClearRuntimeMessages() => messages.Clear();

        /// <summary>Fills a context menu as a right click on the object does.</summary>
        public bool AppendMenuItems(ToolStripDropDown menu) { AppendAdditionalMenuItems(menu); return true; }
        public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu) { }
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click)
        {
            var item = new ToolStripMenuItem(text, null, click);
            menu.Items.Add(item);
            return item;
        }
        public static void Menu_AppendSeparator(ToolStrip menu) => menu.Items.Add(new ToolStripSeparator());

        public virtual bool Write(GH_IWriter writer)
        {
            writer.SetString("Name", Name);
            writer.SetString("NickName", NickName);
            return true;
        }
        public virtual bool Read(GH_IReader reader)
        {
            string nick = null;
            if (reader.TryGetString("NickName", ref nick)) NickName = nick;
            return true;
        }
    }

    public abstract class GH_Component : GH_DocumentObject
    {
        protected GH_Component()
        {
            Params = new GH_ComponentParamServer();
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }
        protected GH_Component(string name, string nickname, string description, string category, string subCategory) : this()
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
        }

        public GH_ComponentParamServer Params { get; }
        /// <summary>How many times SolveInstance was called in the current solution (1 in the first call).</summary>
        public int RunCount { get; private set; }
        public bool Hidden { get; set; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }
        /// <summary>
        /// An empty body here; in Grasshopper, ExpirePreview discards the cached preview and, with
        /// redraw, asks the viewports to redraw.
        /// </summary>
        public virtual void ExpirePreview(bool redraw) { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);
        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

        IEnumerable<IGH_Goo> OutputData() => Params.Output.SelectMany(p => p.VolatileData.AllData(true));
        public virtual BoundingBox ClippingBox
        {
            get
            {
                var box = BoundingBox.Empty;
                foreach (var g in OutputData().OfType<IGH_GeometricGoo>()) box.Union(g.Boundingbox);
                return box;
            }
        }
        /// <summary>Previews the geometry in the outputs, in the preview colour (or the selection colour).</summary>
        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
            var wire = new GH_PreviewWireArgs(args.Viewport, args.Display, Attributes.Selected ? args.WireColour_Selected : args.WireColour, args.DefaultCurveThickness);
            foreach (var g in OutputData().OfType<IGH_PreviewData>()) g.DrawViewportWires(wire);
        }
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            var mesh = new GH_PreviewMeshArgs(args.Viewport, args.Display, Attributes.Selected ? args.ShadeMaterial_Selected : args.ShadeMaterial, args.MeshingParameters);
            foreach (var g in OutputData().OfType<IGH_PreviewData>()) g.DrawViewportMeshes(mesh);
        }
        public virtual bool IsBakeCapable => OutputData().OfType<IGH_BakeAwareData>().Any();
        public virtual void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
        {
            foreach (var g in OutputData().OfType<IGH_BakeAwareData>())
                if (g.BakeGeometry(doc, att ?? doc.CreateDefaultAttributes(), out Guid id)) obj_ids.Add(id);
        }

        internal override IEnumerable<IGH_Param> Inputs() => Params.Input;
        internal override IEnumerable<IGH_Param> Outputs() => Params.Output;

        /// <summary>One solution: collect the inputs, then Before, SolveInstance per iteration, After.</summary>
        internal override void Solve()
        {
            ClearRuntimeMessages();
            RunCount = 0;
            foreach (var p in Params.Input) p.CollectData();
            foreach (var p in Params.Output) p.ClearData();
            var missing = Params.Input.Where(p => !p.Optional && p.VolatileData.DataCount == 0).ToList();
            foreach (var p in missing) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter " + p.NickName + " failed to collect data");
            if (missing.Count > 0) return;
            var da = new GH_DataAccess(this);
            try
            {
                BeforeSolveInstance();
                var lists = Params.Input.Where(p => p.Access != GH_ParamAccess.tree).ToList();
                int branches = Math.Max(1, lists.Select(p => p.VolatileData.PathCount).DefaultIfEmpty(0).Max());
                for (int b = 0; b < branches; b++)
                {
                    var lead = lists.FirstOrDefault(p => p.VolatileData.PathCount > b);
                    da.path = lead != null ? lead.VolatileData.get_Path(b) : new GH_Path(0);
                    da.branch = b;
                    da.count = Math.Max(1, lists.Where(p => p.Access == GH_ParamAccess.item).Select(p => GH_DataAccess.Branch(p, b)?.Count ?? 0).DefaultIfEmpty(0).Max());
                    for (da.item = 0; da.item < da.count; da.item++)
                    {
                        RunCount++;
                        try { SolveInstance(da); }
                        catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message); }
                        da.Iteration++;
                    }
                }
                AfterSolveInstance();
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message); }
        }

        public abstract class GH_ParamManager
        {
            readonly GH_Component component;
            readonly List<IGH_Param> list;
            internal GH_ParamManager(GH_Component c, List<IGH_Param> l) { component = c; list = l; }
            public IGH_Param this[int index] => list[index];
            public int AddParameter(IGH_Param parameter, string name, string nickname, string description, GH_ParamAccess access)
            {
                parameter.Name = name; parameter.NickName = nickname; parameter.Access = access;
                var p = (GH_DocumentObject)parameter;
                p.Description = description; p.owner = component;
                list.Add(parameter);
                return list.Count - 1;
            }
            int Add<P>(string n, string nn, string d, GH_ParamAccess a, object[] def) where P : IGH_Param, new()
            {
                var p = new P();
                if (def != null && def.Length > 0 && def[0] != null) ((IGH_PersistentParam)p).SetPersistentData(def);
                return AddParameter(p, n, nn, d, a);
            }
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, params string[] def) => Add<Param_String>(name, nickname, description, access, def);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Number>(name, nickname, description, access, null);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Integer>(name, nickname, description, access, null);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int def) => Add<Param_Integer>(name, nickname, description, access, new object[] { def });
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Boolean>(name, nickname, description, access, null);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool def) => Add<Param_Boolean>(name, nickname, description, access, new object[] { def });
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Colour>(name, nickname, description, access, null);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, Color def) => Add<Param_Colour>(name, nickname, description, access, new object[] { def });
            public int AddTimeParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Time>(name, nickname, description, access, null);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_GenericObject>(name, nickname, description, access, null);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Geometry>(name, nickname, description, access, null);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => Add<Param_Mesh>(name, nickname, description, access, null);
        }
        public class GH_InputParamManager : GH_ParamManager { internal GH_InputParamManager(GH_Component c) : base(c, c.Params.Input) { } }
        public class GH_OutputParamManager : GH_ParamManager { internal GH_OutputParamManager(GH_Component c) : base(c, c.Params.Output) { } }
    }

    public class GH_ComponentParamServer
    {
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
    }

    public interface IGH_DataAccess
    {
        int Iteration { get; }
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetDataList(int index, System.Collections.IEnumerable data);
        bool SetDataTree(int index, IGH_Structure tree);
    }

    /// <summary>One iteration's view of the inputs (branch, item) and where its outputs go.</summary>
    class GH_DataAccess : IGH_DataAccess
    {
        readonly GH_Component c;
        internal int branch, item, count;
        internal GH_Path path;
        public GH_DataAccess(GH_Component component) { c = component; }
        public int Iteration { get; internal set; }

        internal static System.Collections.IList Branch(IGH_Param p, int b)
        {
            var s = p.VolatileData;
            return s.PathCount == 0 ? null : s.get_Branch(Math.Min(b, s.PathCount - 1));
        }
        bool Cast<T>(IGH_Goo goo, out T value)
        {
            if (GH_Convert.CastGoo(goo, out value)) return true;
            if (goo != null) c.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data conversion failed from " + goo.TypeName + " to " + typeof(T).Name);
            return false;
        }
        public bool GetData<T>(int index, ref T destination)
        {
            var br = Branch(c.Params.Input[index], branch);
            if (br == null || br.Count == 0) return false;
            if (!Cast(br[Math.Min(item, br.Count - 1)] as IGH_Goo, out T v)) return false;
            destination = v;
            return true;
        }
        public bool GetDataList<T>(int index, List<T> list)
        {
            var br = Branch(c.Params.Input[index], branch);
            if (br == null || br.Count == 0) return false;
            foreach (IGH_Goo g in br) if (Cast(g, out T v)) list.Add(v);
            return true;
        }
        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            var s = c.Params.Input[index].VolatileData;
            for (int i = 0; i < s.PathCount; i++)
            {
                var b = tree.EnsurePath(s.get_Path(i));
                foreach (IGH_Goo g in s.get_Branch(i)) if (Cast(g, out T v)) b.Add(v);
            }
            return true;
        }
        GH_Path OutPath(IGH_Param p) => p.Access != GH_ParamAccess.item && count > 1 ? path.AppendElement(item) : path;
        public bool SetData(int index, object data)
        {
            var p = c.Params.Output[index];
            ((IGH_ParamData)p).AddData(OutPath(p), data);
            return true;
        }
        public bool SetDataList(int index, System.Collections.IEnumerable data)
        {
            var p = c.Params.Output[index];
            var at = OutPath(p);
            ((IGH_ParamData)p).AddData(at, null, false);
            if (data != null) foreach (var d in data) ((IGH_ParamData)p).AddData(at, d);
            return true;
        }
        public bool SetDataTree(int index, IGH_Structure tree)
        {
            var p = c.Params.Output[index];
            for (int i = 0; i < tree.PathCount; i++)
            {
                ((IGH_ParamData)p).AddData(tree.get_Path(i), null, false);
                foreach (var d in tree.get_Branch(i)) ((IGH_ParamData)p).AddData(tree.get_Path(i), d);
            }
            return true;
        }
    }

    /// <summary>The canvas: its objects in the order they were added, solved in that order (sources first).</summary>
    public class GH_Document
    {
        readonly List<IGH_DocumentObject> objects = new List<IGH_DocumentObject>();
        bool solving, again;
        public IList<IGH_DocumentObject> Objects => objects.AsReadOnly();
        public string FilePath { get; set; }

        public bool AddObject(IGH_DocumentObject obj, bool update)
        {
            objects.Add(obj);
            ((GH_DocumentObject)obj).document = this;
            ((GH_DocumentObject)obj).expired = true;
            obj.AddedToDocument(this);
            if (update) NewSolution(false);
            return true;
        }

        /// <summary>Solves every expired object; a solution asked for while solving runs right after this one.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (expireAllObjects) foreach (GH_DocumentObject o in objects) o.expired = true;
            if (solving) { again = true; return; }
            solving = true;
            try
            {
                do
                {
                    again = false;
                    foreach (GH_DocumentObject o in objects.ToList()) o.Compute();
                } while (again);
            }
            finally { solving = false; }
        }

        /// <summary>
        /// Always false in this stub; in Grasshopper it tells whether the given pipeline draws
        /// render meshes.
        /// </summary>
        public bool IsRenderMeshPipelineViewport(DisplayPipeline pipeline) => false;
    }

    public interface IGH_PreviewArgs
    {
        GH_Document Document { get; }
        RhinoViewport Viewport { get; }
        DisplayPipeline Display { get; }
        int DefaultCurveThickness { get; }
        Color WireColour { get; }
        Color WireColour_Selected { get; }
        DisplayMaterial ShadeMaterial { get; }
        DisplayMaterial ShadeMaterial_Selected { get; }
        MeshingParameters MeshingParameters { get; }
    }

    /// <summary>What a redraw hands each previewing object: Grasshopper's default preview colours and thickness.</summary>
    public class GH_PreviewArgs : IGH_PreviewArgs
    {
        public GH_PreviewArgs(GH_Document document, DisplayPipeline display, RhinoViewport viewport)
        {
            Document = document; Display = display; Viewport = viewport;
        }
        public GH_Document Document { get; }
        public RhinoViewport Viewport { get; }
        public DisplayPipeline Display { get; }
        public int DefaultCurveThickness => 2;
        public Color WireColour => Color.FromArgb(150, 0, 0);
        public Color WireColour_Selected => Color.FromArgb(20, 200, 20);
        public DisplayMaterial ShadeMaterial => new DisplayMaterial(Color.FromArgb(150, 0, 0), 0.5);
        public DisplayMaterial ShadeMaterial_Selected => new DisplayMaterial(Color.FromArgb(20, 200, 20), 0.5);
        public MeshingParameters MeshingParameters { get; } = new MeshingParameters();
    }

    public class GH_PreviewWireArgs
    {
        /// <summary>
        /// The viewport argument is dropped, so unlike Grasshopper's class there is no Viewport
        /// property.
        /// </summary>
        public GH_PreviewWireArgs(RhinoViewport viewport, DisplayPipeline pipeline, Color colour, int thickness)
        {
            Pipeline = pipeline; Color = colour; Thickness = thickness;
        }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs
    {
        /// <summary>
        /// The viewport and meshing arguments are dropped, so unlike Grasshopper's class there are
        /// no Viewport or MeshingParameters properties.
        /// </summary>
        public GH_PreviewMeshArgs(RhinoViewport viewport, DisplayPipeline pipeline, DisplayMaterial material, MeshingParameters meshing)
        {
            Pipeline = pipeline; Material = material;
        }
        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public interface IGH_BakeAwareData
    {
        bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid);
    }

    /// <summary>What a render-aware object pushes into the render pipeline: geometry with its material.</summary>
    public class GH_RenderArgs
    {
        public List<KeyValuePair<IGH_PreviewData, DisplayMaterial>> Geometry { get; } = new List<KeyValuePair<IGH_PreviewData, DisplayMaterial>>();
    }
}
