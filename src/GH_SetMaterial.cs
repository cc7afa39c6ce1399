/*
 * Sets physically based material values on a CORE Attribute and also outputs a Rhino PBR material
 * built from the result. It starts from an optional incoming Attribute. It overwrites only those
 * diffuse, roughness, metalness, opacity and emissive fields whose inputs carry data, then
 * converts the finished Attribute. Both outputs reflect the same Attribute state.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Render;

using CORE;
using CORE.Grasshopper;
using Grasshopper.Kernel.Parameters;

namespace CORE.Grasshopper
{
    public class GH_SetMaterial : COREcomponent<GH_SetMaterial>
    {
        public GH_SetMaterial()
          : base("Set Material", "Set Material",
              "Sets the material associated with a document object",
                Constants.ProjectName, "Document")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "*A", "An optional attribute object to update. If empty a new attribute object will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager.AddColourParameter("Diffuse Color", "D", "The base color", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("Roughness", "R", "Roughness of the surface from 0.0 mirror to 1.0 diffuse", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter("Metalness", "M", "Metalness of the surface from 0.0 stone to 1.0 metal", GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddNumberParameter("Opacity", "O", "The opacity of the surface from 0.0 transparent to 1.0 opaque", GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager.AddColourParameter("Emissive Color", "E", "The fill color", GH_ParamAccess.item);
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
            // The second output is a Grasshopper shader parameter that carries the GH_Material
            // built at the end of SolveInstance.
            pManager.AddParameter(new Param_OGLShader(), "PBR Material", "M", "A Rhino PBR Shader Material", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Attribute attribute = new Attribute();
            DA.GetData(0, ref attribute);
            // Every property below is written to the Attribute constructed here from the input.
            attribute = new Attribute(attribute);

            // Defaults like Wheat and 1.0 only seed the locals; an unconnected input leaves the
            // Attribute's own value in place.
            System.Drawing.Color diffuse = Color.Wheat;
            if (DA.GetData(1, ref diffuse))
                attribute.Diffuse = diffuse;

            double roughness = 1.0;
            // Roughness, metalness and opacity are stored exactly as supplied.
            if (DA.GetData(2, ref roughness))
                attribute.Roughness = roughness;

            double metalness = 1.0;
            if (DA.GetData(3, ref metalness))
                attribute.Metalness = metalness;

            double opacity = 1.0;
            if (DA.GetData(4, ref opacity))
                attribute.Opacity = opacity;

            System.Drawing.Color emissive = Color.Black;
            if (DA.GetData(5, ref emissive))
                attribute.Emissive = emissive;

            // The material is built after all setters have run, so it reflects every value applied
            // above.
            DA.SetData(0, attribute);
            // ToRhinoMaterial converts the Attribute to a Rhino material, and its RenderMaterial
            // is wrapped as a GH_Material for the second output. With no inputs connected, it
            // reflects the incoming or default Attribute.
            DA.SetData(1, new GH_Material(RhExtensions.ToRhinoMaterial(attribute).RenderMaterial));
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_Material_01;

        public override Guid ComponentGuid => new Guid("{0fa1bb0a-393b-4766-abd3-0b3e2feb4954}");
    }
}
