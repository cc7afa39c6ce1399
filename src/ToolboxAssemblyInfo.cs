using Grasshopper;
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace CORE.Grasshopper
{
    public class CORE_Toolbox_GrasshopperInfo : GH_AssemblyInfo
    {
        public override string Name => "CORE.Toolbox.Grasshopper";
        public override Bitmap Icon => CORE.Grasshopper.Properties.Resources.TTT_A_24A;
        public override string Description => "";
        public override Guid Id => new Guid("08B214D9-388C-4AD0-940B-716633B47E45");

        public override string AuthorName => "Example Design Studio";
        public override string AuthorContact => "contact@studio.example";
        public override string AssemblyVersion => "2.0.7.0";
    }

    public class TTToolboxCategoryIcon : GH_AssemblyPriority
    {
        public object Properties { get; private set; }
        public override GH_LoadingInstruction PriorityLoad()
        {
            Instances.ComponentServer.AddCategoryIcon("TTToolbox", CORE.Grasshopper.Properties.Resources.TTT_A_16A);
            Instances.ComponentServer.AddCategorySymbolName("TTToolbox", 'T');
            return GH_LoadingInstruction.Proceed;
        }
    }
}
