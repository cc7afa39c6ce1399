/*
 * Compares the current Rhino selection with the Rhino objects that Grasshopper parameters hold as
 * stored references, and deletes the selected objects that no parameter references. A pass is
 * started either by a true value on the Delete input or by the Delete context-menu item, which
 * sets the run and doDelete flags and then expires the solution so SolveInstance reads them.
 * SolveInstance collects the selected object ids and walks every object of the Grasshopper
 * document captured in AddedToDocument. It strikes out each id found in the stored data of the
 * geometry parameter types it checks. The ids left over are deleted, or become the new Rhino
 * selection when doDelete is false, and both flags are cleared at the end of every solve.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino;


namespace CORE.Grasshopper
{
    public class GH_SafeDelete : COREcomponent<GH_SafeDelete>
    {
        /// <summary>
        /// Initializes a new instance of the GH_SafeDelete class.
        /// </summary>
        public GH_SafeDelete()
          : base("Safe Delete", "Del", "Delete selected objects in Rhino that are not already referenced in Grasshopper", Constants.ProjectName, "Utilities")
        {
        }

        /// <summary>
        /// Places the component in the fourth exposure group of its tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public int ShapeTypeIndex;
        public int SectionNameIndex;
        public int JustificationIndex;
        /// <summary>
        /// Set only in AddedToDocument; SolveInstance iterates it during a run, so a run relies on
        /// the component having been added to a document first.
        /// </summary>
        GH_Document ghDoc;
        /// <summary>
        /// Gates the whole scan: nothing is collected, searched, deleted or selected unless the
        /// menu or the Delete input has set this before the solve, and it is reset at the end of
        /// every SolveInstance.
        /// </summary>
        bool run = false;
        /// <summary>
        /// Chooses the outcome of a run: true deletes the unreferenced selected objects, false only
        /// reselects them.
        /// </summary>
        bool doDelete = false;

        // GET DOCUMENT VARIABLES
        public override void AddedToDocument(GH_Document document)
        {
            ghDoc = document;
        }

        /// <summary>
        /// Keeps the base menu items first, then adds a separator and the Delete entry wired to
        /// Menu_Delete.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // This is how to add custom items to your context menu, which pops up on right-clicks
            // Make sure to get all of the existing context menu items first, then add your additional ones.
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);

            Menu_AppendItem(menu, "Delete", Menu_Delete);
        }
        void Menu_Highlight(Object sender, EventArgs e)
        {
            run = true;
            doDelete = false;
            ExpirePreview(true);
            ExpireSolution(true);
        }
        /// <summary>
        /// Sets both flags before ExpireSolution(true), because that call recomputes and runs
        /// SolveInstance, which reads the flags; setting them afterwards would make the click do
        /// nothing until the next solve.
        /// </summary>
        void Menu_Delete(Object sender, EventArgs e)
        {
            run = true;
            doDelete = true;
            ExpirePreview(true);
            ExpireSolution(true);
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Delete", "D", "If true the Rhino elements not referenced in grasshopper will be deleted.", GH_ParamAccess.item);
            // With the input optional the component still solves when nothing is connected;
            // GetData then returns false and only the menu can start a run.
            pManager[0].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Guid> idList = new List<Guid>();
            List<Guid> refGUIDs = new List<Guid>();
            List<Guid> foundGUIDs = new List<Guid>();
            List<Guid> idDeleteList = new List<Guid>();
            bool delete = false;
            // Both the read and the value must succeed, so a missing or false input leaves the
            // flags as the menu set them. While the input stays true, every new solution of this
            // component runs another delete pass.
            if (DA.GetData(0, ref delete) && delete)
            {
                run = true;
                doDelete = true;
            }
            // LOOP THROUGH SELECTED RHINO OBJECTS
            Rhino.RhinoDoc myDoc = null;
            if (run)
            {
                // When no Rhino document is active, the selection is not collected and the final
                // delete or select step is skipped, though the Grasshopper scan below still runs.
                myDoc = Rhino.RhinoDoc.ActiveDoc;

                if (myDoc != null)
                {
                    var selectedObjects = myDoc.Objects.GetSelectedObjects(true, true);

                    foreach (var obj in selectedObjects)
                    {
                        // The Contains check keeps each id at most once in idDeleteList, so the
                        // single Remove on a later match clears it completely; idList takes every
                        // id without this check.
                        if (!idDeleteList.Contains(obj.Id))
                        {
                            idDeleteList.Add(obj.Id);
                        }
                        idList.Add(obj.Id);
                    }
                }

                // Going Throughout the Entire Plug-In in search of all parameters (and in their lists)
                foreach (var ghObj in ghDoc.Objects)
                {
                    List<IGH_Attributes> ghParams = new List<IGH_Attributes>();
                    // AppendToAttributeTree adds the object's own attributes and those of its
                    // children, so the input and output parameters of components are visited as
                    // well as standalone parameters.
                    ghObj.Attributes.AppendToAttributeTree(ghParams);

                    foreach (var param in ghParams)
                    {
                        #region Fetching IDs
                        // Parameters
                        if (param.DocObject is Param_Arc pArc)
                        {
                            // PersistentData is the data stored inside the parameter itself, not
                            // data arriving over wires, so only a stored reference keeps a
                            // selected object from being deleted.
                            var guidSource = pArc.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                // The goo's ReferenceID is matched against the selected ids to
                                // find selected objects this parameter refers to.
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);

                                // Example: with A, B and C selected and a curve parameter
                                // referencing B, B moves to foundGUIDs and idDeleteList ends as A
                                // and C, the objects that get deleted or reselected.
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        // The blocks from here on repeat the same match-and-remove steps for other
                        // parameter types. Each block is a separate if rather than an else if, so
                        // every type test is made for each attribute.
                        if (param.DocObject is Param_Box pBox)
                        {
                            var guidSource = pBox.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;

                                refGUIDs.Add(gooGuid);

                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Brep pBrep)
                        {
                            var guidSource = pBrep.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Circle pCircle)
                        {
                            var guidSource = pCircle.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Curve pCurve)
                        {
                            var guidSource = pCurve.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        // This generic geometry parameter is checked in addition to the specific
                        // types; its references protect objects in the same way.
                        if (param.DocObject is Param_Geometry pGeo)
                        {
                            var guidSource = pGeo.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Line pLine)
                        {
                            var guidSource = pLine.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Mesh pMesh)
                        {
                            var guidSource = pMesh.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Plane pPlane)
                        {
                            var guidSource = pPlane.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Point pPoint)
                        {
                            var guidSource = pPoint.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Rectangle pRec)
                        {
                            var guidSource = pRec.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        if (param.DocObject is Param_Surface pSrf)
                        {
                            var guidSource = pSrf.PersistentData;
                            foreach (var goo in guidSource)
                            {
                                Guid gooGuid = goo.ReferenceID;
                                refGUIDs.Add(gooGuid);
                                if (idDeleteList.Contains(gooGuid))
                                {
                                    foundGUIDs.Add(gooGuid);
                                    idDeleteList.Remove(gooGuid);
                                }
                            }
                        }
                        #endregion
                    }
                }

                // Toggling Selected Stuff

                if (myDoc != null)
                {
                    // The second argument to Delete is passed as false. Only the ids still in
                    // idDeleteList, the unreferenced part of the selection, are removed.
                    if (doDelete)
                    {
                        // Delete
                        myDoc.Objects.Delete(idDeleteList, false);
                    }
                    else
                    {
                        // Clearing the selection first means that afterwards only the unreferenced
                        // objects remain selected, which shows what a delete would remove.
                        myDoc.Objects.UnselectAll();
                        myDoc.Objects.Select(idDeleteList, true);
                    }
                }
            }
            // Resetting both flags here makes each menu click act for one solve only; the Delete
            // input sets them again on its own solves.
            run = false;
            doDelete = false;
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources._1234_Name_And_Description;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => CORE.Grasshopper.Properties.Resources.TTT_Util_SafeDelete_01;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c0ca63ac-a5fa-40b1-a070-a58cb830718e");
    }
}
