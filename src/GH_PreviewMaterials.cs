/*
 * Component that previews its geometry input shaded with a material and passes the geometry
 * through after the preview item is stored. The material comes from the Material input if
 * supplied, otherwise from the attribute object's render material, otherwise a light grey default.
 * Each case goes through the base class's 3D preview list.
 */
using System;
using Rhino.DocObjects;
using Rhino.Display;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using CORE.Core;


namespace CORE.Grasshopper
{
  public class GH_PreviewMaterials : GH__Base_Preview
  {
    public GH_PreviewMaterials()
    {
      this.Name = "TT Material Preview";
      this.NickName = "Material Prev";
      this.Description = "Lets you preview geometry like the standard Custom Preview component but with a geometry output that is updated when the preview is completed.";
      this.Category = Constants.ProjectName;
      this.SubCategory = "Document";
      base.IncludeInRender = true;
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to preview", GH_ParamAccess.item);
      // Hidden so the input's own preview does not overlap the custom shading.
      pManager[0].Hidden = true;

      pManager.AddGenericParameter("Attribute", "*A", "A CORE Attribute object", GH_ParamAccess.item);
      pManager[1].Optional = true;
      Param_OGLShader shader = new Param_OGLShader();
      pManager.AddParameter(shader, "Material", "M", "Preview material", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Input geometry piped through the component", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo gooGeometry = null;
      GH_Material matShader = null;
      Attribute attribute = null;

      DA.GetData<IGH_GeometricGoo>(0, ref gooGeometry);
      // These success flags pick the material source below, giving the Material input precedence
      // over the attribute.
      var attGet = DA.GetData<Attribute>(1, ref attribute);
      var shaderGet = DA.GetData<GH_Material>(2, ref matShader);
      if (shaderGet)
      {
        if (!Set3dPreview(gooGeometry, matShader))
          return;
      }
      else if (attGet)
      {
        // The attribute is converted to a Rhino material and its render material is wrapped for
        // the preview.
        matShader = new GH_Material(attribute.ToRhinoMaterial().RenderMaterial);
        if (!Set3dPreview(gooGeometry, matShader))
          return;

      }
      else
      {
        // Fallback used when neither the Material nor the Attribute input is supplied.
        matShader = new GH_Material(System.Drawing.Color.LightGray);
        if (!Set3dPreview(gooGeometry, matShader))
          return;
      }
      // Reached only when the preview item was stored; null or non-previewable geometry returns
      // earlier.
      DA.SetData(0, gooGeometry);
    }
    protected override System.Drawing.Bitmap Icon => Properties.Resources.TTT_Prev_Material_01;
    public override Guid ComponentGuid => new Guid("d618ec30-e4a0-49fa-b9f0-4b6a115c8b1c");
  }
}
