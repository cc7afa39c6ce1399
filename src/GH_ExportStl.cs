/*
 * Grasshopper component that exports a list of meshes to a stereolithography .stl file. There is
 * no attributes input, so SolveInstance passes an empty attribute list to CompileRhDoc along with
 * the meshes. With Save true it exports the compiled document to directory\name.stl and disposes
 * it. The path is output only when Export succeeds.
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
    public class GH_ExportStl : COREcomponent<GH_ExportStl>
    {
        public   GH_ExportStl() : base("Export STL", "STL Out", "Export Geometry to a Stereolithography file", Constants.ProjectName, "Files") { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs are read by index in SolveInstance: meshes 0, directory 1, name 2, save 3.
            pManager.AddMeshParameter("Meshes", "M", "The meshes to export", GH_ParamAccess.list);
            
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[1].Optional = true;
            
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[2].Optional = true;

            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[3].Optional = true;
        }
        
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("File path", "P", "The new file path location", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Meshes are collected as IGH_Goo so they can go through the same CompileRhDoc call as
            // the generic exporters; an empty list ends the solve.
            var ghMeshes = new List<IGH_Goo>();
            if (!DA.GetDataList(0, ghMeshes)) return;
            
            // This list stays empty for the whole solve, since nothing is read into it.
            var ghAttributes = new List<Attribute>();

            string directory = string.Empty;
            DA.GetData(1, ref directory);

            string fileName = DateTime.UtcNow.ToString("yyyy-dd-M_HH-mm-ss");
            DA.GetData(2, ref fileName);

            bool save = false;
            if (!DA.GetData(3, ref save)) return;
            
            this.VerifyPath(directory);
            // Directory out and name part give out\part.stl.
            var filePath = directory + "\\" + fileName + ".stl";

            if (save)
            {
                var doc = ghMeshes.CompileRhDoc(ghAttributes);
                // Export is given the .stl path, and the document is disposed right after,
                // whatever the result.
                bool written = doc.Export(filePath);
                doc.Dispose();
                
                if (written) DA.SetData(0, filePath);
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The file could not be written: " + filePath);
            }
        }

        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_STL_01;
        public override Guid ComponentGuid => new Guid("0b165308-6aa1-43ec-8a9d-7cff48f4f800");
    }
}
