/*
 * Grasshopper component that lists the group names of the active Rhino document, reading them only
 * while its Refresh input is true.
 */
using System;
using Rhino;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using CORE.Core;



namespace CORE.Grasshopper
{
  public class GH_GetGroups : COREcomponent<GH_GetGroups>
  {
    public GH_GetGroups() : base("Get Groups", "Groups", "Get the Group names from the current Rhino document", Constants.ProjectName, "Document")
    { }
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBooleanParameter("Refresh", "R", "Toggle to refresh the list from the document tables.", GH_ParamAccess.item);
    }


    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Group Names", "G", "The names of the groups in the current document", GH_ParamAccess.list);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Boolean refresh = false;
      // A missing Refresh value ends the solve with no output.
      if (!DA.GetData<bool>(0, ref refresh))
        return;
      // A false toggle leaves the output empty, so the table is read only when the user asks for
      // it.
      if (refresh == true)
      {
        var groups = RhinoDoc.ActiveDoc.Groups;
        // With no groups the output stays empty and the name table is not queried.
        if (groups.Count > 0)
        {
          // Passing true skips deleted groups; a null result leaves the output unset.
          string[] groupNames = groups.GroupNames(true);
          if (groupNames != null)
            DA.SetDataList(0, groupNames);
        }
      }
    }

    protected override System.Drawing.Bitmap Icon => Properties.Resources.TTT_Doc_Group_01;
    public override Guid ComponentGuid => new Guid("3801d2f9-01bc-45cd-8def-2f6cd9b7626a");
  }
}
