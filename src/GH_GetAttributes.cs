/*
 * Reads the attributes of an existing Rhino document object, given its GUID as text, and outputs
 * them as a CORE Attribute. The text must parse as a GUID and match an object in the active
 * document; otherwise the solve stops with an error. Group indices stored on the Rhino attributes
 * are converted to group names before they replace the Attribute's Groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;

using CORE;
using CORE.Grasshopper;

namespace CORE.Grasshopper
{
    public class GH_GetAttributes : COREcomponent<GH_GetAttributes>
    {
        public GH_GetAttributes()
          : base("Get Attributes", "Get Attr",
              "Gets the user data associated with a document object",
                Constants.ProjectName, "Document")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("GUID", "G", "Guid of referenced geometry", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string guidAsString = string.Empty;

            // With no GUID connected the solve returns silently, without an error.
            if (!DA.GetData(0, ref guidAsString)) return;

            var rhinoDoc = RhinoDoc.ActiveDoc;
            // The || short-circuits, so FindId is only called after a successful parse.
            if (!Guid.TryParse(guidAsString, out Guid id) || rhinoDoc.Objects.FindId(id) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "\"" + guidAsString + "\" is not the GUID of an object in the active document");
                return;
            }
            var objref = new ObjRef(rhinoDoc, id);
            var att = objref.Object().Attributes;

            List<string> keys = new List<string>();
            List<string> values = new List<string>();
            bool hasGroups = false;
            List<string> groupNames = new List<string>();
            Attribute _attribute;

            // GetGroupList holds group indices, and GroupName turns each index into the name
            // placed on the output.
            if (att.GroupCount > 0)
            {
                hasGroups = true;
                foreach (var group in att.GetGroupList())
                {
                    groupNames.Add(rhinoDoc.Groups.GroupName(@group));
                }
            }

            foreach (var item in att.GetUserStrings().Keys)
            {
                keys.Add(item);
                values.Add(att.GetUserStrings()[item]);
            }

            // The Attribute is built from the Rhino ObjectAttributes first. Group names are
            // assigned afterwards, so they override whatever Groups that construction produced.
            _attribute = new Attribute(att);

            if (hasGroups)
                _attribute.Groups = groupNames;

            DA.SetData(0, _attribute);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_Get_01;

        public override Guid ComponentGuid => new Guid("{47fb41e5-db12-4804-8cd8-c2bff755a0af}");
    }
}
