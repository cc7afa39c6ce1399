/*
 * Abstract base for custom preview components that collects preview items during a solve and then
 * draws, bakes and renders them. BeforeSolveInstance clears two item lists and the combined
 * bounding box, and subclasses add items from their solve through Set3dPreview, Set2dPreview or
 * SetAttributeMaterial. 3D items draw wires in their own colour at the default curve thickness,
 * while 2D items carry a lineweight and absolute flag that set their wire thickness per viewport.
 * Drawing, baking and render output all read the lists built in the latest solve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Components;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using CORE.Core;


namespace CORE.Grasshopper
{
  public abstract class GH__Base_Preview : GH_CustomPreviewComponent
  {
    /// <summary>
    /// Shaded items drawn with their own material and the default curve thickness.
    /// </summary>
    protected List<GH_CustomPreviewItem> _preview3dItems;
    /// <summary>
    /// Curve-like items wrapped together with a lineweight and an absolute flag.
    /// </summary>
    private List<TTCustomPreviewItem> _preview2dItems;
    /// <summary>
    /// Union of every stored item's box, returned as the clipping box so viewports do not clip the
    /// preview.
    /// </summary>
    protected BoundingBox _boundingBox;

    public override BoundingBox ClippingBox => _boundingBox;
    /// <summary>
    /// Baking is offered only when the latest solve stored at least one item of either kind.
    /// </summary>
    public override bool IsBakeCapable => ((_preview3dItems.Count + _preview2dItems.Count) > 0);


    public GH__Base_Preview()
    {   }


    protected override void RegisterInputParams(GH_InputParamManager pManager)
    { }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    { }
    /// <summary>
    /// Runs before each solve so items from the previous solution are discarded; the lists are
    /// created here, so adding items relies on a solve having begun.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      _preview3dItems = new List<GH_CustomPreviewItem>();
      _preview2dItems = new List<TTCustomPreviewItem>();
      _boundingBox = BoundingBox.Empty;
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    { }
    public Boolean Set3dPreview(IGH_GeometricGoo goo, GH_Material shader)
    {
      // Null geometry fails silently, while geometry that cannot draw itself posts a blank-level
      // message; both return false so callers can skip their output.
      if (goo == null) return (false);
      if (!(goo is IGH_PreviewData))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, goo.TypeName + " does not support previews");
        return (false);
      }
      var preview3dItem = new GH_CustomPreviewItem();
      preview3dItem.Geometry = goo as IGH_PreviewData;
      preview3dItem.Material = shader;
      preview3dItem.Shader = shader.Value;
      // The wire colour is the shader's diffuse colour, so unselected wires match the shading.
      preview3dItem.Colour = shader.Value.Diffuse;
      _preview3dItems.Add(preview3dItem);
      // Grows the shared bounding box to include this geometry.
      _boundingBox.Union(goo.Boundingbox);
      return (true);
    }
    public Boolean Set2dPreview(IGH_GeometricGoo goo, double thickness, bool absolute, GH_Material shader)
    {
      if (goo == null) return (false);
      if (!(goo is IGH_PreviewData))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, goo.TypeName + " does not support previews");
        return (false);
      }
      // The 2D item holds the same material fields as a 3D one; its thickness and absolute mode
      // are kept in the wrapper alongside it.
      var TTpreviewItem = new GH_CustomPreviewItem()
      {
        Geometry = goo as IGH_PreviewData,
        Material = shader,
        Shader = shader.Value,
        Colour = shader.Value.Diffuse
      };
      TTCustomPreviewItem cpItem = new TTCustomPreviewItem(TTpreviewItem, thickness, absolute);
      _preview2dItems.Add(cpItem);
      _boundingBox.Union(goo.Boundingbox);
      return (true);
    }
    public Boolean SetAttributeMaterial(IGH_GeometricGoo goo, Attribute attribute)
    {
      if (goo == null) return (false);
      if (!(goo is IGH_PreviewData))
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, goo.TypeName + " does not support previews");
        return (false);
      }
      // Lines, curves, circles and arcs go to the 2D list; any other previewable type goes to the
      // 3D list.
      var is3d = true;
      if (goo is GH_Line)
      {
        is3d = false;
      }
      else if (goo is GH_Curve)
      {
        is3d = false;
      }
      else if (goo is GH_Circle)
      {
        is3d = false;
      }
      else if (goo is GH_Arc)
      {
        is3d = false;
      }

      // Used only on the 3D path; curve-like items use the attribute's stroke colour and weight
      // instead, always in relative mode.
      GH_Material material = new GH_Material(attribute.ToRhinoMaterial().RenderMaterial);
      if (is3d)
      {
        Set3dPreview(goo, material);
      }
      else
      {
        Set2dPreview(goo, attribute.StrokeWeight, false, new GH_Material(attribute.StrokeColor));
      }
      // Returns true once the checks above pass; the inner call's result is not consulted.
      return (true);
    }

    /// <summary>
    /// Returns the pixel width for a 2D item. In absolute mode the lineweight is scaled by the
    /// viewport's world-to-screen scale at the item's box centre and clamped to at least one pixel;
    /// e.g. a scale of 4 and a lineweight of 0.1 give 0.4, raised to 1. Otherwise any lineweight
    /// other than -1 is used directly as pixels, and -1 keeps the viewport default.
    /// </summary>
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
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      // The filter is matched as a Visual Basic Like pattern against the viewport name with
      // case-sensitive binary comparison; an empty filter or "*" matches every viewport.
      if (!String.IsNullOrEmpty(this.ViewportFilter) && this.ViewportFilter != "*")
      {
        if (!Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(args.Viewport.Name, this.ViewportFilter, Microsoft.VisualBasic.CompareMethod.Binary))
          return;
        // return if does not match current viewport
      }
      if (Hidden) return;
      if (Locked) return;
      // Render-mesh viewports are skipped. A selected component draws every wire in the selection
      // colour, an unselected one uses each item's colour, and mesh edges draw only when the
      // global mesh-edge setting is on.
      if (_preview3dItems != null && !args.Document.IsRenderMeshPipelineViewport(args.Display))
      {
        if (this.Attributes.Selected)
        {
          var defaultArgs = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
          _preview3dItems.ForEach((item) =>
          {
            if (!(item.Geometry is GH_Mesh) || CentralSettings.PreviewMeshEdges)
            {
              item.Geometry.DrawViewportWires(defaultArgs);
            }
          });
        }
        else
        {
          _preview3dItems.ForEach((item) =>
          {
            if (!(item.Geometry is GH_Mesh) || CentralSettings.PreviewMeshEdges)
            {
              var preArgs = new GH_PreviewWireArgs(args.Viewport, args.Display, item.Colour, args.DefaultCurveThickness);
              item.Geometry.DrawViewportWires(preArgs);
            }
          });
        }
      }

      if (_preview2dItems != null && !args.Document.IsRenderMeshPipelineViewport(args.Display))
      {
        _preview2dItems.ForEach((item) =>
          {
            try
            {
              // Thickness is worked out per item and per viewport; the int cast truncates, so 2.7
              // pixels draws as 2.
              var wireThickness = this.GetWireThickness(args, item);
              Color wireColor = Color.Black;
              if (this.Attributes.Selected) wireColor = args.WireColour_Selected;
              else wireColor = item.PreviewItem.Colour;
              var preArgs = new GH_PreviewWireArgs(args.Viewport, args.Display, wireColor, (int)wireThickness);
              if (!(item.PreviewItem.Geometry is GH_Mesh) || CentralSettings.PreviewMeshEdges)
              {
                item.PreviewItem.Geometry.DrawViewportWires(preArgs);
              }
            }
            catch (Exception)
            { }
          });
      }
    }
    /// <summary>
    /// Mirrors the wire pass for shaded meshes: a selected component uses the selected material,
    /// otherwise each item's shader, and items from both lists are drawn.
    /// </summary>
    public override void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      // return if does not match current viewport
      if (!String.IsNullOrEmpty(this.ViewportFilter) && this.ViewportFilter != "*")
      {
        if (!Microsoft.VisualBasic.CompilerServices.LikeOperator.LikeString(args.Viewport.Name, this.ViewportFilter, Microsoft.VisualBasic.CompareMethod.Binary))
          return;
        // return if does not match current viewport
      }
      if (Hidden) return;
      if (Locked) return;
      if (_preview3dItems != null && !args.Document.IsRenderMeshPipelineViewport(args.Display))
      {
        if (this.Attributes.Selected)
        {
          var defaultArgs = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial_Selected, args.MeshingParameters);
          _preview3dItems.ForEach((item) =>
          {
            item.Geometry.DrawViewportMeshes(defaultArgs);
          });
        }
        else
        {
          _preview3dItems.ForEach((item) =>
          {
            var preArgs = new GH_PreviewMeshArgs(args.Viewport, args.Display, item.Shader, args.MeshingParameters);
            item.Geometry.DrawViewportMeshes(preArgs);
          });
        }
      }
      if (_preview2dItems != null && !args.Document.IsRenderMeshPipelineViewport(args.Display))
      {
        if (this.Attributes.Selected)
        {
          var defaultArgs = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial_Selected, args.MeshingParameters);
          _preview2dItems.ForEach((item) =>
          {
            item.PreviewItem.Geometry.DrawViewportMeshes(defaultArgs);
          });
        }
        else
        {
          _preview2dItems.ForEach((item) =>
          {
            var preArgs = new GH_PreviewMeshArgs(args.Viewport, args.Display, item.PreviewItem.Shader, args.MeshingParameters);
            item.PreviewItem.Geometry.DrawViewportMeshes(preArgs);
          });
        }
      }
    }
    /// <summary>
    /// Pushes every stored item into the document with the given attributes, or with default
    /// attributes when none are given, and collects each non-empty id in obj_ids.
    /// </summary>
    public override void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      if (_preview3dItems != null && this.IsBakeCapable)
      {
        if (att == null)
          att = doc.CreateDefaultAttributes();
        foreach (GH_CustomPreviewItem item in _preview3dItems)
        {
          var guid = item.PushToRhinoDocument(doc, att);
          if (guid != System.Guid.Empty)
          {
            obj_ids.Add(guid);
          }
        }
      }
      if (_preview2dItems != null && this.IsBakeCapable)
      {
        if (att == null)
          att = doc.CreateDefaultAttributes();
        foreach (TTCustomPreviewItem item in _preview2dItems)
        {
          var guid = item.PreviewItem.PushToRhinoDocument(doc, att);
          if (guid != System.Guid.Empty)
          {
            obj_ids.Add(guid);
          }
        }
      }
    }
    public override void ExpirePreview(bool redraw)
    {
      base.ExpirePreview(redraw);
    }

    /// <summary>
    /// Sends only 3D items to the render pipeline; 2D items are not included.
    /// </summary>
    public override void AppendRenderGeometry(GH_RenderArgs args)
    {
      if (Hidden) return;
      if (Locked) return;
      var geometries = _preview3dItems;
      if (geometries != null)
      {
        // Iterates a copy, so items added to the live list during the loop do not disturb the
        // enumeration.
        geometries = new List<GH_CustomPreviewItem>(geometries);
        if (geometries.Count > 0)
        {
          foreach (var item in geometries)
          {
            item.PushToRenderPipeline(args);
          }
        }
      }
    }

    protected override Bitmap Icon => null;
    public override Guid ComponentGuid => new Guid("f3bd3dcc-fc27-493c-887f-1e1c9830467b");
  }
}
