/*
 * Grasshopper component that writes a list of geometry, with optional attributes, to a Rhino .3dm
 * file. SolveInstance reads the seven inputs by position, fills in defaults for anything left
 * empty, clamps the requested file version and builds the target path. Only when Save is true does
 * it compile a document through CompileRhDoc, set its unit system, write it with FileWriteOptions
 * and dispose it. After a successful write the output carries the path; a failed write produces an
 * error message instead.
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
    public class GH_Export3dm : COREcomponent<GH_Export3dm>
    {
        public   GH_Export3dm() : base("Export 3DM", "3DM Out", "Export Geometry and Attributes to a Rhino 3D Model file", Constants.ProjectName, "Files") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by index, so these seven registrations must keep their
            // order: geometry 0, attributes 1, directory 2, name 3, units 4, version 5, save 6.
            pManager.AddGenericParameter("Geometries", "G", $"The geometry to export{Environment.NewLine}(Brep, Curve, Mesh, Point, PointCloud, SubD, Surface)", GH_ParamAccess.list);
            
            pManager.AddGenericParameter("Attributes", "A", "The attributes to apply", GH_ParamAccess.list);
            pManager[1].Optional = true;
            
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[2].Optional = true;
            
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[3].Optional = true;
            
            pManager.AddIntegerParameter("Units", "U", "The Document Units", GH_ParamAccess.item, (int)Rhino.UnitSystem.Meters);
            pManager[4].Optional = true;
            
            pManager.AddIntegerParameter("Version", "V", "The version of Rhino", GH_ParamAccess.item, (int)Constants.FileVersion.Seven);
            pManager[5].Optional = true;

            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[6].Optional = true;
            
            // Throws if input 5 is not the integer parameter added above, for example after the
            // inputs are reordered; the named values give it a Rhino 5, 6 or 7 picker.
            var versions = pManager[5] as Param_Integer ?? throw new ArgumentException("pManager[5]");
            versions.AddNamedValue("Rhino 5", (int)Constants.FileVersion.Five);
            versions.AddNamedValue("Rhino 6", (int)Constants.FileVersion.Six);
            versions.AddNamedValue("Rhino 7", (int)Constants.FileVersion.Seven);
            
            var units = pManager[4] as Param_Integer ?? throw new ArgumentException("pManager[4]");
            // Each label leads with the integer of its Rhino unit, so typing that number or
            // picking the name gives the same unit.
            units.AddNamedValue("0:None"       , (int)Rhino.UnitSystem.None);
            units.AddNamedValue("1:Microns"    , (int)Rhino.UnitSystem.Microns);
            units.AddNamedValue("2:Millimeters", (int)Rhino.UnitSystem.Millimeters);
            units.AddNamedValue("3:Centimeters", (int)Rhino.UnitSystem.Centimeters);
            units.AddNamedValue("4:Meters"     , (int)Rhino.UnitSystem.Meters);
            units.AddNamedValue("5:Kilometers" , (int)Rhino.UnitSystem.Kilometers);
            
            units.AddNamedValue("6:Microinches", (int)Rhino.UnitSystem.Microinches);
            units.AddNamedValue("7:Mils"       , (int)Rhino.UnitSystem.Mils);
            units.AddNamedValue("8:Inches"     , (int)Rhino.UnitSystem.Inches);
            units.AddNamedValue("9:Feet"       , (int)Rhino.UnitSystem.Feet);
            units.AddNamedValue("10:Miles"     , (int)Rhino.UnitSystem.Miles);
            
            units.AddNamedValue("19:Yards"      , (int)Rhino.UnitSystem.Yards);
            
            units.AddNamedValue("20:PrinterPoints"     , (int)Rhino.UnitSystem.PrinterPoints);
            units.AddNamedValue("21:PrinterPicas"     , (int)Rhino.UnitSystem.PrinterPicas);
        }
        
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("File path", "P", "The new file path location", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghGeometries = new List<IGH_Goo>();
            // An empty or missing geometry list ends the solve here with no output.
            if (!DA.GetDataList(0, ghGeometries)) return;
            
            var ghAttributes = new List<Attribute>();
            DA.GetDataList(1, ghAttributes);
            
            string directory = string.Empty;
            DA.GetData(2, ref directory);

            // The fallback name comes from the current UTC time: year, day of month, month without
            // a leading zero, then hours, minutes and seconds. A File Name input replaces it.
            string fileName = DateTime.UtcNow.ToString("yyyy-dd-M_HH-mm-ss");
            DA.GetData(3, ref fileName);

            int units = (int)Rhino.UnitSystem.Meters;
            DA.GetData(4, ref units);

            int version = (int)Constants.FileVersion.Seven;
            DA.GetData(5, ref version);
            // Values below Five are raised to Five and values above Seven are lowered to Seven,
            // which keeps the version within what the picker offers.
            if (version < (int)Constants.FileVersion.Five) version = (int)Constants.FileVersion.Five;
            if (version > (int)Constants.FileVersion.Seven) version = (int)Constants.FileVersion.Seven;

            bool save = false;
            if (!DA.GetData(6, ref save)) return;
            
            // VerifyPath is called on the directory before the path is built, even when Save is
            // false.
            this.VerifyPath(directory);
            // Directory out and name part give out\part.3dm.
            var filePath = directory + "\\" + fileName + ".3dm";

            if (save)
            {
                var doc = ghGeometries.CompileRhDoc(ghAttributes);
                
                FileWriteOptions options = new FileWriteOptions
                {
                    IncludeRenderMeshes = true,
                    IncludePreviewImage = true,
                    IncludeBitmapTable = true,
                    WriteUserData = true,
                    FileVersion = version
                };

                // Units are set on the compiled document before writing, with the input integer
                // cast straight to UnitSystem.
                doc.ModelUnitSystem = (UnitSystem)units;
                bool written = doc.Write3dmFile(filePath, options);
                // The document is disposed as soon as the write returns, whether or not it
                // succeeded.
                doc.Dispose();
                
                if (written) DA.SetData(0, filePath);
                else AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The file could not be written: " + filePath);
            }
        }

        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_3DM_01;
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("de2313e9-b6dd-405e-b538-31983d32307d");
    }
}
