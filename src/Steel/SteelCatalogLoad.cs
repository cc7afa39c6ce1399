using Grasshopper.Kernel;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Fills the steel catalog when Grasshopper loads the plug-in, before it creates the components.
    /// </summary>
    public class SteelCatalogLoad : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            // Filling is skipped once the catalog is initialized. Init_SteelCatalog does its work
            // in its constructor, so the new instance is discarded.
            if (SteelCatalog.SteelCatalogInitialized == false)
            {
                new Init_SteelCatalog();
            }
            return GH_LoadingInstruction.Proceed;
        }
    }
}
