/*
 * Hidden Grasshopper component that exports geometry, with optional attributes, to a file whose
 * suffix is chosen from the Constants.Extensions enum. The extension input is filled from every
 * enum member, and SolveInstance turns the chosen integer back into the enum to name the suffix.
 * When Save is true it compiles a document through CompileRhDoc, calls Export with the built path
 * and disposes the document. The path is output only on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.FileIO;

namespace CORE.Grasshopper
{
    public class GH_ExportFile : COREcomponent<GH_ExportFile>
    {
        public   GH_ExportFile() : base("Export File", "File Out", "Description", Constants.ProjectName, "Files") { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Geometry", "G", "The geometry to export", GH_ParamAccess.list);
            
            pManager.AddGenericParameter("Attributes", "A", "The attributes to apply", GH_ParamAccess.list);
            pManager[1].Optional = true;
            
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[2].Optional = true;
            
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[3].Optional = true;
            
            pManager.AddIntegerParameter("Extension", "E", "The extension", GH_ParamAccess.item, (int)Constants.Extensions.rhp);
            pManager[4].Optional = true;

            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
            
            var extensions = pManager[4] as Param_Integer ?? throw new ArgumentException("pManager[4]");

            // Each member of Constants.Extensions becomes a named value, labelled with its member
            // name and carrying its integer, so the picker always matches the enum.
            foreach (Constants.Extensions ext in Enum.GetValues(typeof(Constants.Extensions)))
            {
                extensions.AddNamedValue(ext.ToString(), (int)ext);
            }
        }
        
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("File path", "P", "The new file path location", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghGeometries = new List<IGH_Goo>();
            if (!DA.GetDataList(0, ghGeometries)) return;
            
            var ghAttributes = new List<Attribute>();
            DA.GetDataList(1, ghAttributes);

            string directory = string.Empty;
            DA.GetData(2, ref directory);

            string fileName = DateTime.UtcNow.ToString("yyyy-dd-M_HH-mm-ss");
            DA.GetData(3, ref fileName);

            int extension = (int)Constants.Extensions.rhp;
            // Unlike the other optional inputs, a missing extension ends the solve here.
            if (!DA.GetData(4, ref extension)) return;
            
            bool save = false;
            if (!DA.GetData(5, ref save)) return;

            this.VerifyPath(directory);
            // Casting the integer to the enum and concatenating it uses the member name. The
            // default rhp with name part and directory out gives out\part.rhp, while an integer
            // that is not a member appears as its digits.
            var filePath = directory + "\\" + fileName + "." + (Constants.Extensions)extension ;

            if (save)
            {
                var doc = ghGeometries.CompileRhDoc(ghAttributes);
                // Export is given only the path, and the document is disposed afterwards whether
                // or not the write succeeded.
                bool written = doc.Export(filePath);
                doc.Dispose();
                
                if (written) DA.SetData(0, filePath);
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The file could not be written: " + filePath);
            }
        }

        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_EXP_01;
        public override Guid ComponentGuid => new Guid("398865cc-3621-4e2a-9b98-17363ec3200f");
    }
}
