/*
 * Applies a CORE Attribute to an existing object in the active Rhino document, identified by GUID
 * text, and outputs that object's GUID. The text must parse as a GUID and match a document object;
 * otherwise the solve stops with an error before anything is changed.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino;
using Rhino.DocObjects;

using CORE;
using CORE.Grasshopper;

namespace CORE.Grasshopper
{
    public class GH_SetAttributes : COREcomponent<GH_SetAttributes>
    {
        public GH_SetAttributes()
          : base("Set Attributes", "Set Attr", 
              "Sets the user data associated with a document object",
                Constants.ProjectName, "Document")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("GUID", "G", "Guid of referenced geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("GUID", "G", "Guid of updated geometry", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            string guid = string.Empty;
            Attribute attribute = new Attribute();

            // Without a GUID the solve returns silently.
            if (!DA.GetData<string>(0, ref guid)) return;
            DA.GetData(1, ref attribute);

            // The update uses the Attribute constructed here from the input rather than the
            // incoming reference.
            attribute = new Attribute(attribute);

            if (!Guid.TryParse(guid, out Guid _id) || Rhino.RhinoDoc.ActiveDoc.Objects.FindId(_id) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "\"" + guid + "\" is not the GUID of an object in the active document");
                return;
            }

            // UpdateAttributes returns an ObjRef, and its ObjectId becomes the output. The GUID
            // therefore comes from the updated reference rather than from the input text.
            var objref = RhExtensions.UpdateAttributes(Rhino.RhinoDoc.ActiveDoc, _id, attribute);

            DA.SetData(0, objref.ObjectId.ToString());


        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_Set_01;
        public override Guid ComponentGuid => new Guid("{1bd8da3f-fbc6-4445-9a63-c0e5ce429900}");
    }
}
