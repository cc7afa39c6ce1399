// Stand-in for Grasshopper (McNeel's visual programming host in Rhino): parameters and data trees.
// A parameter holds volatile data (a tree of goo of its type) collected from its sources (wires) or, when it has
// none, from its persistent data; whatever comes in is cast to the parameter's type as Grasshopper does.
// Kept plain: no data mapping (flatten/graft), no expressions, no reversing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    public interface IGH_Param : IGH_DocumentObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        bool Hidden { get; set; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        void AddSource(IGH_Param source);
        IGH_Structure VolatileData { get; }
        void ClearData();
        void CollectData();
    }

    /// <summary>A parameter with data of its own (set in the UI, or a default value).</summary>
    public interface IGH_PersistentParam
    {
        bool SetPersistentData(params object[] values);
        bool SetPersistentData(IGH_Structure data);
    }

    interface IGH_ParamData
    {
        void AddData(GH_Path path, object data, bool add = true);
    }

    public abstract class GH_Param<T> : GH_DocumentObject, IGH_Param, IGH_ParamData where T : class, IGH_Goo
    {
        protected GH_Structure<T> m_data = new GH_Structure<T>();
        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public bool Hidden { get; set; }
        public IList<IGH_Param> Sources { get; } = new List<IGH_Param>();
        public IList<IGH_Param> Recipients { get; } = new List<IGH_Param>();
        public IGH_Structure VolatileData => m_data;
        public override Guid ComponentGuid => GetType().GUID;

        public void AddSource(IGH_Param source)
        {
            Sources.Add(source);
            source.Recipients.Add(this);
            ExpireSolution(false);
        }

        /// <summary>Casts anything to this parameter's type (null when it cannot).</summary>
        internal virtual T ToGoo(object data)
        {
            if (data is T t) return t;
            var goo = (T)Activator.CreateInstance(typeof(T));
            return goo.CastFrom(data) ? goo : null;
        }
        void IGH_ParamData.AddData(GH_Path path, object data, bool add)
        {
            var branch = m_data.EnsurePath(path);
            if (!add) return;
            var goo = data == null ? null : ToGoo(data);
            if (goo == null && data != null)
                (owner ?? this).AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data conversion failed from " + ((data as IGH_Goo)?.TypeName ?? data.GetType().Name) + " to " + typeof(T).Name.Replace("GH_", ""));
            branch.Add(goo);
        }

        public virtual void ClearData() => m_data.Clear();
        public virtual void CollectData()
        {
            m_data.Clear();
            if (Sources.Count == 0) { CollectPersistentData(); return; }
            foreach (var s in Sources) Copy(s.VolatileData);
        }
        protected virtual void CollectPersistentData() { }
        protected void Copy(IGH_Structure data)
        {
            for (int i = 0; i < data.PathCount; i++)
            {
                ((IGH_ParamData)this).AddData(data.get_Path(i), null, false);
                foreach (var d in data.get_Branch(i)) ((IGH_ParamData)this).AddData(data.get_Path(i), d);
            }
        }

        internal override IEnumerable<IGH_Param> Inputs() => new[] { this };
        internal override IEnumerable<IGH_Param> Outputs() => new[] { this };
        internal override void Solve() { ClearRuntimeMessages(); CollectData(); }
    }

    public abstract class GH_PersistentParam<T> : GH_Param<T>, IGH_PersistentParam where T : class, IGH_Goo
    {
        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();

        public bool SetPersistentData(params object[] values)
        {
            var data = new GH_Structure<IGH_Goo>();
            data.EnsurePath(new GH_Path(0)).AddRange(values.Select(GH_Convert.ToGoo));
            return SetPersistentData(data);
        }
        /// <summary>Replaces the persistent data; false when an item could not be cast to the type.</summary>
        public bool SetPersistentData(IGH_Structure data)
        {
            PersistentData.Clear();
            bool ok = true;
            for (int i = 0; i < data.PathCount; i++)
            {
                var branch = PersistentData.EnsurePath(data.get_Path(i));
                foreach (var d in data.get_Branch(i))
                {
                    var goo = d == null ? null : ToGoo(d);
                    ok &= goo != null || d == null;
                    branch.Add(goo);
                }
            }
            ExpireSolution(false);
            return ok;
        }
        /// <summary>Referenced geometry is read again from the Rhino document, as each solution does.</summary>
        protected override void CollectPersistentData()
        {
            foreach (var g in PersistentData.OfType<IGH_GeometricGoo>()) if (g.IsReferencedGeometry) g.LoadGeometry();
            Copy(PersistentData);
        }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    public class Param_String : GH_PersistentParam<GH_String> { }
    public class Param_Number : GH_PersistentParam<GH_Number> { }
    public class Param_Boolean : GH_PersistentParam<GH_Boolean> { }
    public class Param_Colour : GH_PersistentParam<GH_Colour> { }
    public class Param_Time : GH_PersistentParam<GH_Time> { }
    public class Param_OGLShader : GH_PersistentParam<GH_Material> { }
    public class Param_Point : GH_PersistentParam<GH_Point> { }
    public class Param_Line : GH_PersistentParam<GH_Line> { }
    public class Param_Curve : GH_PersistentParam<GH_Curve> { }
    public class Param_Circle : GH_PersistentParam<GH_Circle> { }
    public class Param_Arc : GH_PersistentParam<GH_Arc> { }
    public class Param_Box : GH_PersistentParam<GH_Box> { }
    public class Param_Brep : GH_PersistentParam<GH_Brep> { }
    public class Param_Mesh : GH_PersistentParam<GH_Mesh> { }
    public class Param_Surface : GH_PersistentParam<GH_Surface> { }
    public class Param_Plane : GH_PersistentParam<GH_Plane> { }
    public class Param_Rectangle : GH_PersistentParam<GH_Rectangle> { }

    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        internal override IGH_Goo ToGoo(object data) => GH_Convert.ToGoo(data);
    }

    public class Param_Geometry : GH_PersistentParam<IGH_GeometricGoo>
    {
        internal override IGH_GeometricGoo ToGoo(object data) => GH_Convert.ToGeometricGoo(data);
    }

    /// <summary>An integer parameter; its named values are what its menu offers, and their names read as the values.</summary>
    public class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        readonly List<KeyValuePair<string, int>> named = new List<KeyValuePair<string, int>>();
        public void AddNamedValue(string name, int value) => named.Add(new KeyValuePair<string, int>(name, value));
        public void ClearNamedValues() => named.Clear();
        internal override GH_Integer ToGoo(object data)
        {
            var text = ((data as IGH_Goo)?.ScriptVariable() ?? data) as string;
            foreach (var n in named)
                if (string.Equals(n.Key, text?.Trim(), StringComparison.OrdinalIgnoreCase)) return new GH_Integer(n.Value);
            return base.ToGoo(data);
        }
    }
}

