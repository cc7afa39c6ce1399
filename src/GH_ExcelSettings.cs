/*
 * Builds the comma-separated settings text that the other Excel components take on their Settings
 * input and pass to SetSettings. Each of the four boolean inputs becomes a key:value pair in a
 * fixed order. With only Save set to true, the output is
 * clearValues:false,clearFormatting:false,save:true,close:false.
 */
using System;
using System.Collections.Generic;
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
    public class GH_ExcelSettings : COREcomponent<GH_ExcelSettings>
    {
        #region [Component Settings]
        public GH_ExcelSettings() : base("Excel Settings", "XL Settings", "Sets optional settings for workbooks and worksheets.", Constants.ProjectName, "Excel") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Clear Values", "V", "Clear the content of a Worksheet", GH_ParamAccess.item, false);
            pManager[0].Optional = true;

            pManager.AddBooleanParameter("Clear Formatting", "F", "Clear the formatting of a Worksheet", GH_ParamAccess.item, false);
            pManager[1].Optional = true;

            pManager.AddBooleanParameter("Save", "S", "Save the Worksheet", GH_ParamAccess.item, false);
            pManager[2].Optional = true;

            pManager.AddBooleanParameter("Close", "C", "Close the Worksheet", GH_ParamAccess.item, false);
            pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Excel Settings", "O", "Text based settings", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The pairs are collected in input order and joined once at the end, so there is no
            // trailing comma.
            var results = new List<string>();

            bool clearD = false;
            DA.GetData(0, ref clearD);
            // bool.ToString returns True or False, and ToLower turns these into the lowercase true
            // and false written into the text. An input that can't be read keeps its initial
            // false.
            results.Add("clearValues:" + clearD.ToString().ToLower());

            bool clearF = false;
            DA.GetData(1, ref clearF);
            results.Add("clearFormatting:" + clearF.ToString().ToLower());

            bool save = false;
            DA.GetData(2, ref save);
            results.Add("save:" + save.ToString().ToLower());

            bool close = false;
            DA.GetData(3, ref close);
            results.Add("close:" + close.ToString().ToLower());

            // One string is output on every solve, and this component never opens a workbook
            // itself.
            DA.SetData(0, string.Join(",", results));
        }
        protected override Bitmap Icon => Resources.LORVELOR_Excel_Settings_01;
        public override Guid ComponentGuid => new Guid("2a28aed9-336f-43a3-aa4e-50c2747f3623");
        #endregion
    }
}
