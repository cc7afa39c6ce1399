/*
 * Grasshopper component that writes a list of geometry, with optional attributes, to an SVG file.
 * SolveInstance reads six inputs by position, compiles a document through CompileRhDoc when Save
 * is true, sets its unit system from the Units input and hands the document to RhinoToSvg.ToSvg.
 * The returned text is written to directory\name.svg, the document is disposed and the path is
 * output. Unlike the Rhino exporters there is no success flag, so the path is output whenever the
 * write call returns.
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
    public class GH_ExportSvg : COREcomponent<GH_ExportSvg>
    {
        public GH_ExportSvg() : base("Export SVG", "SVG Out", "Export Geometry and Attributes to a Scalable Vector Graphics file", Constants.ProjectName, "Files") { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Geometry", "G", "The geometry to export", GH_ParamAccess.list);
            
            pManager.AddGenericParameter("Attributes", "A", "The attributes to apply", GH_ParamAccess.list);
            pManager[1].Optional = true;
            
            pManager.AddTextParameter("Directory Path", "D", "The directory path to save the file", GH_ParamAccess.item);
            pManager[2].Optional = true;
            
            pManager.AddTextParameter("File Name", "N", "The new file name", GH_ParamAccess.item);
            pManager[3].Optional = true;
            
            // Units default to None, which the picker labels Pixels.
            pManager.AddIntegerParameter("Units", "U", "The SVG units", GH_ParamAccess.item, (int)Rhino.UnitSystem.None);
            pManager[4].Optional = true;

            pManager.AddBooleanParameter("Save", "S", "If true, the new file will be written or overwritten", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
            
            // Throws if input 4 is not an integer parameter. The picker offers only the units
            // listed below, each label led by its Rhino unit integer.
            var units = pManager[4] as Param_Integer ?? throw new ArgumentException("pManager[4]");
            units.AddNamedValue("0:Pixels", (int)Rhino.UnitSystem.None);
            units.AddNamedValue("2:Millimeters", (int)Rhino.UnitSystem.Millimeters);
            units.AddNamedValue("3:Centimeters", (int)Rhino.UnitSystem.Centimeters);
            
            units.AddNamedValue("8:Inches", (int)Rhino.UnitSystem.Inches);

            units.AddNamedValue("20:Points", (int)Rhino.UnitSystem.PrinterPoints);
            units.AddNamedValue("21:Picas", (int)Rhino.UnitSystem.PrinterPicas);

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

            // This default matches the registered default of None, shown as Pixels.
            int units = (int)Rhino.UnitSystem.None;
            DA.GetData(4, ref units);

            bool save = false;
            if (!DA.GetData(5, ref save)) return;
            
            this.VerifyPath(directory);
            // Directory out and name sheet give out\sheet.svg.
            var filePath = directory + "\\" + fileName + ".svg";

            if (save)
            {
                var doc = ghGeometries.CompileRhDoc(ghAttributes);
                
                // Units go onto the document before ToSvg is called, so the conversion receives a
                // document already carrying them.
                doc.ModelUnitSystem = (UnitSystem)units;
                // WriteAllText creates the file, or overwrites an existing one, with the returned
                // text.
                System.IO.File.WriteAllText(filePath, RhinoToSvg.ToSvg(doc));
                
                doc.Dispose();
                // The path is set once the write call returns, with no success check.
                DA.SetData(0, filePath);
            }
        }
        protected override Bitmap Icon => Properties.Resources.LORVELOR_Files_SVG_01;
        public override Guid ComponentGuid => new Guid("72a305cc-03a3-4c99-8fdc-3ae00ded263e");
    }
}
