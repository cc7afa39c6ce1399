using Grasshopper.Kernel;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Base of the bake components: when toggle is set, SolveInstance bakes whatever the Bake input says.
    /// </summary>
    public abstract class GH__Base_Bake : COREcomponent<GH__Base_Bake>
    {
        protected bool toggle = false;

        protected GH__Base_Bake(string name, string nickname, string description, string category, string subCategory)
          : base(name, nickname, description, category, subCategory)
        {
        }
    }
}
