using System.Globalization;
using System.Threading;
using Grasshopper.Kernel;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Fills the steel catalog when Grasshopper loads the plug-in, before it creates the components.
    /// Init_SteelCatalog reads the tables with Convert.ToDouble, which follows the current culture; the tables are
    /// written invariantly, so the load runs under the invariant culture and gives the thread's culture back after.
    /// </summary>
    public class SteelCatalogLoad : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                if (SteelCatalog.SteelCatalogInitialized == false)
                {
                    var dummy = new Init_SteelCatalog();
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            return GH_LoadingInstruction.Proceed;
        }
    }
}
