/*
 * Bakes one Grasshopper geometry item into the active Rhino document with a CORE Attribute and
 * outputs the new object's GUID as text. Baking runs only when the Bake input is true or the
 * inherited toggle flag is set. Before the object is added, the Attribute passes through four
 * document calls in a fixed order. The geometry's wrapper type then picks the matching Objects.Add
 * method. An empty GUID after that chain, from either an unmatched type or a failed add, is
 * reported as an error instead of being output.
 */
using System;
using System.Drawing;

using Rhino;

using Grasshopper.Kernel;

using CORE;
using CORE.Grasshopper;
using Grasshopper.Kernel.Types;

namespace CORE.Grasshopper
{
    public class GH_BakeAttributes : GH__Base_Bake
    {
        public GH_BakeAttributes()
          : base("Bake Attributes", "Bake Attr",
              "Bakes geometry with attributes attached",
                Constants.ProjectName, "Document")
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to bake", GH_ParamAccess.item);
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Bake", "B", "Set to True to bake", GH_ParamAccess.item);

            // Geometry is the only required input. A missing Attribute leaves the default one, and
            // a missing Bake leaves the flag false.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GUID", "I", "GUID of baked geometry", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_GeometricGoo geo = null;
            Attribute attribute = new Attribute();
            bool bakeBool = false;

            DA.GetData(0, ref geo);

            DA.GetData(1, ref attribute);
            attribute = new Attribute(attribute);
            DA.GetData(2, ref bakeBool);

            // toggle comes from the base bake component; when set, it forces a bake even if the
            // Bake input is false or unconnected.
            if (toggle)
                bakeBool = true;

            var rhinoDoc = RhinoDoc.ActiveDoc;

            if (bakeBool)
            {
                // new Guid() is Guid.Empty, which stays the value if no branch below assigns an
                // id.
                Guid id = new Guid();

                // Each call receives the Attribute returned by the previous one, so the object is
                // added with the result of all four, applied in this order.
                attribute = rhinoDoc.AddMaterial(attribute);
                attribute = rhinoDoc.SetLayer(attribute);
                attribute = rhinoDoc.SetGroups(attribute);
                attribute = rhinoDoc.SetLineType(attribute);

                // The type tests run top to bottom and the first match wins. Specific wrappers
                // such as GH_Line and GH_Circle are tested before the general IGH_BakeAwareData
                // fallback.
                if (geo is GH_Point)
                {
                    var pt = geo as GH_Point;
                    id = rhinoDoc.Objects.AddPoint(pt.Value, attribute);
                }
                else if (geo is GH_Line)
                {
                    var ln = geo as GH_Line;
                    id = rhinoDoc.Objects.AddLine(ln.Value, attribute);
                }
                else if (geo is GH_Curve)
                {
                    var crv = geo as GH_Curve;
                    id = rhinoDoc.Objects.AddCurve(crv.Value, attribute);
                }
                else if (geo is GH_Circle)
                {
                    var cir = geo as GH_Circle;
                    id = rhinoDoc.Objects.AddCircle(cir.Value, attribute);
                }
                else if (geo is GH_Arc)
                {
                    var arc = geo as GH_Arc;
                    id = rhinoDoc.Objects.AddArc(arc.Value, attribute);
                }
                else if (geo is GH_Box)
                {
                    var box = geo as GH_Box;
                    id = rhinoDoc.Objects.AddBox(box.Value, attribute);
                }
                else if (geo is GH_Surface)
                {
                    // GH_Surface wraps a Brep, so it goes through AddBrep like GH_Brep.
                    var srf = geo as GH_Surface;
                    id = rhinoDoc.Objects.AddBrep(srf.Value, attribute);
                }
                else if (geo is GH_Brep)
                {
                    var brep = geo as GH_Brep;
                    id = rhinoDoc.Objects.AddBrep(brep.Value, attribute);
                }
                else if (geo is GH_Mesh)
                {
                    var mesh = geo as GH_Mesh;
                    id = rhinoDoc.Objects.AddMesh(mesh.Value, attribute);
                }
                else if (geo is GH_SubD)
                {
                    var sub = geo as GH_SubD;
                    id = rhinoDoc.Objects.AddSubD(sub.Value, attribute);
                }
                else if (geo is IGH_BakeAwareData bakeable)
                {
                    bakeable.BakeGeometry(rhinoDoc, attribute, out id);
                }

                // Rhino's Add methods return Guid.Empty when the object cannot be added, so this
                // catches both failed adds and unmatched types.
                if (id == Guid.Empty) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The geometry could not be baked");
                else DA.SetData(0, id.ToString());
            }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_Bake_01;
        public override Guid ComponentGuid => new Guid("{7c4c38d4-2b64-4b62-a515-332da429bd64}");
    }
}
