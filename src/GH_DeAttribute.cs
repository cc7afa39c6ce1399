/*
 * Splits a CORE Attribute into its name, layer name, group names and parallel lists of user-string
 * keys and values. The layer name is not read from the Attribute. It is looked up in the active
 * Rhino document using the Attribute's layer index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using CORE;
using CORE.Grasshopper;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace CORE.Grasshopper
{
    public class GH_DeAttribute : COREcomponent<GH_DeAttribute>
    {
        public GH_DeAttribute()
          : base("Deconstruct Attributes", "DeAttr",
              "Deconstructs attribute into User String key value pairs and layer name",
                Constants.ProjectName, "Document")
        { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Geometry name", GH_ParamAccess.item);
            pManager.AddTextParameter("Layer", "L", "Geometry layer name", GH_ParamAccess.item);
            pManager.AddTextParameter("Groups", "G", "The group names", GH_ParamAccess.list);
            pManager.AddTextParameter("Keys", "K", "Attribute keys", GH_ParamAccess.list);
            pManager.AddTextParameter("Values", "V", "Attribute values", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Attribute attribute = new Attribute();
            DA.GetData(0, ref attribute);
            // Reading from the Attribute constructed here leaves the incoming reference untouched.
            attribute = new Attribute(attribute);

            List<string> groups = new List<string>();
            List<string> keys = new List<string>();
            List<string> values = new List<string>();

            // Groups is read only when HasGroups is set, so an Attribute without groups yields an
            // empty list.
            if (attribute.HasGroups)
            {
                foreach (var group in attribute.Groups)
                {
                    groups.Add(group);
                }
            }

            // Each key and its value are appended in the same iteration, so index i of the Keys
            // output pairs with index i of the Values output.
            foreach (var key in attribute.GetUserStrings().Keys)
            {
                keys.Add(key);
                values.Add(attribute.GetUserStrings()[key]);
            }

            // The layer is resolved by index in the currently active document, so the output name
            // depends on which document is open.
            Layer _l = RhinoDoc.ActiveDoc.Layers.FindIndex(attribute.LayerIndex);

            // Output indices follow the registration order: name, layer, groups, keys, values.
            DA.SetData(0, attribute.Name);
            DA.SetData(1, _l.Name);
            DA.SetDataList(2, groups);
            DA.SetDataList(3, keys);
            DA.SetDataList(4, values);

        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_De_01;

        public override Guid ComponentGuid => new Guid("{b883e3c4-b952-464c-8602-a29e500d657d}");
    }
}
