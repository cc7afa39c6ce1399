// Stand-in for Grasshopper (McNeel's visual programming host in Rhino): the custom preview component and its
// preview items (geometry with a shader and colour, drawn by the component, pushed into a Rhino document when
// baked or into the render pipeline).
// Kept plain: rendering is the host's DisplayPipeline printing draw calls.
using System;
using System.Drawing;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Render;

namespace Grasshopper.Kernel.Components
{
    public abstract class GH_CustomPreviewComponent : GH_Component
    {
        protected GH_CustomPreviewComponent() : base("Custom Preview", "Preview", "Allows for customized geometry previews", "Display", "Preview") { }
        /// <summary>Whether the preview also goes into rendered viewports.</summary>
        public bool IncludeInRender { get; set; }
        /// <summary>A Like pattern of the viewport names to draw in ("" or "*": all).</summary>
        public string ViewportFilter { get; set; } = "";
        public virtual void AppendRenderGeometry(GH_RenderArgs args) { }
    }

    public class GH_CustomPreviewItem
    {
        public IGH_PreviewData Geometry { get; set; }
        public GH_Material Material { get; set; }
        public DisplayMaterial Shader { get; set; }
        public Color Colour { get; set; }

        /// <summary>Bakes the geometry with the item's colour and a render material made from its shader.</summary>
        public Guid PushToRhinoDocument(RhinoDoc doc, ObjectAttributes att)
        {
            if (!(Geometry is IGH_BakeAwareData data)) return Guid.Empty;
            att = att.Duplicate();
            att.ObjectColor = Colour;
            att.ColorSource = ObjectColorSource.ColorFromObject;
            if (Shader != null)
            {
                var material = RenderMaterial.FromMaterial(new Material { Name = Shader.Name, DiffuseColor = Shader.Diffuse, Transparency = Shader.Transparency }, doc);
                doc.RenderMaterials.Add(material);
                att.RenderMaterial = material;
                att.MaterialSource = ObjectMaterialSource.MaterialFromObject;
            }
            return data.BakeGeometry(doc, att, out Guid id) ? id : Guid.Empty;
        }
        public void PushToRenderPipeline(GH_RenderArgs args) =>
            args.Geometry.Add(new System.Collections.Generic.KeyValuePair<IGH_PreviewData, DisplayMaterial>(Geometry, Shader));
    }
}

namespace Grasshopper.Kernel.Special
{
    // Grasshopper's special objects (value lists, panels, groups): the toolbox imports the namespace but uses none.
    static class GH_Special { }
}
