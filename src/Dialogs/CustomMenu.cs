/*
 * Presents a Windows Forms dialog with four drop-down lists (unit system, shape family, section
 * name, justification) and copies each selection into public properties that the caller reads
 * back. The constructor and Reset store the starting indexes and then build the boxes in a fixed
 * order, because the section list is filled from the unit and shape boxes. DetermineShapeType
 * dispatches on the shape-family text to one loader per family. Each loader fills the section list
 * from the imperial or metric dictionary in SteelCatalog and picks a selection. Changing the shape
 * family resets the section and justification to defaults, while changing units reloads the names
 * but keeps the stored section position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CORE.Grasshopper
{
    public class CustomMenu : System.Windows.Forms.Form
    {
        // Initialize Some Combo boxes
        private ComboBox unitTypeCB;
        /// <summary>
        /// Each Reset disposes these boxes and assigns new instances, so a reference taken from an
        /// earlier field value points to a disposed control.
        /// </summary>
        private ComboBox shapeTypeCB;
        private ComboBox sNameCB;
        private ComboBox justificationCB;
        /// <summary>
        /// The public properties are the dialog's result: the constructor seeds the index
        /// properties, and each box's SelectedIndexChanged handler overwrites them with the user's
        /// choice.
        /// </summary>
        public int UnitTypeIndex { get; set; }
        /// <summary>
        /// UnitType is assigned only by the unit-box handler, so it changes only when that box
        /// raises an event; UnitTypeIndex is also seeded by the constructor and Reset.
        /// </summary>
        public int UnitType { get; set; }
        public int ShapeTypeIndex { get; set; }
        /// <summary>
        /// ShapeType holds the SteelCatalog.ShapeType value returned by DetermineShapeType, or -1
        /// for unmatched text, while ShapeTypeIndex is the position in the shape box; nothing here
        /// requires the two numbers to agree.
        /// </summary>
        public int ShapeType { get; set; }
        public int SNameIndex { get; set; }
        /// <summary>
        /// SNameString is the section name text read from the section box, kept in step with
        /// SNameIndex by the loaders and by the section handler.
        /// </summary>
        public string SNameString { get; set; }
        public int JustificationIndex { get; set; }

        /// <summary>
        /// Each index must lie inside its list, or assigning SelectedIndex throws
        /// ArgumentOutOfRangeException: 0–1 for units, 0–13 for shape, 0–8 for justification.
        /// sectionNameIndex must fit the section list of the chosen family in the chosen unit
        /// system. unitTypeIndex defaults to 0, the "Imperial" entry.
        /// </summary>
        public CustomMenu(int shapeTypeIndex, int sectionNameIndex, int justificationIndex, int unitTypeIndex = 0)
        {
            UnitTypeIndex = unitTypeIndex;
            ShapeTypeIndex = shapeTypeIndex;
            SNameIndex = sectionNameIndex;
            JustificationIndex = justificationIndex;
            // The unit and shape boxes must exist before InitializeSectionNameCB, which reads
            // both; justification comes last because the section loaders do not touch it when not
            // resetting.
            InitializeUnitTypeCB();
            InitializeShapeTypeCB();
            InitializeSectionNameCB();
            InitializeJustification();
        }

        /// <summary>
        /// Rebuilds all four boxes with new starting indexes, using the same steps and order as the
        /// constructor.
        /// </summary>
        public void Reset(int shapeTypeIndex, int sectionNameIndex, int justificationIndex, int unitTypeIndex)
        {
            while (Controls.Count > 0) Controls[0].Dispose(); // the combo boxes are made anew below
            // The index properties are overwritten before rebuilding because every Initialize
            // method reads them to choose its selection.
            UnitTypeIndex = unitTypeIndex;
            ShapeTypeIndex = shapeTypeIndex;
            SNameIndex = sectionNameIndex;
            JustificationIndex = justificationIndex;
            InitializeUnitTypeCB();
            InitializeShapeTypeCB();
            InitializeSectionNameCB();
            InitializeJustification();
        }

        // UnitType comboBox of Imperial or Metric
        private void InitializeUnitTypeCB()
        {
            // Builds the unit box; its position decides which SteelCatalog dictionary the section
            // loaders read.
            unitTypeCB = new System.Windows.Forms.ComboBox();
            unitTypeCB.Name = "unitTypeCB";
            // DropDownList allows only picking listed entries, so SelectedItem is one of these
            // strings or null when nothing is selected.
            unitTypeCB.DropDownStyle = ComboBoxStyle.DropDownList;
            unitTypeCB.DropDownWidth = 100;
            unitTypeCB.DropDownHeight = 110;
            unitTypeCB.Items.AddRange(new object[] { "Imperial", "Metric" });
            unitTypeCB.Size = new System.Drawing.Size(100, 20);
            unitTypeCB.TabIndex = 0;
            // The handler is attached only at the end, so this initial selection does not run
            // unitTypeCB_SelectedIndexChanged, and UnitType is not assigned here.
            unitTypeCB.SelectedIndex = UnitTypeIndex; // sets to index passed in from script
            Controls.Add(unitTypeCB);
            unitTypeCB.SelectedIndexChanged += new EventHandler(unitTypeCB_SelectedIndexChanged);
        }

        // ShapeType comboBox
        private void InitializeShapeTypeCB()
        {
            shapeTypeCB = new System.Windows.Forms.ComboBox();
            shapeTypeCB.Name = "shapeTypeCB";
            shapeTypeCB.DropDownStyle = ComboBoxStyle.DropDownList;
            shapeTypeCB.DropDownWidth = 100;
            shapeTypeCB.DropDownHeight = 110;
            // These strings must match DetermineShapeType's case labels exactly; each of the
            // fourteen has a case there, and any other text would return -1 without refilling the
            // section list.
            shapeTypeCB.Items.AddRange(new object[] {"WShape", "MShape", "SShape", "HPShape", "CChannel", "MCChannel",
                "Angle", "WTShape", "MTShape", "STShape", "HSSTube", "HSSPipe", "Pipe", "LLShape" });
            shapeTypeCB.Size = new System.Drawing.Size(100, 20);
            shapeTypeCB.TabIndex = 1;
            // As with the unit box, this selection is made before the handler is attached, so it
            // triggers no reload; the first fill happens in InitializeSectionNameCB.
            shapeTypeCB.SelectedIndex = ShapeTypeIndex; // sets combobox to index from script
            Controls.Add(shapeTypeCB);
            shapeTypeCB.SelectedIndexChanged += new EventHandler(shapeTypeCB_SelectedIndexChanged);
        }

        // Creates Section Name ComboBox
        // Also checks which ShapeType has been passed in by user or from script.  Initializes menu depending on unit type selected.
        private void InitializeSectionNameCB()
        {
            // The section box is created empty; DetermineShapeType fills it through the family
            // loader and chooses the selected entry.
            sNameCB = new System.Windows.Forms.ComboBox();
            sNameCB.Name = "shapeCB";
            sNameCB.DropDownStyle = ComboBoxStyle.DropDownList;
            sNameCB.DropDownWidth = 100;
            sNameCB.DropDownHeight = 85;
            sNameCB.Size = new System.Drawing.Size(100, 20);
            sNameCB.TabIndex = 2;  
            // Passing false keeps SNameIndex and leaves the justification box alone. This matters
            // because justificationCB is not created until InitializeJustification runs next, and
            // on Reset it still refers to the disposed previous box.
            ShapeType = DetermineShapeType(shapeTypeCB.SelectedItem.ToString(), false);
            Controls.Add(sNameCB);
            // Attached after the loader has made its selection, so SNameString for the starting
            // entry comes from the loader's last line, not from sNameCB_SelectedIndexChanged.
            sNameCB.SelectedIndexChanged += new EventHandler(sNameCB_SelectedIndexChanged);
        }

        private void InitializeJustification()
        {
            justificationCB = new System.Windows.Forms.ComboBox();
            justificationCB.Name = "justificationCB";
            justificationCB.DropDownStyle = ComboBoxStyle.DropDownList;
            justificationCB.DropDownWidth = 100;
            justificationCB.DropDownHeight = 65;
            // The loaders use (int)SteelCatalog.ShapeJustification.CC as a position in this list,
            // so "Centroid" is picked only while the item order follows that enum's order.
            justificationCB.Items.AddRange(new object[] { "Top Left", "Top Center", "Top Right",
                "Center Left", "Centroid", "Center Right", "Bottom Left", "Bottom Center", "Bottom Right" });
            justificationCB.Size = new System.Drawing.Size(100, 20);
            justificationCB.TabIndex = 3;
            justificationCB.SelectedIndex = JustificationIndex;
            Controls.Add(justificationCB);
            justificationCB.SelectedIndexChanged += new EventHandler(justificationCB_SelectedIndexChanged);
        }

        // determines form layout as well as sNameCB sectionNames depending on ShapeType selected.
        private int DetermineShapeType(string type, bool resetIndexes)
        {
            // Returns the catalog enum value for the family and also refills the section box
            // through the matching loader, passing resetIndexes through unchanged. Example: "Pipe"
            // with false runs InitializePipe(false), which reselects SNameIndex, and returns
            // (int)SteelCatalog.ShapeType.Pipe.
            switch (type)
            {
                case "WShape":
                    InitializeWShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.WShape;
                case "HSSPipe":
                    InitializeHSSPipe(resetIndexes);
                    return (int)SteelCatalog.ShapeType.HSSPipe;
                case "MShape":
                    InitializeMShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.MShape;
                case "HPShape":
                    InitializeHPShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.HPShape;
                case "SShape":
                    InitializeSShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.SShape;
                case "CChannel":
                    InitializeCChannel(resetIndexes);
                    return (int)SteelCatalog.ShapeType.CChannel;
                case "MCChannel":
                    InitializeMCChannel(resetIndexes);
                    return (int)SteelCatalog.ShapeType.MCChannel;
                case "Angle":
                    InitializeAngle(resetIndexes);
                    return (int)SteelCatalog.ShapeType.Angle;
                case "WTShape":
                    InitializeWTShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.WTShape;
                case "MTShape":
                    InitializeMTShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.MTShape;
                case "STShape":
                    InitializeSTShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.STShape;
                case "HSSTube":
                    InitializeHSSTube(resetIndexes);
                    return (int)SteelCatalog.ShapeType.HSSTube;
                case "Pipe":
                    InitializePipe(resetIndexes);
                    return (int)SteelCatalog.ShapeType.Pipe;
                case "LLShape":
                    InitializeLLShape(resetIndexes);
                    return (int)SteelCatalog.ShapeType.LLShape;
                // Unmatched text leaves the section box and SNameString as they were and yields
                // -1, which the handlers store into ShapeType as is.
                default:
                    return -1;
            }
        }

        // initializes menu for WShape
        private void InitializeWShape(bool resetIndex)
        {
            // Every loader below follows these steps. It clears the list, chooses the imperial or
            // metric dictionary by the unit box position, and adds each entry's NAME in the
            // dictionary's enumeration order. It then picks a selection and copies the selected
            // text into SNameString.
            sNameCB.Items.Clear();
            IEnumerable<WShape> wShapes;
            // Compares the box position with the Imperial enum value, so the unit box's item order
            // must match that enum; any other position reads the metric dictionary.
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                wShapes = SteelCatalog.myWShapes.Values;
            }
            else
            {
                wShapes = SteelCatalog.myWShapesMetric.Values;
            }
            foreach (WShape wShape in wShapes)
            {
                sNameCB.Items.Add(wShape.NAME);
            }
            // resetIndex is true only when the call comes from shapeTypeCB_SelectedIndexChanged;
            // construction, Reset and unit changes all pass false.
            if (resetIndex)
            {
                // Unlike the other families, a reset selects fixed position 191, so both WShape
                // dictionaries must hold at least 192 entries or this assignment throws.
                sNameCB.SelectedIndex = 191; // initialize to default WShape
                // On this path both handlers are already attached, so these assignments also run
                // sNameCB_SelectedIndexChanged and justificationCB_SelectedIndexChanged, which
                // update SNameIndex and JustificationIndex.
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; //initialize to Centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                // SNameIndex is a position, not a name, so it only has meaning for the list just
                // loaded and must be below that list's count.
                sNameCB.SelectedIndex = SNameIndex;
            }
            // SelectedItem is null when nothing is selected, so this line depends on the selection
            // above. It also sets SNameString during construction, when the section handler is not
            // yet attached.
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for HSSPipe
        private void InitializeHSSPipe(bool resetIndex)
        {
            // Same steps as InitializeWShape; only the dictionaries, the item type and the reset
            // position 0 differ.
            sNameCB.Items.Clear();
            IEnumerable<HSSPipe> hssPipes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                hssPipes = SteelCatalog.myHSSPipes.Values;
            }
            else
            {
                hssPipes = SteelCatalog.myHSSPipesMetric.Values;
            }
            foreach (HSSPipe hssPipe in hssPipes)
            {
                sNameCB.Items.Add(hssPipe.NAME);
            }
            if (resetIndex)
            {
                // On reset the first name in the dictionary's enumeration order becomes the
                // selection, so that order decides the default HSSPipe.
                sNameCB.SelectedIndex = 0; // initialize to first HSSPipe
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; //initialize to Centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for MShape
        private void InitializeMShape(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<MShape> mShapes;
            // With the unit box on Metric, for example, names come from myMShapesMetric, and an
            // unchanged SNameIndex of 3 selects the fourth metric name.
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                mShapes = SteelCatalog.myMShapes.Values;
            }
            else
            {
                mShapes = SteelCatalog.myMShapesMetric.Values;
            }
            foreach (MShape mShape in mShapes)
            {
                sNameCB.Items.Add(mShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first MShape
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // default to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for HPShape
        private void InitializeHPShape(bool resetIndex)
        {
            // An empty dictionary leaves the list empty, and selecting position 0 below then
            // throws ArgumentOutOfRangeException.
            sNameCB.Items.Clear();
            IEnumerable<HPShape> hpShapes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                hpShapes = SteelCatalog.myHPShapes.Values;
            }
            else
            {
                hpShapes = SteelCatalog.myHPShapesMetric.Values;
            }
            foreach (HPShape hpShape in hpShapes)
            {
                sNameCB.Items.Add(hpShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first HPShape
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for SShape
        private void InitializeSShape(bool resetIndex)
        {
            // Items.Clear drops the previous selection, so the assignment below always makes a
            // fresh selection from the new list.
            sNameCB.Items.Clear();
            IEnumerable<SShape> sShapes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                sShapes = SteelCatalog.mySShapes.Values;
            }
            else
            {
                sShapes = SteelCatalog.mySShapesMetric.Values;
            }
            foreach (SShape sShape in sShapes)
            {
                sNameCB.Items.Add(sShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first SShape
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for CChannel
        private void InitializeCChannel(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<CChannel> cChannels;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                cChannels = SteelCatalog.myCChannels.Values;
            }
            else
            {
                cChannels = SteelCatalog.myCChannelsMetric.Values;
            }
            foreach (CChannel cChannel in cChannels)
            {
                sNameCB.Items.Add(cChannel.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first CChannel
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex; // default to index passed in from script
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for MCChannel
        private void InitializeMCChannel(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<MCChannel> mcChannels;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                mcChannels = SteelCatalog.myMCChannels.Values;
            }
            else
            {
                mcChannels = SteelCatalog.myMCChannelsMetric.Values;
            }
            foreach (MCChannel mcChannel in mcChannels)
            {
                sNameCB.Items.Add(mcChannel.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first MCChannel
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for WTShape
        private void InitializeWTShape(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<WTShape> wtShapes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                wtShapes = SteelCatalog.myWTShapes.Values;
            }
            else
            {
                wtShapes = SteelCatalog.myWTShapesMetric.Values;
            }
            foreach (WTShape wtShape in wtShapes)
            {
                sNameCB.Items.Add(wtShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first WTShape
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        /// <summary>
        /// Fills the section box with MTShape names, following the same steps as InitializeWShape.
        /// </summary>
        private void InitializeMTShape(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<MTShape> mtShapes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                mtShapes = SteelCatalog.myMTShapes.Values;
            } else
            {
                mtShapes = SteelCatalog.myMTShapesMetric.Values;
            }
            foreach (MTShape mtShape in mtShapes)
            {
                sNameCB.Items.Add(mtShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first MTShape - default
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for STShape
        private void InitializeSTShape(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<STShape> stShapes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                stShapes = SteelCatalog.mySTShapes.Values;
            }
            else
            {
                stShapes = SteelCatalog.mySTShapesMetric.Values;
            }
            foreach (STShape stShape in stShapes)
            {
                sNameCB.Items.Add(stShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first STShape
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for HSSTube
        private void InitializeHSSTube(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<HSSTube> hssTubes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                hssTubes = SteelCatalog.myHSSTubes.Values;
            }
            else
            {
                hssTubes = SteelCatalog.myHSSTubesMetric.Values;
            }
            foreach (HSSTube hssTube in hssTubes)
            {
                sNameCB.Items.Add(hssTube.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first HSSTube
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes form for Angle
        private void InitializeAngle(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<Angle> angles;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                angles = SteelCatalog.myAngles.Values;
            }
            else
            {
                angles = SteelCatalog.myAnglesMetric.Values;
            }
            foreach (Angle angle in angles)
            {
                sNameCB.Items.Add(angle.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first Angle
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex; // default to previous index
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for Pipe
        private void InitializePipe(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<Pipe> pipes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                pipes = SteelCatalog.myPipes.Values;
            }
            else
            {
                pipes = SteelCatalog.myPipesMetric.Values;
            }
            foreach (Pipe pipe in pipes)
            {
                sNameCB.Items.Add(pipe.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first Pipe
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // initializes menu for LLShape
        private void InitializeLLShape(bool resetIndex)
        {
            sNameCB.Items.Clear();
            IEnumerable<LLShape> llShapes;
            if (unitTypeCB.SelectedIndex == (int)SteelCatalog.UnitType.Imperial)
            {
                llShapes = SteelCatalog.myLLShapes.Values;
            }
            else
            {
                llShapes = SteelCatalog.myLLShapesMetric.Values;
            }
            foreach (LLShape llShape in llShapes)
            {
                sNameCB.Items.Add(llShape.NAME);
            }
            if (resetIndex)
            {
                sNameCB.SelectedIndex = 0; // initialize to first LLShape
                justificationCB.SelectedIndex = (int)SteelCatalog.ShapeJustification.CC; // defaults to centroid
                JustificationIndex = justificationCB.SelectedIndex;
            }
            else
            {
                sNameCB.SelectedIndex = SNameIndex;
            }
            SNameString = sNameCB.SelectedItem.ToString();
        }

        // unitType ComboBox Event Handler
        private void unitTypeCB_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Both properties receive the box position, so after a user change they hold the same
            // number.
            UnitType = unitTypeCB.SelectedIndex;
            UnitTypeIndex = unitTypeCB.SelectedIndex;
            // Reloads the current family's names from the other unit's dictionary with false,
            // keeping the section position and justification. Example: with position 5 selected in
            // an imperial list, switching to Metric selects position 5 of the metric list, and
            // SNameString takes whatever name sits there.
            ShapeType = DetermineShapeType(shapeTypeCB.SelectedItem.ToString(), false);
            // The shape box itself is not changed here; this line only refreshes ShapeTypeIndex
            // from it.
            ShapeTypeIndex = shapeTypeCB.SelectedIndex; // keeps the same shapeType
        }

        // shapeType ComboBox Event Handler
        private void shapeTypeCB_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Passing true resets section and justification. Example: picking "Angle" fills the
            // list with angle names, selects position 0, sets justification to Centroid and stores
            // (int)SteelCatalog.ShapeType.Angle in ShapeType.
            ShapeType = DetermineShapeType(shapeTypeCB.SelectedItem.ToString(), true);
            ShapeTypeIndex = shapeTypeCB.SelectedIndex;
        }

        // sectionName ComboBox Event Handler
        private void sNameCB_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // This handler also runs when a loader sets SelectedIndex after construction, so
            // SNameIndex and SNameString follow programmatic selections as well as user picks.
            SNameString = sNameCB.SelectedItem.ToString();
            SNameIndex = sNameCB.SelectedIndex;
        }

        // Justification ComboBox Event Handler
        private void justificationCB_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // JustificationIndex is a list position; it equals a SteelCatalog.ShapeJustification
            // value only as far as the item order follows that enum.
            JustificationIndex = justificationCB.SelectedIndex;
        }

        /// <summary>
        /// Sets a 284 by 262 client area and subscribes CustomMenu_Load to Load. SuspendLayout and
        /// ResumeLayout(false) group these changes without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CustomMenu
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "CustomMenu";
            this.Load += new System.EventHandler(this.CustomMenu_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The Load handler does nothing, so all of the dialog's contents come from the constructor
        /// or Reset.
        /// </summary>
        private void CustomMenu_Load(object sender, EventArgs e)
        {

        }
    }
}
