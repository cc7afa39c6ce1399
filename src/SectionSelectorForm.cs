/*
 * A Windows Forms dialog where the user builds an ordered list of steel section names. The left
 * list box is refilled from SteelCatalog for the chosen section type and unit system, or from a
 * caller-supplied list of user strings. The user copies names into the right list box, removes
 * them and reorders them there. Both combo boxes lead to DetermineShapeType, which picks the fill
 * method. The caller can seed the right list with SetSelected and, after OK sets DialogResult,
 * reads it back with GetSelectedSectionNames.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CORE.Grasshopper
{
    public partial class SectionSelectorForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SectionSelectorForm"/> class.
        /// </summary>
        public SectionSelectorForm()
        {
            // InitializeComponent creates every control, so it has to run before the selection
            // modes are set or the combo boxes are filled.
            InitializeComponent();
            // Multiple extended selection lets the single-arrow button copy several catalog names
            // in one click.
            availableSectionsListBox.SelectionMode = SelectionMode.MultiExtended;
            // The right list allows only one selected item, because the four move handlers work
            // from the single SelectedIndex.
            selectedSectionsListBox.SelectionMode = SelectionMode.One;
            // Filling the combo boxes also selects an item in each, and that fills the available
            // list. UserStringList and ResetUserStringList read sectionTypeComboBox.SelectedItem,
            // so they depend on this call having run.
            InitializeComboBoxes();
        }

        /// <summary>
        /// Fills the selected sections list, if it is still empty.
        /// </summary>
        /// <param name="selectedStrings">The section names to select.</param>
        public void SetSelected(List<string> selectedStrings)
        {
            // Seeding happens only while the right list is empty, so calling this again on a
            // dialog the user has already edited keeps the user's choices.
            if (selectedSectionsListBox.Items.Count == 0)
            {
                // Names are added in the order given, with no duplicate check. A null list makes
                // the foreach throw once the guard passes.
                foreach (string o in selectedStrings)
                {
                    selectedSectionsListBox.Items.Add(o);
                }
            }
        }

        /// <summary>
        /// The getter hands out the same list instance the form keeps, so changes a caller makes to
        /// it show up the next time "UserStrings" is chosen.
        /// </summary>
        public List<string> UserStringList
        {
            get
            {
                return this._userStringList;
            }
            set
            {
                // Assigning appends to the stored strings and does not replace them. Two
                // assignments of ["A"] and ["B"] leave ["A","B"]. To start over, call
                // ResetUserStringList first.
                this._userStringList.AddRange(value);

                // The available list is rebuilt only while "UserStrings" is the shown type.
                // Otherwise the new strings wait until the user switches to that type.
                if (sectionTypeComboBox.SelectedItem.ToString() == "UserStrings")
                {
                    DetermineShapeType(sectionTypeComboBox.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Resets the user string list.
        /// </summary>
        public void ResetUserStringList()
        {
            // The backing list is emptied in place, so a list reference obtained earlier from the
            // getter is emptied too.
            _userStringList.Clear();

            // The available list is cleared only when it is showing user strings. A catalog
            // listing stays as it is.
            if (sectionTypeComboBox.SelectedItem.ToString() == "UserStrings")
            {
                availableSectionsListBox.Items.Clear();
            }
        }

        /// <summary>
        /// Fills both combo boxes and picks the first entry in each. The item strings double as the
        /// keys DetermineShapeType switches on, so renaming an entry here means renaming its case
        /// there as well.
        /// </summary>
        private void InitializeComboBoxes()
        {
            unitsComboBox.Items.AddRange(new object[]
            {
                "Imperial",
                "Metric"
            });
            sectionTypeComboBox.Items.AddRange(new object[]
            {
                "WShape",
                "MShape",
                "SShape",
                "HPShape",
                "CChannel",
                "MCChannel",
                "Angle",
                "WTShape",
                "MTShape",
                "STShape",
                "HSSTube",
                "HSSPipe",
                "Pipe",
                "LLShape",
                "UserStrings"
            });

            //all Imperial units
            sectionTypeComboBox.SelectedIndex = 0;
            // Setting the type index first fires sectionTypeComboBox_SelectedIndexChanged while
            // the units index is still -1, which is not the Imperial value, so the metric list is
            // loaded first. Setting the units index next fires unitsComboBox_SelectedIndexChanged,
            // which rebuilds the list for the chosen unit. The list is therefore built twice, and
            // the second build is the one left on screen.
            unitsComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Maps a section type string to the method that refills the available list. The match is
        /// exact and case-sensitive, and an unknown string falls to the default branch, which
        /// leaves the list unchanged.
        /// </summary>
        private void DetermineShapeType(string type)
        {
            switch (type)
            {
                case "WShape":
                    InitializeWShape();
                    break;
                case "HSSPipe":
                    InitializeHSSPipe();
                    break;
                case "MShape":
                    InitializeMShape();
                    break;
                case "HPShape":
                    InitializeHPShape();
                    break;
                case "SShape":
                    InitializeSShape();
                    break;
                case "CChannel":
                    InitializeCChannel();
                    break;
                case "MCChannel":
                    InitializeMCChannel();
                    break;
                case "Angle":
                    InitializeAngle();
                    break;
                case "WTShape":
                    InitializeWTShape();
                    break;
                case "MTShape":
                    InitializeMTShape();
                    break;
                case "STShape":
                    InitializeSTShape();
                    break;
                case "HSSTube":
                    InitializeHSSTube();
                    break;
                case "Pipe":
                    InitializePipe();
                    break;
                case "LLShape":
                    InitializeLLShape();
                    break;
                case "UserStrings":
                    InitializeUserStrings();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each catalog fill method follows the same four steps: clear the available list, take the
        /// Imperial or metric collection by the units index, reverse its enumeration order, and
        /// list each entry's NAME.
        /// </summary>
        private void InitializeWShape()
        {
            availableSectionsListBox.Items.Clear();

            // The empty list made here is always replaced in one of the two branches below.
            List<WShape> wShapes = new List<WShape>();

            // Only an index equal to the Imperial enum value selects the Imperial catalog. Any
            // other index, including -1 before a unit is chosen, selects the metric catalog.
            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                wShapes = SteelCatalog.myWShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                wShapes = SteelCatalog.myWShapesMetric.Values.Reverse().ToList();
            }

            // Names are added in reversed catalog order, so catalog values A, B, C are listed as
            // C, B, A.
            foreach (WShape wShape in wShapes)
            {
                availableSectionsListBox.Items.Add(wShape.NAME);
            }

            // Selects the first listed name. This relies on the chosen catalog having at least one
            // entry, unlike InitializeUserStrings, which checks the count first.
            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern as InitializeWShape, reading myMShapes or myMShapesMetric.
        /// </summary>
        private void InitializeMShape()
        {
            availableSectionsListBox.Items.Clear();

            List<MShape> mShapes = new List<MShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                mShapes = SteelCatalog.myMShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                mShapes = SteelCatalog.myMShapesMetric.Values.Reverse().ToList();
            }
            // Only each shape's NAME reaches the list box, so the form and its callers deal in
            // names and never in shape objects.
            foreach (MShape mShape in mShapes)
            {
                availableSectionsListBox.Items.Add(mShape.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading mySShapes or mySShapesMetric.
        /// </summary>
        private void InitializeSShape()
        {
            availableSectionsListBox.Items.Clear();

            List<SShape> sShapes = new List<SShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                sShapes = SteelCatalog.mySShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                sShapes = SteelCatalog.mySShapesMetric.Values.Reverse().ToList();
            }
            foreach (SShape sShape in sShapes)
            {
                availableSectionsListBox.Items.Add(sShape.NAME);
            }

            // Setting SelectedIndex on the available list does not raise any handler in this form,
            // so it only highlights the first name.
            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myHPShapes or myHPShapesMetric.
        /// </summary>
        private void InitializeHPShape()
        {
            availableSectionsListBox.Items.Clear();

            List<HPShape> hPShapes = new List<HPShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                hPShapes = SteelCatalog.myHPShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                hPShapes = SteelCatalog.myHPShapesMetric.Values.Reverse().ToList();
            }
            foreach (HPShape hPShape in hPShapes)
            {
                availableSectionsListBox.Items.Add(hPShape.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myCChannels or myCChannelsMetric.
        /// </summary>
        private void InitializeCChannel()
        {
            availableSectionsListBox.Items.Clear();

            List<CChannel> cChannels = new List<CChannel>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                cChannels = SteelCatalog.myCChannels.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                cChannels = SteelCatalog.myCChannelsMetric.Values.Reverse().ToList();
            }
            foreach (CChannel cChannel in cChannels)
            {
                availableSectionsListBox.Items.Add(cChannel.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myMCChannels or myMCChannelsMetric.
        /// </summary>
        private void InitializeMCChannel()
        {
            availableSectionsListBox.Items.Clear();

            List<MCChannel> mCChannels = new List<MCChannel>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                mCChannels = SteelCatalog.myMCChannels.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                mCChannels = SteelCatalog.myMCChannelsMetric.Values.Reverse().ToList();
            }
            foreach (MCChannel mCChannel in mCChannels)
            {
                availableSectionsListBox.Items.Add(mCChannel.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myAngles or myAnglesMetric.
        /// </summary>
        private void InitializeAngle()
        {
            availableSectionsListBox.Items.Clear();

            List<Angle> angles = new List<Angle>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                angles = SteelCatalog.myAngles.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                angles = SteelCatalog.myAnglesMetric.Values.Reverse().ToList();
            }
            foreach (Angle angle in angles)
            {
                availableSectionsListBox.Items.Add(angle.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myWTShapes or myWTShapesMetric.
        /// </summary>
        private void InitializeWTShape()
        {
            availableSectionsListBox.Items.Clear();

            List<WTShape> wTShapes = new List<WTShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                wTShapes = SteelCatalog.myWTShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                wTShapes = SteelCatalog.myWTShapesMetric.Values.Reverse().ToList();
            }
            foreach (WTShape wTShape in wTShapes)
            {
                availableSectionsListBox.Items.Add(wTShape.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myMTShapes or myMTShapesMetric.
        /// </summary>
        private void InitializeMTShape()
        {
            availableSectionsListBox.Items.Clear();

            List<MTShape> mTShapes = new List<MTShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                mTShapes = SteelCatalog.myMTShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                mTShapes = SteelCatalog.myMTShapesMetric.Values.Reverse().ToList();
            }
            foreach (MTShape mTShape in mTShapes)
            {
                availableSectionsListBox.Items.Add(mTShape.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading mySTShapes or mySTShapesMetric.
        /// </summary>
        private void InitializeSTShape()
        {
            availableSectionsListBox.Items.Clear();

            List<STShape> sTShapes = new List<STShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                sTShapes = SteelCatalog.mySTShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                sTShapes = SteelCatalog.mySTShapesMetric.Values.Reverse().ToList();
            }
            foreach (STShape sTShape in sTShapes)
            {
                availableSectionsListBox.Items.Add(sTShape.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myHSSTubes or myHSSTubesMetric.
        /// </summary>
        private void InitializeHSSTube()
        {
            availableSectionsListBox.Items.Clear();

            List<HSSTube> hSSTubes = new List<HSSTube>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                hSSTubes = SteelCatalog.myHSSTubes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                hSSTubes = SteelCatalog.myHSSTubesMetric.Values.Reverse().ToList();
            }
            foreach (HSSTube hSSTube in hSSTubes)
            {
                availableSectionsListBox.Items.Add(hSSTube.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myHSSPipes or myHSSPipesMetric.
        /// </summary>
        private void InitializeHSSPipe()
        {
            availableSectionsListBox.Items.Clear();

            List<HSSPipe> hSSPipes = new List<HSSPipe>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                hSSPipes = SteelCatalog.myHSSPipes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                hSSPipes = SteelCatalog.myHSSPipesMetric.Values.Reverse().ToList();
            }
            foreach (HSSPipe hSSPipe in hSSPipes)
            {
                availableSectionsListBox.Items.Add(hSSPipe.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myPipes or myPipesMetric.
        /// </summary>
        private void InitializePipe()
        {
            availableSectionsListBox.Items.Clear();

            List<Pipe> pipes = new List<Pipe>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                pipes = SteelCatalog.myPipes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                pipes = SteelCatalog.myPipesMetric.Values.Reverse().ToList();
            }
            foreach (Pipe pipe in pipes)
            {
                availableSectionsListBox.Items.Add(pipe.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }
        /// <summary>
        /// Same pattern, reading myLLShapes or myLLShapesMetric.
        /// </summary>
        private void InitializeLLShape()
        {
            availableSectionsListBox.Items.Clear();

            List<LLShape> lLShapes = new List<LLShape>();

            if (unitsComboBox.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                //Reverse order
                lLShapes = SteelCatalog.myLLShapes.Values.Reverse().ToList();
            }
            else
            {
                //Reverse order
                lLShapes = SteelCatalog.myLLShapesMetric.Values.Reverse().ToList();
            }
            foreach (LLShape lLShape in lLShapes)
            {
                availableSectionsListBox.Items.Add(lLShape.NAME);
            }

            availableSectionsListBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists the caller's strings in their stored order, without reversing them. The units
        /// selection is ignored for this type.
        /// </summary>
        private void InitializeUserStrings()
        {
            availableSectionsListBox.Items.Clear();

            foreach (string item in _userStringList)
            {
                availableSectionsListBox.Items.Add(item);
            }

            // The user list may be empty, for example right after ResetUserStringList. The count
            // check skips selecting an item in that case.
            if (availableSectionsListBox.Items.Count > 0)
            {
                availableSectionsListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// A change of units rebuilds the available list for the current type, so Imperial and
        /// metric names are never mixed in that list. Names already in the right list are kept as
        /// they are.
        /// </summary>
        private void unitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is read without a null check. This works because the type combo box
            // always has a selection once InitializeComboBoxes has run.
            DetermineShapeType(sectionTypeComboBox.SelectedItem.ToString());
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the sectionTypes ComboBox.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void sectionTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the type replaces the whole available list. The right list is left
            // untouched, so it can gather names from several types and units.
            DetermineShapeType(sectionTypeComboBox.SelectedItem.ToString());
        }

        /// <summary>
        /// Handles the Click event of the selectSectionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void selectSectionButton_Click(object sender, EventArgs e)
        {
            // Copies every highlighted name in list order, with no duplicate check, so pressing
            // the button twice adds the same names twice.
            foreach (string section in availableSectionsListBox.SelectedItems)
            {
                selectedSectionsListBox.Items.Add(section);
            }
        }

        /// <summary>
        /// Handles the Click event of the deleteSectionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteSectionButton_Click(object sender, EventArgs e)
        {
            // With nothing selected, the button does nothing.
            if (selectedSectionsListBox.SelectedIndices.Count > 0)
            {
                // Indices are removed from highest to lowest, so each removal leaves the remaining
                // lower indices valid. Selected indices 1 and 3 remove item 3 first, then item 1.
                // The ToList snapshot keeps the loop from reading SelectedIndices while items are
                // being removed.
                foreach (int index in selectedSectionsListBox.SelectedIndices.Cast<int>().OrderByDescending(i => i).ToList())
                {
                    selectedSectionsListBox.Items.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the selectAllSectionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void selectAllSectionButton_Click(object sender, EventArgs e)
        {
            // Copies every name in the available list, whatever is highlighted, and again skips
            // any duplicate check.
            foreach (string section in availableSectionsListBox.Items)
            {
                selectedSectionsListBox.Items.Add(section);
            }
        }

        /// <summary>
        /// Handles the Click event of the deleteAllSectionButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteAllSectionButton_Click(object sender, EventArgs e)
        {
            // Empties only the right list. The available list and the stored user strings are
            // unchanged.
            selectedSectionsListBox.Items.Clear();
        }

        /// <summary>
        /// Handles the Click event of the OKbutton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OKbutton_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that the caller of ShowDialog sees OK. Closing
            // the window any other way leaves a different result, and the caller can use that to
            // ignore the list.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Gets the selected section names.
        /// </summary>
        /// <returns></returns>
        public List<string> GetSelectedSectionNames()
        {
            List<string> selectedSections = new List<string>();
            // Copies the names into a new list in their displayed order, so later edits to the
            // list box do not change the returned list. The string loop variable relies on every
            // item being a string, which holds for all the add paths in this form.
            foreach (string item in selectedSectionsListBox.Items)
            {
                selectedSections.Add(item);
            }
            return selectedSections;
        }

        /// <summary>
        /// Handles the Click event of the moveUpButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void moveUpButton_Click(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 (no selection) or 0 (already first) fails the check, so the
            // button does nothing.
            int index = selectedSectionsListBox.SelectedIndex;
            if (index > 0)
            {
                // Moving item 2 (C) in [A,B,C,D] first inserts a copy at 1, giving [A,C,B,C,D].
                // The original is pushed to index + 1 (3), so removing that gives [A,C,B,D].
                selectedSectionsListBox.Items.Insert(index - 1, selectedSectionsListBox.Items[index]);
                selectedSectionsListBox.Items.RemoveAt(index + 1);
                // The selection follows the moved item, so repeated clicks keep moving the same
                // name up.
                selectedSectionsListBox.SelectedIndex = index - 1;
            }
        }

        /// <summary>
        /// Handles the Click event of the moveDownButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void moveDownButton_Click(object sender, EventArgs e)
        {
            int index = selectedSectionsListBox.SelectedIndex;
            // Acts only when an item is selected and it is not already the last one.
            if (index >= 0 && index < (selectedSectionsListBox.Items.Count - 1))
            {
                // The copy goes after the next item. Moving item 1 (B) in [A,B,C,D] inserts at 3,
                // giving [A,B,C,B,D]. When the item is second to last, index + 2 equals Count, so
                // Add places the copy at the end.
                if (index + 2 < selectedSectionsListBox.Items.Count)
                {
                    selectedSectionsListBox.Items.Insert(index + 2, selectedSectionsListBox.Items[index]);
                }
                else
                {
                    selectedSectionsListBox.Items.Add(selectedSectionsListBox.Items[index]);
                }
                // The original is still at index, because the copy was inserted after it. Removing
                // it gives [A,C,B,D], and the moved name now sits at index + 1.
                selectedSectionsListBox.Items.RemoveAt(index);
                selectedSectionsListBox.SelectedIndex = index + 1;
            }
        }

        /// <summary>
        /// Handles the Click event of the moveTopButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void moveTopButton_Click(object sender, EventArgs e)
        {
            // Index 0 is already at the top and -1 means nothing is selected, so both are skipped.
            int index = selectedSectionsListBox.SelectedIndex;
            if (index > 0)
            {
                // Inserting at 0 pushes the original to index + 1, which is why that index is
                // removed next. Moving C in [A,B,C] gives [C,A,B,C] and then [C,A,B].
                selectedSectionsListBox.Items.Insert(0, selectedSectionsListBox.Items[index]);
                selectedSectionsListBox.Items.RemoveAt(index + 1);
                selectedSectionsListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handles the Click event of the moveBottomButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void moveBottomButton_Click(object sender, EventArgs e)
        {
            // Acts only when the selected item is not already last. Moving A in [A,B,C] appends a
            // copy, giving [A,B,C,A], then removes index 0 to give [B,C,A], and selects index 2.
            int index = selectedSectionsListBox.SelectedIndex;
            if (index >= 0 && index < (selectedSectionsListBox.Items.Count - 1))
            {
                selectedSectionsListBox.Items.Add(selectedSectionsListBox.Items[index]);
                selectedSectionsListBox.Items.RemoveAt(index);
                selectedSectionsListBox.SelectedIndex = selectedSectionsListBox.Items.Count - 1;
            }
        }

        /// <summary>
        /// The store behind UserStringList. It only grows through the setter and only shrinks
        /// through ResetUserStringList, and InitializeUserStrings reads it whenever "UserStrings"
        /// is shown.
        /// </summary>
        private List<string> _userStringList = new List<string>();
    }
}
