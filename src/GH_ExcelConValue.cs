/*
 * Applies a single-color, value-based conditional format to a worksheet range. The Type input is
 * an integer whose named values are built from the Excel.Conditions enum, and SolveInstance casts
 * it back to that enum. It passes the enum together with the comparison value and color to
 * SetConditionalValue. Writing happens only when Stream is true: settings are applied if given,
 * existing conditions on the range are cleared, the new one is added, the workbook is saved and
 * the output set. The instance is closed in a finally block.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using CORE.Grasshopper.Properties;

namespace CORE.Grasshopper
{
    public class GH_ExcelConValue : COREcomponent<GH_ExcelConValue>
    {
        #region [Component Settings]
        public GH_ExcelConValue() : base("Excel Conditional Value", "XL Value", "Applies Value based Conditional Formatting to an Excel Range", Constants.ProjectName, "Excel") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Workbook Filepath", "Wb", "Path to the excel file to open. If none is provided, the open workbook will be read or a new one will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;

            pManager.AddTextParameter("Worksheet Name", "Ws", "Worksheet name or index (starting from 1). If none is provided, the frontmost worksheet will be used", GH_ParamAccess.item);
            pManager[1].Optional = true;

            pManager.AddTextParameter("Range", "R", "An optional Range to select", GH_ParamAccess.item);
            pManager[2].Optional = true;

            pManager.AddIntegerParameter("Type", "T", "The conditional formatting type", GH_ParamAccess.item, 0);
            pManager[3].Optional = true;
            
            // Value is the only input not marked optional, and SolveInstance returns without
            // output until it has one.
            pManager.AddTextParameter("Value", "V", "The value to check against", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "C", "The conditional formatting color", GH_ParamAccess.item, Color.CornflowerBlue);
            pManager[5].Optional = true;

            pManager.AddTextParameter("Settings", "O", "Excel Workbook options", GH_ParamAccess.item);
            pManager[6].Optional = true;

            pManager.AddBooleanParameter("Stream", "_S", "Write data to excel", GH_ParamAccess.item, false);
            pManager[7].Optional = true;

            // Each Excel.Conditions member becomes a named value carrying its numeric enum value,
            // so the menu choice and the cast in SolveInstance refer to the same member. Adding or
            // reordering enum members changes what a stored integer means.
            var list = pManager[3] as Param_Integer;
            foreach (Excel.Conditions item in Enum.GetValues(typeof(Excel.Conditions)))
            {
                list.AddNamedValue(item.ToString(), (int)item);
            }
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Range Address", "R", "The range address", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool dostream = false;
            if (!DA.GetData(7, ref dostream)) { return; }

            // Set up variables and get input data
            string filepath = "";
            DA.GetData(0, ref filepath);

            string addrss = "";
            DA.GetData(2, ref addrss);

            string wsheet = "";
            DA.GetData(1, ref wsheet);

            string value = "";
            // Value, Type and Color each stop the solve when no value can be read. Type and Color
            // fall back to their registered defaults, 0 and CornflowerBlue, when left unconnected.
            if (!DA.GetData(4, ref value)) return;

            int type = 0;
            if (!DA.GetData(3, ref type)) return;

            Color color = Color.CornflowerBlue;
            if (!DA.GetData(5, ref color)) return;

            string settings = "";
            bool applySettings = DA.GetData(6, ref settings);

            // Run if stream
            if (dostream)
            {
                Excel instance = new Excel(filepath, wsheet);
                try
                {
                    if (applySettings) instance.SetSettings(settings);
                    instance.ClearConditions(addrss);

                    // The integer maps straight onto Excel.Conditions, and the default of 0
                    // selects whichever member has the value 0.
                    var result = instance.SetConditionalValue(addrss, (Excel.Conditions)type, value, color);

                    // Save runs before the output is set, so if Save throws, the Range Address
                    // output stays empty.
                    instance.Save();
                    DA.SetData(0, result);
                }
                finally
                {
                    instance.Close();
                }
            }
        }
        protected override Bitmap Icon => Resources.LORVELOR_Excel_ConditionalV_01;
        public override Guid ComponentGuid => new Guid("673997b0-f2dc-4f4c-a7c9-ca4bc2e6f939");
        #endregion
    }
}
