/*
 * Writes text from a Grasshopper data tree to a worksheet, one group of branches per solve.
 * Branches are grouped by the first index of their path, the group matching the current run is
 * chosen, and its branches are copied into a list of lists. When Stream is true, that list is
 * written at the start address after optional settings and clearing. The workbook is then saved,
 * the written range output, and the instance closed in a finally block. Grouping happens whether
 * or not Stream is on.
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
    public class GH_ExcelWriteClassic : COREcomponent<GH_ExcelWriteClassic>
    {
        #region [Component Settings]
        public GH_ExcelWriteClassic() : base("Write To Excel Classic", "XL Out*", "Write data to an Excel worksheet", Constants.ProjectName, "Excel") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Workbook Filepath", "Wb", "Path to the excel file to open. If none is provided, the open workbook will be read or a new one will be created.", GH_ParamAccess.item);
            pManager[0].Optional = true;

            pManager.AddTextParameter("Worksheet Name", "Ws", "Worksheet name or index (starting from 1). If none is provided, the frontmost worksheet will be used", GH_ParamAccess.item);
            pManager[1].Optional = true;

            pManager.AddTextParameter("Data", "D", "A datatree of text values", GH_ParamAccess.tree);
            pManager[2].Optional = true;

            pManager.AddTextParameter("Location Address", "A", "The starting address", GH_ParamAccess.item, "A1");
            pManager[3].Optional = true;

            pManager.AddTextParameter("Settings", "O", "Excel Workbook options", GH_ParamAccess.item);
            pManager[4].Optional = true;

            pManager.AddIntegerParameter("Clear", "C", "If true, the contents of the range will be cleared prior to writing new data", GH_ParamAccess.item, 0);
            pManager[5].Optional = true;

            pManager.AddBooleanParameter("Stream", "_S", "Write data to excel", GH_ParamAccess.item, false);
            pManager[6].Optional = true;


            var rule = pManager[5] as Param_Integer;
            rule.AddNamedValue("None", 0);
            rule.AddNamedValue("Range", 1);
            rule.AddNamedValue("Sheet", 2);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Range Address", "R", "The range address", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool dostream = false;
            if (!DA.GetData(6, ref dostream)) { return; }

            // Set up variables and get input data
            string filepath = "";
            DA.GetData(0, ref filepath);

            string addrss = "A1";
            DA.GetData(3, ref addrss);

            string wsheet = "";
            DA.GetData(1, ref wsheet);

            string settings = "";
            bool applySettings = DA.GetData(4, ref settings);

            GH_Structure<GH_String> data = new GH_Structure<GH_String>();
            List<List<GH_String>> texts = new List<List<GH_String>>();
            if (!DA.GetDataTree(2, out data)) return;

            int mode = 0;
            DA.GetData(5, ref mode);

            // Key 0 is added up front so that single-level paths have a group to land in.
            Dictionary<int, List<List<GH_String>>> groups = new Dictionary<int, List<List<GH_String>>>();
            groups.Add(0, new List<List<GH_String>>());

            int i = 0;
            foreach (var path in data.Paths)
            {
                // Multi-level paths are grouped by their first index: {0;0} and {0;1} go to key 0,
                // and {1;0} goes to key 1. Single-level paths such as {0}, {1} and {2} all land in
                // key 0, so a flat tree is written as one group.
                if (path.Length > 1)
                {
                    if (!groups.ContainsKey(path.Indices[0])) groups.Add(path.Indices[0], new List<List<GH_String>>());
                    // i keeps Branches in step with Paths, which is why it is incremented once for
                    // every path.
                    groups[path.Indices[0]].Add(data.Branches[i]);

                }
                else
                {
                    groups[0].Add(data.Branches[i]);
                }

                i++;
            }

            // For paths {2;0} and {5;0}, nothing reaches key 0. Dropping it lets run 1 pick key 2
            // instead of an empty group.
            if (groups[0].Count == 0 && groups.Count > 1) groups.Remove(0); // no branch for the first run's key 0

            // The zero-based run index is clamped to the last group. With keys 0 and 1, run 1
            // takes key 0, run 2 takes key 1, and run 3 reuses key 1.
            int j = RunCount - 1;
            if (j > groups.Keys.Count - 1) j = groups.Keys.Count - 1;

            // Keys are sorted before indexing because Dictionary enumeration order is not
            // guaranteed to follow key value.
            foreach (var item in groups[groups.Keys.OrderBy(k => k).ElementAt(j)])
            {
                texts.Add(item);
            }

            // Run if stream
            if (dostream)
            {
                Excel instance = new Excel(filepath, wsheet);
                try
                {
                    if (applySettings) instance.SetSettings(settings);
                    // Mode 2 clears the instance before writing, and mode 1 becomes the boolean
                    // third argument of SetData.
                    if (mode == 2) instance.Clear();

                    var result = instance.SetData(texts, addrss, mode == 1);

                    instance.Save();
                    // The output is the start address, a colon and SetData's result, e.g. A1 and
                    // C4 give A1:C4.
                    DA.SetData(0, addrss + ":" + result);
                }
                finally
                {
                    instance.Close();
                }
            }
        }
        protected override Bitmap Icon => Resources.LORVELOR_Excel_ToFast_01;
        public override Guid ComponentGuid => new Guid("5fd2ddbd-369f-41b5-a7e2-ce0b55d5c439");
        #endregion
    }
}
