/*
 * Sets drawing properties on a CORE Attribute: stroke color, stroke weight, stroke pattern and
 * fill color. It starts from an optional incoming Attribute and changes only the fields whose
 * inputs carry data, then outputs the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;

using CORE;
using CORE.Grasshopper;

namespace CORE.Grasshopper
{
    public class GH_SetGraphics : COREcomponent<GH_SetGraphics>
    {
        public GH_SetGraphics()
          : base("Set Graphics", "Set Graphic",
              "Sets the drawn graphics associated with a document object",
                Constants.ProjectName, "Document")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "*A", "An optional attribute object to update. If empty a new attribute object will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager.AddColourParameter("Stroke Color", "S", "The stroke color", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("Stroke Weight", "W", "The stroke weight", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter("Stroke Pattern", "P", "The stroke pattern", GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddColourParameter("Fill Color", "*F", "Fill color for SVG exports (note: will not affect Rhino display or most other formats)", GH_ParamAccess.item);
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Attribute", "A", "A CORE Attribute object", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Attribute attribute = new Attribute();

            DA.GetData(0, ref attribute);
            // The setters below act on the Attribute constructed here from the input.
            attribute = new Attribute(attribute);

            // Local defaults such as black and 1.0 are never stored on their own. A field changes
            // only when GetData succeeds, which has already overwritten the local.
            var strokeColor = Color.Black;
            if (DA.GetData(1, ref strokeColor))
                attribute.StrokeColor = strokeColor;

            var strokeWeight = 1.0;
            if (DA.GetData(2, ref strokeWeight))
                attribute.StrokeWeight = strokeWeight;

            List<double> strokePattern = new List<double>();
            // The pattern is stored as one comma-separated string; for example, the list 2.0, 1.5
            // becomes "2,1.5".
            if (DA.GetDataList(3, strokePattern))
                attribute.StrokePattern = string.Join(",", strokePattern);

            var fillColor = Color.Black;
            // The fill color is only stored on the Attribute; the input description says it
            // applies to SVG exports.
            if (DA.GetData(4, ref fillColor))
                attribute.FillColor = fillColor;

            DA.SetData(0, attribute);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_Graphics_01;
        public override Guid ComponentGuid => new Guid("{a9fb9240-717a-46db-8d4d-3f6cf8f301f2}");
    }
}
