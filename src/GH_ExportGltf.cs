/*
 * Declares a hidden Grasshopper component that takes a list of meshes with optional directory,
 * file name and Save inputs, and offers one text output for a file path.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.FileIO;

namespace CORE.Grasshopper
{
    public class GH_ExportGltf : COREcomponent<GH_ExportGltf>
    {
        public   GH_ExportGltf() : base("Export GLTF", "GLTF Out", "Description", Constants.ProjectName, "Files") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Meshes at index 0 is the only required input; the three that follow are marked
            // optional.
            pManager.AddMeshParameter("Meshes", "M", "The meshes to export", GH_ParamAccess.list);
            
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[1].Optional = true;
            
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[2].Optional = true;

            // Save defaults to false, so without a connected value the component is set not to
            // write.
            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[3].Optional = true;
        }
        
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("File path", "P", "The new file path location", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
        }

        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_GLTF_01;
        /// <summary>
        /// Grasshopper stores this component in definitions under this fixed GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("39fe8559-3543-490f-8187-003bd206e92e");
    }
}
