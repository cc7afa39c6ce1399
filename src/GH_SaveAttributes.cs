/*
 * Writes a list of CORE Attributes to a JSON or CSV file in a given directory and outputs the full
 * path written. Nothing is written unless the Save input is true. The Format input chooses the
 * serializer and the matching extension. The file name defaults to a UTC timestamp when none is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using CORE;
using CORE.Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace CORE.Grasshopper
{
    public class GH_SaveAttributes : COREcomponent<GH_SaveAttributes>
    {
        public GH_SaveAttributes()
          : base("Save Attributes", "Save Attr",
              "Saves attributes to a JSON or CSV file",
                Constants.ProjectName, "Document")
        { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Attributes", "A", "The attributes to apply", GH_ParamAccess.list);
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[2].Optional = true;
            // Format and Save carry defaults of 0 and false, so they have values even when
            // unconnected.
            pManager.AddIntegerParameter("Format", "F", "The export format", GH_ParamAccess.item, 0);
            pManager[3].Optional = true;
            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[4].Optional = true;



            // Named values give the Format input a picker where 0 means JSON and 1 means CSV.
            Param_Integer selMode = (Param_Integer)pManager[3];
            selMode.AddNamedValue("JSON", 0);
            selMode.AddNamedValue("CSV", 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("File path", "P", "The new file path location", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Attribute> attributes = new List<Attribute>();
            DA.GetDataList(0, attributes);

            string dirPath = string.Empty;
            bool hasPath = DA.GetData(1, ref dirPath);

            // The timestamp is only the default; a connected File Name overwrites it.
            string fileName = DateTime.UtcNow.ToString("yyyy-dd-M_HH-mm-ss");
            bool hasName = DA.GetData(2, ref fileName);

            int format = 0;
            DA.GetData(3, ref format);

            bool saveBool = false;
            // The solve stops here only when Save yields no data.
            if (!DA.GetData(4, ref saveBool))
                return;

            // VerifyPath receives this component along with the directory text.
            GhExtensions.VerifyPath(this, dirPath);


            // Example: directory C:\out and name walls give C:\out\walls, before the extension is
            // added.
            var path = dirPath + @"\" + fileName;

            // Appends json or csv to the file path
            if (saveBool)
            {
                // Only 0 selects JSON; any other integer, including values beyond 1, writes CSV.
                if (format == 0)
                {
                    path = path + ".json";
                    // File.WriteAllText creates the file, or replaces the contents of an existing
                    // one.
                    File.WriteAllText(path, attributes.ToJson());

                }
                else
                {
                    path = path + ".csv";
                    File.WriteAllText(path, attributes.ToCsv());

                }
                // Outputs the file path
                DA.SetData(0, path);
            }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.LORVELOR_Attr_SaveB_01;
        public override Guid ComponentGuid => new Guid("{e96082f8-9bb1-438c-ae58-4e1267c7090a}");
    }
}
