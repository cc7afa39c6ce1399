/*
 * Lists steel section names from a static catalog, chosen by a unit system and a shape type, and
 * can narrow that list to names the user supplies. Input registration attaches named values so
 * both integer inputs show enum labels rather than raw numbers. SolveInstance reads the two
 * integers, casts them to the enums and asks DetermineShapeType for the matching catalog's names.
 * It then outputs either that whole list or only the requested names found in it, with a warning
 * naming the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
namespace CORE.Grasshopper
{
    /// <summary>
    /// Grasshopper component with one output; the shown methods keep no state between solves.
    /// </summary>
    public class GH_TTProfileSelector : COREcomponent<GH_TTProfileSelector>
    {
        public GH_TTProfileSelector()
          : base("Profile Selector", "SelProf", "Select a steel shape section from a System, Shape Type, and optional Section Names.", Constants.ProjectName, "Structural")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Imperial is 0 and Metric is 1, the integers the System input carries; DetermineShapeType
        /// treats every value other than Imperial as metric.
        /// </summary>
        public enum Systems
        {
            Imperial, 
            Metric
        }

        /// <summary>
        /// Members take values 0 to 13 in declaration order, WShape 0 through LLShape 13; the Shape
        /// Type integer is cast straight to this enum, so reordering members changes which catalog
        /// a saved integer selects.
        /// </summary>
        public enum Types
        {
            WShape,
            MShape,
            SShape,
            HPShape,
            CChannel,
            MCChannel,
            Angle,
            WTShape,
            MTShape,
            STShape,
            HSSTube,
            HSSPipe,
            Pipe,
            LLShape
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Default 0 selects Imperial when nothing is connected.
            pManager.AddIntegerParameter("System", "S", "The system", GH_ParamAccess.item, 0);
            pManager[0].Optional = true;
            // Default 0 selects WShape when nothing is connected.
            pManager.AddIntegerParameter("Shape Type", "T", "The shape type", GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
            // List access with no default, so an unconnected input yields an empty list, which
            // SolveInstance reads as no filter.
            pManager.AddTextParameter("Section Names", "N", "Optional section names", GH_ParamAccess.list);
            pManager[2].Optional = true;

            // The cast holds because AddIntegerParameter creates a Param_Integer; the named values
            // map labels such as "Metric" to 1.
            var system = (Param_Integer)pManager[0];
            system.AddNamedValue(Systems.Imperial.ToString(), (int)Systems.Imperial);
            system.AddNamedValue(Systems.Metric.ToString(), (int)Systems.Metric);
            var types = (Param_Integer)pManager[1];

            // Gives every Types member a label, so the Shape Type input offers all fourteen shapes
            // without listing them by hand.
            foreach (Types type in Enum.GetValues(typeof(Types)))
            {
                types.AddNamedValue(type.ToString(), (int)type);
            }
        }

        /// <summary>
        /// Projects each catalog entry to its NAME, in the dictionary's enumeration order, into a
        /// new list on each call; a type outside the enum's range, such as 20, falls to the default
        /// branch and yields W shapes.
        /// </summary>
        private List<string> DetermineShapeType(Systems system, Types type)
        {
            // Any system value other than 0, for example 5, takes the metric branch.
            if (system == Systems.Imperial)
            {
                switch (type)
                {
                    case Types.WShape:
                        return SteelCatalog.myWShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.HSSPipe:
                        return SteelCatalog.myHSSPipes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.MShape:
                        return SteelCatalog.myMShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.HPShape:
                        return SteelCatalog.myHPShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.SShape:
                        return SteelCatalog.mySShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.CChannel:
                        return SteelCatalog.myCChannels.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.MCChannel:
                        return SteelCatalog.myMCChannels.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.Angle:
                        return SteelCatalog.myAngles.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.WTShape:
                        return SteelCatalog.myWTShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.MTShape:
                        return SteelCatalog.myMTShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.STShape:
                        return SteelCatalog.mySTShapes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.HSSTube:
                        return SteelCatalog.myHSSTubes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.Pipe:
                        return SteelCatalog.myPipes.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.LLShape:
                        return SteelCatalog.myLLShapes.Values.ToList().Select(o => o.NAME).ToList();
                    // Reached only for integers that match no Types member.
                    default:
                        return SteelCatalog.myWShapes.Values.ToList().Select(o => o.NAME).ToList();
                }
            }
            else
            {
                switch (type)
                {
                    case Types.WShape:
                        return SteelCatalog.myWShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.HSSPipe:
                        return SteelCatalog.myHSSPipesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.MShape:
                        return SteelCatalog.myMShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.HPShape:
                        return SteelCatalog.myHPShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.SShape:
                        return SteelCatalog.mySShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.CChannel:
                        return SteelCatalog.myCChannelsMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.MCChannel:
                        return SteelCatalog.myMCChannelsMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.Angle:
                        return SteelCatalog.myAnglesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.WTShape:
                        return SteelCatalog.myWTShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.MTShape:
                        return SteelCatalog.myMTShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.STShape:
                        return SteelCatalog.mySTShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.HSSTube:
                        return SteelCatalog.myHSSTubesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.Pipe:
                        return SteelCatalog.myPipesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    case Types.LLShape:
                        return SteelCatalog.myLLShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                    default:
                        return SteelCatalog.myWShapesMetric.Values.ToList().Select(o => o.NAME).ToList();
                }
            }
        }

        /// <summary>
        /// Removes every named value from the given parameter and adds none back.
        /// </summary>
        public void SetNamedValues(Param_Integer param)
        {
            param.ClearNamedValues();
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Section Names", "S", "Section name strings", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stays 0, meaning Imperial, if GetData leaves it unchanged.
            var intSystem = 0;
            DA.GetData(0, ref intSystem);
            var intType = 0;
            DA.GetData(1, ref intType);
            // The casts do no range check; out-of-range integers are handled by the fallbacks in
            // DetermineShapeType.
            var options = DetermineShapeType((Systems)intSystem, (Types)intType);
            var sectionNames = new List<string>();
            DA.GetDataList(2, sectionNames);
            // With no names given, the full catalog list is output instead.
            if (sectionNames.Count > 0)
            {
                List<string> remove = new List<string>();
                List<string> keep = new List<string>();
                foreach (var item in sectionNames)
                {
                    // Contains is an exact, case-sensitive comparison, so "w10x12" would not match
                    // "W10X12"; duplicate inputs that match are kept as duplicates.
                    if (options.Contains(item)) { keep.Add(item); }
                    else { remove.Add(item); }
                }
                // The warning does not stop output; matched names are still set, and if none match
                // the output is an empty list.
                if (remove.Count > 0) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Warning: The following profile types do not exist in this collection (" + string.Join(", ", remove) + ").");
                DA.SetDataList(0, keep);
            }
            else DA.SetDataList(0, options);
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.TTT_Struct_Profile2_01;

        /// <summary>
        /// This GUID identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("440f9a87-aaee-4ff8-8c60-911d46e4f518");
    }
}
