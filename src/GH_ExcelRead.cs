/*
 * Reads a worksheet range into a Grasshopper data tree. Each solve builds a branch path from the
 * filepath input's structure and the run count. When Stream is true, it opens the workbook,
 * applies optional settings, reads the range under that path and hooks the component to live
 * updates if asked. It then saves, clears the instance and outputs the tree, closing the instance
 * in a finally block.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Rhino;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using CORE.Grasshopper.Properties;
using Grasshopper.Kernel.Parameters;

namespace CORE.Grasshopper
{
    public class GH_ExcelRead : COREcomponent<GH_ExcelRead>
    {
        #region [Component Settings]
        public GH_ExcelRead() : base("Read From Excel", "XL In", "Read data from an Excel worksheet", Constants.ProjectName, "Excel") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Workbook Filepath", "Wb", "Path to the excel file to open. If none is provided, the open workbook will be read or a new one will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;

            pManager.AddTextParameter("Worksheet Name", "Ws", "Worksheet name or index (starting from 1). If none is provided, the frontmost worksheet will be used", GH_ParamAccess.item);
            pManager[1].Optional = true;

            pManager.AddTextParameter("Range", "R", "An optional Range to select", GH_ParamAccess.item);
            pManager[2].Optional = true;

            pManager.AddBooleanParameter("Live", "L", "If true, any changes to the contents of the sheet will update this component", GH_ParamAccess.item, false);
            pManager[3].Optional = true;

            pManager.AddTextParameter("Settings", "O", "Excel Workbook options", GH_ParamAccess.item);
            pManager[4].Optional = true;

            pManager.AddBooleanParameter("Stream", "_S", "True to Read data from excel", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Data", "D", "The data ready by row. Each Row is a branch with columns in a list.", GH_ParamAccess.tree);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // RunCount starts at 1, so RunCount - 1 is the zero-based solve index. With one
            // filepath branch the base path stays {} and run 2 gives {1}. With filepath branches
            // {0} and {1}, run 2 takes {1} and appends 1 to give {1;1}, so each run's rows land
            // under their own path.
            GH_Path path = new GH_Path();
            if (Params.Input[0].VolatileData.PathCount > 1) path = Params.Input[0].VolatileData.get_Path(RunCount - 1);
            path = path.AppendElement(RunCount - 1);

            bool dostream = false;
            if (!DA.GetData(5, ref dostream)) { return; }

            // Set up variables and get input data
            string filepath = "";
            DA.GetData(0, ref filepath);

            string wsheet = "";
            DA.GetData(1, ref wsheet);

            string range = "";
            DA.GetData(2, ref range);

            string settings = "";
            bool applySettings = DA.GetData(4, ref settings);

            bool live = false;
            // Live defaults to false. If no value can be read, the solve stops before any workbook
            // is opened.
            if (!DA.GetData(3, ref live)) return;

            // Run if stream
            if (dostream)
            {
                Excel instance = new Excel(filepath, wsheet);
                try
                {
                    if (applySettings) instance.SetSettings(settings);
                    var result = instance.GetData(path, range);

                    // GoLive is handed this component and runs only when Live is true, after the
                    // data has already been read.
                    if (live) instance.GoLive(this);

                    // Save and Clear run after GetData has produced result, and the tree is output
                    // only if both return without throwing.
                    instance.Save();
                    instance.Clear();

                    DA.SetDataTree(0, result);
                }
                finally
                {
                    instance.Close();
                }
            }
        }
        protected override Bitmap Icon => Resources.LORVELOR_Excel_From_01;
        public override Guid ComponentGuid => new Guid("a803847f-e2eb-4bac-a8f3-bc57e7d55caa");
        #endregion
    }
}
