/*
 * Grasshopper component that looks up a group by name in the active Rhino document and outputs, as
 * strings, the ids of the objects that belong to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;


namespace CORE.Grasshopper
{
  public class GH_DeconstructGroup : COREcomponent<GH_DeconstructGroup>
  {
    public GH_DeconstructGroup() : base("Deconstruct Group", "DeGroup", "Get the GUID's of Rhino objects in a Group by name", Constants.ProjectName, "Document")
    { }
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Group Name", "G", "The name of the Group", GH_ParamAccess.item);
    }


    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Geometry", "G", "The geometry contained in the group", GH_ParamAccess.list);
      pManager.AddTextParameter("GUIDs", "I", "The GUIDs of the geometry in the group", GH_ParamAccess.list);
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string groupName = string.Empty;
      // Without a name there is nothing to look up, so the solve ends with the outputs empty.
      if (!DA.GetData<string>(0, ref groupName))
        return;
      List<string> GUIDs = new List<string>();
      RhinoDoc doc = RhinoDoc.ActiveDoc;
      var groups = doc.Groups;
      var group = groups.FindName(groupName);
      // An unknown name also ends the solve early, so the outputs stay unset instead of receiving
      // an empty list.
      if (group != null)
      {
        // Group membership is stored on each object, so every object in the document is scanned
        // and kept when its group index list contains this group's index.
        RhinoObject[] grpObjects = doc.Objects.GetObjectList(Rhino.DocObjects.ObjectType.AnyObject);
        foreach (var item in grpObjects)
        {
          if (item.Attributes.GetGroupList().Contains(group.Index))
          {
            GUIDs.Add(item.Id.ToString());
          }
        }
      }
      else
        return;

      // Both outputs are filled from the same list of id strings.
      DA.SetDataList(0, GUIDs);
      DA.SetDataList(1, GUIDs);
    }


    protected override System.Drawing.Bitmap Icon => Properties.Resources.TTT_Doc_UnGroup_01;
    public override Guid ComponentGuid => new Guid("d27fc31a-c248-4643-bca5-2dd1008db2bd");
  }
}
