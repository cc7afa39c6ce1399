/*
 * Builds a CORE Attribute from an optional incoming Attribute and outputs it. It can apply a name,
 * a color, a layer, groups and key/value user strings. Each input is applied only when Grasshopper
 * reports data for it, so an unconnected input leaves that field as it came in. The key and value
 * lists are checked against each other before any user string is written. A mismatch ends the
 * solve with an error and no output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.DocObjects;

using CORE;
using CORE.Grasshopper;

namespace CORE.Grasshopper
{
    public class GH_AssembleAttributes : COREcomponent<GH_AssembleAttributes>
    {
        public GH_AssembleAttributes()
          : base("Construct Attributes", "Attributes",
              "Construct or update Attributes from key values pairs",
                Constants.ProjectName, "Document")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The first input is optional, so when nothing is connected the solve keeps the empty
            // Attribute created before reading it.
            pManager.AddGenericParameter("Attribute", "*A", "An optional attribute object to update. If empty a new attribute object will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager.AddTextParameter("Name", "N", "Change geometry name", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddColourParameter("Object Color", "C", "The object color", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddTextParameter("Layer", "L", "The layer name 'Layer 1' or full layer path 'Layer 1::Sub Layer 2'", GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddTextParameter("Groups", "G", "Assign / update group IDs", GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddTextParameter("Keys", "K", "Attribute keys", GH_ParamAccess.list);
            pManager[5].Optional = true;
            pManager.AddTextParameter("Values", "V", "Attribute values", GH_ParamAccess.list);
            pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Attribute attribute = new Attribute();
            DA.GetData(0, ref attribute);
            // Every later setter writes to the Attribute constructed here from the input, not to
            // the incoming reference itself.
            attribute = new Attribute(attribute);

            string name = string.Empty;
            string layer = string.Empty;
            List<string> groups = new List<string>();
            List<string> keys = new List<string>();
            List<string> values = new List<string>();

            // HasName is raised only when a name arrives; without one the incoming name and flag
            // stay as they were.
            bool hasName = DA.GetData(1, ref name);
            if (hasName)
            {
                attribute.Name = name;
                attribute.HasName = hasName;
            }
            System.Drawing.Color color = System.Drawing.Color.Black;
            if (DA.GetData(2, ref color))
                attribute.ObjColor = color;

            bool hasLayer = DA.GetData(3, ref layer);

            if (hasLayer) {
                // FindName returns null when no layer has that name. The name is stored either
                // way, so this lookup only decides whether to add a remark.
                Layer _l = RhinoDoc.ActiveDoc.Layers.FindName(layer);

                if (_l == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                        "Layer \"" + layer + "\" is not in the current document and will be a new layer");

                }

                attribute.LayerName = layer;

                
            }

            bool hasGroups = DA.GetDataList(4, groups);
            bool keyBool = DA.GetDataList(5, keys);
            bool valueBool = DA.GetDataList(6, values);

            // Any supplied group list replaces the whole Groups collection rather than adding to
            // it.
            if (hasGroups)
                attribute.Groups = groups;

            // keyBool differs from valueBool when only one of the two lists is connected. When
            // neither is connected, both are false and both counts are zero, so the loop below
            // writes nothing and the Attribute is still output.
            if (keyBool != valueBool)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "To add User Data to attributes both Keys and Values must be provided");
                return;
            }
            else if (keys.Count != values.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Keys and Values must have the same count");
                return;
            }

            // Keys and values pair by index, so keys[i] is stored with values[i].
            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];
                var value = values[i];
                attribute.SetUserString(key, value);
            }

            DA.SetData(0, attribute);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_Add_01;
        public override Guid ComponentGuid => new Guid("{4371ddfd-a93a-4a14-9c42-e295c6c53c09}");
    }
}
