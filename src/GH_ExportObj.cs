/*
 * Grasshopper component that exports a list of geometry, with optional attributes, to a Wavefront
 * .obj file. SolveInstance reads the five inputs by position and builds the path from directory,
 * name and a fixed .obj suffix. When Save is true it compiles a document through CompileRhDoc,
 * exports it and disposes it. The path is output only when Export reports success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.FileIO;

namespace CORE.Grasshopper
{
    public class GH_ExportObj : COREcomponent<GH_ExportObj>
    {
        public   GH_ExportObj() : base("Export OBJ", "OBJ Out", "Export Geometry to an OBJ file", Constants.ProjectName, "Files") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        
        /// <summary>
        /// SolveInstance reads these by index: geometry 0, attributes 1, directory 2, name 3, save
        /// 4.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Geometry", "G", "The geometry to export", GH_ParamAccess.list);
            
            pManager.AddGenericParameter("Attributes", "A", "The attributes to apply", GH_ParamAccess.list);
            pManager[1].Optional = true;
            
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[2].Optional = true;
            
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[3].Optional = true;

            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[4].Optional = true;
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

            // Without a File Name input, the name is the UTC time as
            // year-day-month_hours-minutes-seconds.
            string fileName = DateTime.UtcNow.ToString("yyyy-dd-M_HH-mm-ss");
            DA.GetData(3, ref fileName);

            bool save = false;
            if (!DA.GetData(4, ref save)) return;
            
            // VerifyPath sees the directory on every solve that reaches this point, before the
            // Save check.
            this.VerifyPath(directory);
            // The suffix is fixed, so Export always receives a path ending in .obj: directory out
            // and name mesh give out\mesh.obj.
            var filePath = directory + "\\" + fileName + ".obj";

            if (save)
            {
                var doc = ghGeometries.CompileRhDoc(ghAttributes);
                bool written = doc.Export(filePath);
                doc.Dispose();
                
                // On failure the output stays empty and an error message gives the path.
                if (written) DA.SetData(0, filePath);
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The file could not be written: " + filePath);
            }
        }

        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_OBJ_01;
        public override Guid ComponentGuid => new Guid("d02337fa-c1d1-45bc-8391-78c0d42cce3e");
    }
}
