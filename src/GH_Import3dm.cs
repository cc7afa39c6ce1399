/*
 * Grasshopper component that reads a Rhino .3dm file and outputs copies of its object geometry
 * together with each object's attributes. SolveInstance stops quietly when the path is missing or
 * does not exist, and reads nothing until Import is true. Geometry is duplicated inside the using
 * block because the File3dm is disposed when the block ends.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Rhino.FileIO;

namespace CORE.Grasshopper
{
    public class GH_Import3dm : COREcomponent<GH_Import3dm>
    {
        public   GH_Import3dm() : base("Import 3DM", "3DM In", "Import Geometry and Attributes from a Rhino 3D Model file", Constants.ProjectName, "Files") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("FilePath", "P", "The full path to the .3dm file", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Import", "I", "If true, the file will be imported", GH_ParamAccess.item, false);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "The file's geometry", GH_ParamAccess.list);
            pManager.AddGenericParameter("Attributes", "A", "The object attributes", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = string.Empty;
            if (!DA.GetData(0, ref path)) return;
            
            bool openFile = false;
            // Import defaults to false, so a path alone never reads the file.
            DA.GetData(1, ref openFile);
            
            // A path that does not exist returns without a message.
            if (!System.IO.File.Exists(path)) return;
            
            if (openFile)
            {
                List<GeometryBase> geometries = new List<GeometryBase>();
                List<Attribute> attributes = new List<Attribute>();
                
                using (var file3dm = File3dm.Read(path))
                {
                    // File3dm.Read gives null when the file cannot be read as a 3dm model, and
                    // that case is reported as an error.
                    if (file3dm == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, path + " is not a Rhino 3D model file");
                        return;
                    }
                    foreach (var obj in file3dm.Objects)
                    {
                        if (obj.Geometry != null)
                            geometries.Add(obj.Geometry.Duplicate());
                        // Attributes are added for every object but geometry only for objects that
                        // have it, so the two output lists can differ in length.
                        attributes.Add(new Attribute(obj.Attributes));
                    }
                }
                
                DA.SetDataList(0, geometries);
                DA.SetDataList(1, attributes);
            }
        }
        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_3DM_A_01;
        public override Guid ComponentGuid => new Guid("29c0cbd0-eca5-4b7a-929a-1ae6fbe466d7");
    }
}
