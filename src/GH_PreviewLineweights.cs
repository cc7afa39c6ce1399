/*
 * Component that previews its geometry input as wires with a chosen stroke colour and weight, and
 * passes the geometry through once the preview item is stored. Stroke colour and weight start from
 * an optional attribute object and can be overridden by explicit inputs. The item goes into the
 * base class's 2D preview list, which draws it with a wire thickness worked out per item and per
 * viewport.
 */
using System;
using System.Drawing;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using CORE.Core;


namespace CORE.Grasshopper
{
  public class GH_PreviewLineweights : GH__Base_Preview
  {
    public GH_PreviewLineweights()
    {
      this.Name = "TT Lineweight Preview";
      this.NickName = "Line Prev";
      this.Description = "Lets you preview curves with Lineweights but with a geometry output that is updated when the preview is completed.";
      this.Category = Constants.ProjectName;
      this.SubCategory = "Document";
      base.IncludeInRender = true;

    }


    public override GH_Exposure Exposure => GH_Exposure.quarternary;


    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Geometry to preview", GH_ParamAccess.item);
      // The geometry input is hidden so its own preview does not draw underneath the custom one.
      pManager[0].Hidden = true;


      pManager.AddGenericParameter("Attribute", "*A", "A CORE Attribute object", GH_ParamAccess.item);
      pManager[1].Optional = true;
      Param_OGLShader shader = new Param_OGLShader();
      pManager.AddParameter(shader, "Stroke Color", "S", "Preview shader", GH_ParamAccess.item);
      pManager[2].Optional = true;
      pManager.AddNumberParameter("Stroke Weight", "W", "The stroke weight", GH_ParamAccess.item);
      pManager[3].Optional = true;
      // Absolute defaults to false, so the weight is used directly as a pixel width unless the
      // user opts in.
      pManager.AddBooleanParameter("Absolute", "A", "Set to true to try to render curves with an absolute dimension.", GH_ParamAccess.item, false);
      pManager[4].Optional = true;

    }


    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "Input geometry piped through the component", GH_ParamAccess.item);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_GeometricGoo gooGeometry = null;
      GH_Material matShader = null;
      // Starts from a default attribute so a stroke colour and weight are available even when
      // input 1 is empty.
      var attribute = new Attribute();
      var strokeWeight = -1.0;
      var absolute = false;

      DA.GetData<IGH_GeometricGoo>(0, ref gooGeometry);
      DA.GetData<Attribute>(1, ref attribute);
      // The attribute's colour and weight are read before inputs 2 and 3, so those inputs
      // overwrite them when supplied; e.g. an attribute weight of 0.5 and a W input of 2 give 2.
      matShader = new GH_Material(attribute.StrokeColor);
      strokeWeight = attribute.StrokeWeight;
      DA.GetData<GH_Material>(2, ref matShader);
      DA.GetData<Double>(3, ref strokeWeight);
      DA.GetData<bool>(4, ref absolute);

      // Fails for null or non-previewable geometry, and the output is then left unset.
      if (!Set2dPreview(gooGeometry, strokeWeight, absolute, matShader))
        return;
      DA.SetData(0, gooGeometry);
    }


    private double GetWireThickness(IGH_PreviewArgs args, TTCustomPreviewItem item)
    {
      double wireThickness = args.DefaultCurveThickness;

      // if absolute mode, calculate wire thickness in screen coordinates, using the
      // bounding box center of the geometry
      if (item.Absolute)
      {
        var vp = args.Viewport;
        var pt = item.PreviewItem.Geometry.ClippingBox.Center;
        double absolute;
        vp.GetWorldToScreenScale(pt, out absolute);
        wireThickness = absolute * item.Lineweight;

        // if absolute scaling yields less than one pixel, set it to a minimum 
        // of one pixel so it doesn't disappear on screen
        if (wireThickness < 1)
          wireThickness = 1;

      }
      // if non absolute (relative), use the lineweight as the wire thickness
      else if (item.Lineweight != -1)
      {
        wireThickness = item.Lineweight;
      }
      return wireThickness;
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.TTT_Prev_Lines_01;
    public override Guid ComponentGuid => new Guid("f222f226-a3a6-4b4c-9525-11c6d66ff734");
  }
}
