/*
 * Six Grasshopper components read a file path and an optional Import toggle. Each checks that the
 * file exists and that its lowercased extension is accepted, then, only when the toggle is true,
 * passes the path to GhExtensions.ImportGeometry and sends the geometry and attribute lists it
 * fills to the outputs. The components differ mainly in which extensions they accept and which
 * toolbar tier they appear in. The STL component discards the attribute list and outputs geometry
 * only, and the GLTF component registers no parameters and sets no data.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using System.IO;

namespace CORE.Grasshopper
{
  public class GH_ImportCad : COREcomponent<GH_ImportCad>
  {
    public GH_ImportCad() : base("Import CAD", "CAD In", "Import Geometry and Attributes from an Autocad Drawing DXF or DWG file", Constants.ProjectName, "Files") { }
    /// <summary>
    /// The tertiary tier groups this component in the third section of the Files subcategory; the
    /// other import components use the hidden, quarternary, quinary and senary tiers.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("FilePath", "P", "The full path to the .dwg file", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Import", "I", "If true, the file will be imported", GH_ParamAccess.item);
      // Because Import is optional, an unconnected toggle leaves importFile at false, so the path
      // is still checked but no data is set.
      pManager[1].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "The file's geometry", GH_ParamAccess.list);
      pManager.AddGenericParameter("Attributes", "A", "The object attributes", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string filepath = string.Empty;
      // With no path on input 0 the method returns before any check, so this iteration leaves both
      // outputs empty.
      if (!DA.GetData(0, ref filepath)) return;
      bool importFile = false;
      // The return value is ignored on purpose: a missing toggle simply keeps the default of
      // false.
      DA.GetData(1, ref importFile);

      // Check that file is DwG or DXF. 
      if (!File.Exists(filepath)) return;
      // Both comparisons use ToLower, so a file named Plan.DWG is accepted. A path without an
      // extension yields an empty string, which matches neither case, so the method returns.
      if (Path.GetExtension(filepath).ToLower() != ".dwg" && Path.GetExtension(filepath).ToLower() != ".dxf") return;

      // The file is checked before the toggle is read, so a missing or wrongly typed file produces
      // no output whatever the toggle says.
      if (importFile)
      {
        // ImportGeometry fills both out lists. Output 0 receives the geometry and output 1 the
        // attributes, in the same order as RegisterOutputParams declares them.
        GhExtensions.ImportGeometry(filepath, out List<GeometryBase> outGeo, out List<Attribute> outAttrib);
        DA.SetDataList(0, outGeo);
        DA.SetDataList(1, outAttrib);
      }
    }
    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Files_DWG_A_01;
    /// <summary>
    /// Saved definitions find the component by this GUID, so changing it stops existing files from
    /// loading it.
    /// </summary>
    public override Guid ComponentGuid => new Guid("08f0859b-a3c0-49c0-b5a6-b298becdc763");
  }

  public class GH_ImportFile : COREcomponent<GH_ImportFile>
  {
    public GH_ImportFile() : base("Import File", "File In", "Description", Constants.ProjectName, "Files") { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("FilePath", "P", "The full path to the .obj file", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Import", "I", "If true, the file will be imported", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "The files geometry", GH_ParamAccess.list);
      pManager.AddGenericParameter("Attributes", "A", "The object attributes", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string filepath = string.Empty;
      if (!DA.GetData(0, ref filepath)) return;
      bool importFile = false;
      DA.GetData(1, ref importFile);

      // Check that file exists.
      if (!File.Exists(filepath)) return;

      // Check that file has a valid extension. 
      string ext = Path.GetExtension(filepath).ToLower();
      bool validExt = false;
      // The accepted extensions are the names of the Constants.Extensions members, each with a
      // leading dot. For example, a member named obj accepts ".obj". Since ext is lowercased and
      // enum names are compared exactly, a member with an uppercase letter could never match.
      foreach (Constants.Extensions e in Enum.GetValues(typeof(Constants.Extensions)))
      {
        if ("." + e.ToString() == ext) validExt = true;
      }
      if (!validExt) return;

      if (importFile)
      {
        GhExtensions.ImportGeometry(filepath, out List<GeometryBase> outGeo, out List<Attribute> outAttrib);
        DA.SetDataList(0, outGeo);
        DA.SetDataList(1, outAttrib);
      }
    }

    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Files_EXP_A_01;
    public override Guid ComponentGuid => new Guid("e0b184c3-4465-44ec-84a7-5fb9637bbbcd");
  }

  public class GH_ImportGltf : COREcomponent<GH_ImportGltf>
  {
    public GH_ImportGltf() : base("Import GLTF", "GLTF In", "Description", Constants.ProjectName, "Files") { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {

    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {

    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {

    }
    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Files_GLTF_A_01;
    public override Guid ComponentGuid => new Guid("f7105646-d5b4-43ee-8d43-d826f53e2e37");
  }

  public class GH_ImportObj : COREcomponent<GH_ImportObj>
  {
    public GH_ImportObj() : base("Import OBJ", "OBJ In", "Import Geometry from an OBJ file", Constants.ProjectName, "Files") { }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("FilePath", "P", "The full path to the .obj file", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Import", "I", "If true, the file will be imported", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "The file's geometry", GH_ParamAccess.list);
      pManager.AddGenericParameter("Attributes", "A", "The object attributes", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string filepath = string.Empty;
      if (!DA.GetData(0, ref filepath)) return;
      bool importFile = false;
      DA.GetData(1, ref importFile);

      // Check that file is an Obj. 
      if (!File.Exists(filepath)) return;
      // Only the .obj extension passes, in any letter case, because the extension is lowercased
      // first.
      if (Path.GetExtension(filepath).ToLower() != ".obj") return;

      if (importFile)
      {
        GhExtensions.ImportGeometry(filepath, out List<GeometryBase> outGeo, out List<Attribute> outAttrib);
        DA.SetDataList(0, outGeo);
        DA.SetDataList(1, outAttrib);
      }
    }

    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Files_OBJ_A_01;
    public override Guid ComponentGuid => new Guid("e3822473-06c3-446b-ae4c-c449ddaa7a64");
  }

  public class GH_ImportStl : COREcomponent<GH_ImportStl>
  {
    public GH_ImportStl() : base("Import STL", "STL In", "Import Geometry from a Stereolithography file", Constants.ProjectName, "Files") { }
    public override GH_Exposure Exposure => GH_Exposure.quinary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("FilePath", "P", "The full path to the .stl file", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Import", "I", "If true, the file will be imported", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // This component has a single output, so SolveInstance sets only index 0. Adding an
      // attributes output here would also need a matching SetDataList(1, ...) call.
      pManager.AddGeometryParameter("Geometry", "G", "The file's geometry", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string filepath = string.Empty;
      if (!DA.GetData(0, ref filepath)) return;
      bool importFile = false;
      DA.GetData(1, ref importFile);

      // Check that file is an Stl. 
      if (!File.Exists(filepath)) return;
      if (Path.GetExtension(filepath).ToLower() != ".stl") return;

      if (importFile)
      {
        // outAttrib is filled but never used, because this component has no output for it.
        GhExtensions.ImportGeometry(filepath, out List<GeometryBase> outGeo, out List<Attribute> outAttrib);
        DA.SetDataList(0, outGeo);
      }
    }

    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Files_STL_A_01;
    public override Guid ComponentGuid => new Guid("5f77af6d-f83e-459b-9e53-30b2133d9cdd");
  }

  public class GH_ImportSvg : COREcomponent<GH_ImportSvg>
  {
    public GH_ImportSvg() : base("Import SVG", "SVG In", "Import Geometry from a Scalable Vector Graphics file", Constants.ProjectName, "Files") { }
    public override GH_Exposure Exposure => GH_Exposure.senary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("FilePath", "P", "The full path to the .svg file", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Import", "I", "If true, the file will be imported", GH_ParamAccess.item);
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "The file's geometry", GH_ParamAccess.list);
      pManager.AddGenericParameter("Attributes", "A", "The object attributes", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string filepath = string.Empty;
      if (!DA.GetData(0, ref filepath)) return;
      bool importFile = false;
      DA.GetData(1, ref importFile);

      // Check that file is an Svg. 
      if (!File.Exists(filepath)) return;
      // Only .svg passes, compared after lowercasing the extension.
      if (Path.GetExtension(filepath).ToLower() != ".svg") return;

      if (importFile)
      {
        GhExtensions.ImportGeometry(filepath, out List<GeometryBase> outGeo, out List<Attribute> outAttrib);
        DA.SetDataList(0, outGeo);
        DA.SetDataList(1, outAttrib);
      }
    }

    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Files_SVG_A_01;
    public override Guid ComponentGuid => new Guid("a430e691-0fcb-4bc7-8317-e7627c79fa53");
  }
}
