/*
 * Applies a color-scale conditional format to a worksheet range. SolveInstance reads the inputs
 * and makes sure the color list has at least two entries. Only when Stream is true does it open an
 * Excel instance and apply the settings text if one was given. It then clears the range's existing
 * conditions, applies a two- or three-color scale, saves, and closes the instance in a finally
 * block. The Range Address output comes from the value SetConditionalScale returns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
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
    public class GH_ExcelConScale : COREcomponent<GH_ExcelConScale>
    {
        #region [Component Settings]
        public GH_ExcelConScale() : base("Excel Conditional Scale", "XL Scale", "Applies Scalar Conditional Formatting to an Excel Range", Constants.ProjectName, "Excel") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Workbook Filepath", "Wb", "Path to the excel file to open. If none is provided, the open workbook will be read or a new one will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;

            pManager.AddTextParameter("Worksheet Name", "Ws", "Worksheet name or index (starting from 1). If none is provided, the frontmost worksheet will be used", GH_ParamAccess.item);
            pManager[1].Optional = true;

            pManager.AddTextParameter("Range", "R", "An optional Range to select", GH_ParamAccess.item);
            pManager[2].Optional = true;

            pManager.AddColourParameter("Colors", "C", "The conditional formatting colors", GH_ParamAccess.list);
            pManager[3].Optional = true;

            pManager.AddTextParameter("Settings", "O", "Excel Workbook options", GH_ParamAccess.item);
            pManager[4].Optional = true;

            pManager.AddBooleanParameter("Stream", "_S", "Write data to excel", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Range Address", "R", "The range address", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool dostream = false;
            // Stream is read first, and the solve ends with no output when no Stream value can be
            // read; every other input is read after it.
            if (!DA.GetData(5, ref dostream)) { return; }

            // Set up variables and get input data
            string filepath = "";
            DA.GetData(0, ref filepath);

            string addrss = "";
            DA.GetData(2, ref addrss);

            string wsheet = "";
            DA.GetData(1, ref wsheet);
            
            List<Color> colors = new List<Color>();
            // With no colors connected, the default scale runs from white to CornflowerBlue. A
            // single color gets white put in front, so [Red] becomes [White, Red] and white
            // becomes the first color of the scale.
            if (!DA.GetDataList(3, colors))
            {
                colors = new List<Color>() { Color.White, Color.CornflowerBlue };
            }
            else
            {
                if (colors.Count < 2) colors.Insert(0, Color.White);
            }

            string settings = "";
            // applySettings records whether a settings string was supplied, so SetSettings runs
            // only when settings text is actually connected.
            bool applySettings = DA.GetData(4, ref settings);

            // Run if stream
            if (dostream)
            {
                Excel instance = new Excel(filepath, wsheet);
                try
                {
                    if (applySettings) instance.SetSettings(settings);
                    // Existing conditions on the range are cleared before the new scale is added.
                    instance.ClearConditions(addrss);

                    // Exactly two colors give a two-color scale. Three or more use only the first
                    // three, so any fourth or later color is ignored.
                    if (colors.Count == 2)
                    {
                        var result = instance.SetConditionalScale(addrss, colors[0], colors[1]);
                        DA.SetData(0, result);
                    }
                    else if (colors.Count > 2)
                    {
                        var result = instance.SetConditionalScale(addrss, colors[0], colors[1], colors[2]);
                        DA.SetData(0, result);
                    }

                    instance.Save();
                }
                finally
                {
                    // Close sits in finally, so it runs even when an earlier call throws and the
                    // instance opened above still gets closed.
                    instance.Close();
                }
            }
        }
        protected override Bitmap Icon => Resources.LORVELOR_Excel_Conditional_01;
        public override Guid ComponentGuid => new Guid("68e4d67f-56e0-48cd-a4f9-6634946e28ae");
        #endregion
    }
}
