using Grasshopper.Kernel;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Base of the toolbox's components: a GH_Component filed under the toolbox's category.
    /// </summary>
    public abstract class COREcomponent<T> : GH_Component where T : GH_Component
    {
        protected COREcomponent(string name, string nickname, string description, string category, string subCategory)
          : base(name, nickname, description, category, subCategory)
        {
        }
    }
}
