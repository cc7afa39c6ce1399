/*
 * Outputs steel section names picked in a modal SectionSelectorForm, opened from the component's
 * right-click menu. The constructor fills SteelCatalog once before creating the form. When user
 * strings are connected, SolveInstance cycles through the selected names to fill a list of
 * _outputListLength entries, keeping the cursor _selectedIndex across iterations; otherwise it
 * outputs the selection unchanged. Pressing OK in the dialog sets _resizeOutputList, so the next
 * solve sizes the output to the input count. Write and Read persist the selection and the list
 * length.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CORE.Grasshopper
{
  public class GH_TTProfiles : COREcomponent<GH_TTProfiles>
  {
    /// <summary>
    /// One form per component instance; it holds the selection between solves and between dialog
    /// openings.
    /// </summary>
    private SectionSelectorForm _sectionSelectorForm;
    private List<string> _persistOutputStringList = new List<string>();
    private List<Curve> _persistOutputProfileList = new List<Curve>();
    /// <summary>
    /// The cursor into the selected names carries over between iterations, so consecutive
    /// iterations keep cycling instead of restarting; it is reset to 0 on iteration 0.
    /// </summary>
    private int _selectedIndex = 0;
    /// <summary>
    /// Set when the dialog returns OK and consumed once by the next SolveInstance.
    /// </summary>
    private bool _resizeOutputList = false;
    /// <summary>
    /// The number of names emitted per iteration when input is connected. If it is 0, a connected
    /// component outputs an empty list.
    /// </summary>
    private int _outputListLength = 0;

    public GH_TTProfiles() : base("Profile by Name", "Profile", "Select a steel shape section from a right click UI.", Constants.ProjectName, "Structural")
    {
      // Populate SteelCatalog static class with values from .csv file
      if (SteelCatalog.SteelCatalogInitialized == false)
      {
        // The instance is discarded; it is created only while the catalog flag is false, so later
        // components skip this step.
        new Init_SteelCatalog();
      }

      _sectionSelectorForm = new SectionSelectorForm();
    }
    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("User Strings", "U", "User strings", GH_ParamAccess.list);
      pManager[0].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Section Names", "S", "Section name strings", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      bool inputConnected = true;
      // Input string list
      List<string> inputList = new List<string>();
      // Output string list
      List<string> sectionNameList = new List<string>();

      // GetDataList returns false when the optional input has no data, which sends the component
      // down the uncycled branch below.
      if (!DA.GetDataList(0, inputList))
      {
        inputConnected = false;
        _sectionSelectorForm.ResetUserStringList();
      }
      else
      {
        // Iteration 0 starts a new solution, so the cycling restarts from the first selected name.
        if (DA.Iteration == 0)
        {
          _selectedIndex = 0;
          _sectionSelectorForm.ResetUserStringList();
        }
      }
      _sectionSelectorForm.UserStringList = inputList;

      // In case user deletes outputs
      if (_resizeOutputList)
      {
        // For example, three user strings give three output names after the dialog is confirmed.
        _outputListLength = inputList.Count;
        _resizeOutputList = false;
      }

      if (inputConnected && _sectionSelectorForm.GetSelectedSectionNames().Count > 0)
      {
        // Worked example: with selected names [A, B], a length of 3 and a cursor of 0, the output
        // is A, B, A and the cursor ends at 1, so the next iteration starts at B.
        for (int i = 0; i < _outputListLength; i++)
        {
          sectionNameList.Add(_sectionSelectorForm.GetSelectedSectionNames()[_selectedIndex]);
          _selectedIndex++;
          if (_selectedIndex >= _sectionSelectorForm.GetSelectedSectionNames().Count)
          {
            _selectedIndex = 0;
          }
        }
      }
      else
      {
        sectionNameList = _sectionSelectorForm.GetSelectedSectionNames();
      }
      // This stores the form's current selection, not the cycled output, so saving a definition
      // keeps only the chosen names.
      _persistOutputStringList = _sectionSelectorForm.GetSelectedSectionNames();

      DA.SetDataList(0, sectionNameList);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "Section Selector...", SectionSelectorForm);
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Write the list of names
      if (_persistOutputStringList != null && _persistOutputStringList.Count > 0)
      {
        // The count is written before the indexed String entries so that Read knows how many to
        // fetch; an empty selection writes no count, and Read then sees 0.
        writer.SetInt32("StringCount", _persistOutputStringList.Count);
        for (int i = 0; i < _persistOutputStringList.Count; i++)
        {
          writer.SetString("String", i, _persistOutputStringList[i]);
        }
      }
      //Save output list length
      writer.SetInt32("_outputListLength", _outputListLength);

      return base.Write(writer);
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Read the list of names
      int stringCount = 0;
      // If the key is missing, stringCount stays 0 and no names are restored.
      reader.TryGetInt32("StringCount", ref stringCount);
      if (stringCount > 0)
      {
        for (int i = 0; i < stringCount; i++)
        {
          string tempString = null;
          // An entry that cannot be read is skipped, so the restored list can be shorter than
          // StringCount.
          if (reader.TryGetString("String", i, ref tempString))
          {
            _persistOutputStringList.Add(tempString);
          }
        }
      }
      // Pushes the restored names into the form so that the previous selection appears when the
      // dialog is reopened.
      _sectionSelectorForm.SetSelected(_persistOutputStringList);

      //Remember list length
      reader.TryGetInt32("_outputListLength", ref _outputListLength);
      return base.Read(reader);
    }

    private void SectionSelectorForm(Object sender, EventArgs e)
    {
      try
      {
        // ShowDialog blocks until the form closes; any result other than OK leaves the state and
        // the outputs unchanged.
        if (_sectionSelectorForm.ShowDialog() == DialogResult.OK)
        {
          _resizeOutputList = true;
          ExpirePreview(true);
          // Expiring the solution schedules a recompute, so the new selection reaches the output.
          ExpireSolution(true);
        }
      }
      catch (Exception ex)
      {
        // Any exception raised while showing the dialog is reported as a warning on the component
        // instead of being passed on.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ex.ToString());
      }
    }

    protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.LORVELOR_Struct_Profile_01;
    public override Guid ComponentGuid => new Guid("66969147-d5f9-4885-8c63-defc408879c8");
  }
}