namespace Grasshopper.Kernel.Data
{
    /// <summary>A branch address in a data tree, e.g. {0;2}.</summary>
    public class GH_Path : IComparable<GH_Path>
    {
        public GH_Path() : this(0) { }
        public GH_Path(params int[] path) { Indices = (int[])path.Clone(); }
        public int[] Indices { get; }
        public int Length => Indices.Length;
        public GH_Path AppendElement(int element) => new GH_Path(Indices.Concat(new[] { element }).ToArray());
        /// <summary>
        /// Unlike Grasshopper's GH_Path, which compares paths by their indices, this stub's GH_Path
        /// does not override Equals or GetHashCode, so two paths with the same indices match only
        /// through this CompareTo (as the SortedList in GH_Structure uses), not through Equals or a
        /// hash-based collection.
        /// </summary>
        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(Length, other.Length); i++)
                if (Indices[i] != other.Indices[i]) return Indices[i].CompareTo(other.Indices[i]);
            return Length.CompareTo(other.Length);
        }
        public override string ToString() => "{" + string.Join(";", Indices) + "}";
    }

    public interface IGH_Structure
    {
        int PathCount { get; }
        int DataCount { get; }
        GH_Path get_Path(int index);
        IList get_Branch(int index);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
    }

    /// <summary>A data tree: branches of goo kept in path order.</summary>
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        readonly SortedList<GH_Path, List<T>> data = new SortedList<GH_Path, List<T>>();
        public IList<GH_Path> Paths => data.Keys;
        public IList<List<T>> Branches => data.Values;
        public int PathCount => data.Count;
        public int DataCount => data.Values.Sum(b => b.Count);
        public GH_Path get_Path(int index) => data.Keys[index];
        public IList get_Branch(int index) => data.Values[index];
        public List<T> EnsurePath(GH_Path path)
        {
            if (!data.TryGetValue(path, out var branch)) data.Add(path, branch = new List<T>());
            return branch;
        }
        public void Append(T item, GH_Path path) => EnsurePath(path).Add(item);
        public void AppendRange(IEnumerable<T> items, GH_Path path) => EnsurePath(path).AddRange(items);
        public void Clear() => data.Clear();
        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => this.Cast<IGH_Goo>().Where(g => g != null || !skipNulls);
        public IEnumerator<T> GetEnumerator() => data.Values.SelectMany(b => b).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
