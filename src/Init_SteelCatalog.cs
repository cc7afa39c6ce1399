/*
 * Loads embedded comma-separated section tables into the static lookup tables of SteelCatalog. The
 * constructor switches the calling thread to the invariant culture, runs fourteen loaders in
 * sequence, restores the earlier culture and only then sets SteelCatalog.SteelCatalogInitialized.
 * Each loader reads one string resource line by line, skips the header line and any row whose
 * first cell is empty, and splits each row on commas. From each row it builds two records out of
 * side-by-side column blocks: one goes into the plain dictionary and one into its Metric twin, and
 * the tube loader also builds a third record for a Decimal table. Each loader writes only its own
 * dictionaries, so their relative order does not change the result, and within a dictionary the
 * first record seen under a name is the one kept.
 */
using CORE.Grasshopper.Properties;
using System;
using System.Globalization;
using System.Threading;

namespace CORE.Grasshopper
{
    /// <summary>
    /// Has no fields and keeps no state of its own. Constructing an instance is what fills the
    /// shared SteelCatalog tables, and the instance holds nothing afterwards.
    /// </summary>
    public class Init_SteelCatalog
    {
        /// <summary>
        /// Every loader must run between the culture switch and the restore. The flag is written
        /// last, so SteelCatalogInitialized becomes true only after all fourteen loaders have
        /// returned. If a loader throws, for example on a short row or a non-numeric cell, the
        /// exception leaves the constructor before the flag line runs.
        /// </summary>
        public Init_SteelCatalog ()
        {
            // the tables are written invariantly and Convert.ToDouble follows the current culture
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Without this, under a culture that uses a comma as decimal separator and a period as
            // group separator, a cell such as 1.5 would be read as 15 instead of 1.5.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Each loader touches a separate pair of dictionaries, or three for the tube loader.
            // Reordering these calls therefore changes nothing, as long as they all stay after the
            // culture switch and before the restore.
            InitWShapes ();
            InitWTShapes ();
            InitSTShapes ();
            InitSShapes ();
            InitPipes ();
            InitMTShapes ();
            InitMShapes ();
            InitMCChannels ();
            InitLLShapes ();
            InitHSSPipes ();
            InitHSSTubes ();
            InitHPShapes ();
            InitCChannels ();
            InitAngles ();
            // Restores the culture saved above. All parsing has finished by this point, so nothing
            // after it depends on the invariant setting.
            Thread.CurrentThread.CurrentCulture = culture;
            // Set only after every table has been filled. Constructing the class a second time
            // runs all loaders again, but the ContainsKey guards keep the existing entries, so
            // nothing is replaced and no duplicate-key error is raised.
            SteelCatalog.SteelCatalogInitialized = true;
        }
        /// <summary>
        /// Each data row of the WShapes table needs at least 54 comma-separated cells. Cells 0 to
        /// 26 form the first record (name in cell 0, then 26 numbers) and cells 27 to 53 form the
        /// Metric record (name in cell 27); any cells after 53 are ignored. The method is public
        /// and can be called on its own, but it then parses with whatever culture the calling
        /// thread has.
        /// </summary>
        public void InitWShapes ()
        {
            // The whole table is held as one string. StringReader walks it in memory, and ReadLine
            // accepts \n, \r\n or \r as line endings.
            string resourceText = Resources.WShapes;
            // Counts every line read, blank ones included, so the test below skips exactly the
            // first physical line, which is the header.
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            // ReadLine returns null only at the end of the text, which ends the loop. A newline at
            // the very end does not produce an extra empty row.
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    // This is a plain comma split with no quote handling. A name containing a
                    // comma would shift every following cell one place to the right, sending
                    // values to the wrong parameters or pushing text into a numeric conversion.
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        // Every numeric cell must hold a number. An empty or textual cell throws
                        // FormatException, and a row with fewer than 27 cells throws
                        // IndexOutOfRangeException at the first missing index. Either exception
                        // aborts the whole constructor.
                        WShape wshapeI = new WShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]));
                        // The first row wins: a later row with the same NAME is skipped without
                        // notice, even if its numbers differ. A second construction of
                        // Init_SteelCatalog adds nothing for names that are already present.
                        if (!SteelCatalog.myWShapes.ContainsKey (wshapeI.NAME))
                        {
                            SteelCatalog.myWShapes.Add (wshapeI.NAME, wshapeI);
                        }
                        // The first record of this row has already been added above. If this
                        // Metric half fails, for example on a 40-cell row that throws at cell 40,
                        // the catalog keeps the first record with no Metric partner.
                        WShape wshapeM = new WShape (collumn [27], Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]), Convert.ToDouble (collumn [50]), Convert.ToDouble (collumn [51]), Convert.ToDouble (collumn [52]), Convert.ToDouble (collumn [53]));
                        // The Metric dictionary is checked for duplicates on its own. A name
                        // already present in myWShapes does not block the same name here.
                        if (!SteelCatalog.myWShapesMetric.ContainsKey (wshapeM.NAME))
                        {
                            SteelCatalog.myWShapesMetric.Add (wshapeM.NAME, wshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same pattern as InitWShapes with 25-cell blocks. Cells 0 to 24 give the first
        /// record (name plus 24 numbers) and cells 25 to 49 give the Metric record, so each data
        /// row needs at least 50 cells.
        /// </summary>
        public void InitWTShapes ()
        {
            string resourceText = Resources.WTShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    // A row whose first cell is empty is skipped entirely, Metric half included,
                    // even if cells 25 onward are filled in.
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        WTShape wtshapeI = new WTShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]));
                        if (!SteelCatalog.myWTShapes.ContainsKey (wtshapeI.NAME))
                        {
                            SteelCatalog.myWTShapes.Add (wtshapeI.NAME, wtshapeI);
                        }
                        // Metric offsets are the first-half offsets plus 25: cell 25 holds the
                        // name and cell 25+k holds the k-th number. A 49-cell row passes the first
                        // record but throws IndexOutOfRangeException at cell 49 here, leaving the
                        // first record in myWTShapes without its Metric partner.
                        WTShape wtshapeM = new WTShape (collumn [25], Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]));
                        if (!SteelCatalog.myWTShapesMetric.ContainsKey (wtshapeM.NAME))
                        {
                            SteelCatalog.myWTShapesMetric.Add (wtshapeM.NAME, wtshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same 25-cell halves as InitWTShapes: cells 0 to 24, then cells 25 to 49, with
        /// at least 50 cells per row. The results go into mySTShapes and mySTShapesMetric.
        /// </summary>
        public void InitSTShapes ()
        {
            string resourceText = Resources.STShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        STShape stshapeI = new STShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]));
                        // When two rows have the same NAME, the earlier row's numbers are kept and
                        // the later row's values are dropped.
                        if (!SteelCatalog.mySTShapes.ContainsKey (stshapeI.NAME))
                        {
                            SteelCatalog.mySTShapes.Add (stshapeI.NAME, stshapeI);
                        }
                        STShape stshapeM = new STShape (collumn [25], Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]));
                        if (!SteelCatalog.mySTShapesMetric.ContainsKey (stshapeM.NAME))
                        {
                            SteelCatalog.mySTShapesMetric.Add (stshapeM.NAME, stshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 26-cell halves: cells 0 to 25 for the first record and cells 26 to 51 for the
        /// Metric one, so each row needs at least 52 cells.
        /// </summary>
        public void InitSShapes ()
        {
            string resourceText = Resources.SShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        SShape sshapeI = new SShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]));
                        if (!SteelCatalog.mySShapes.ContainsKey (sshapeI.NAME))
                        {
                            SteelCatalog.mySShapes.Add (sshapeI.NAME, sshapeI);
                        }
                        // Each Metric cell index is the first-half index plus 26. For example, the
                        // first Metric number is cell 27 and the last is cell 51.
                        SShape sshapeM = new SShape (collumn [26], Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]), Convert.ToDouble (collumn [50]), Convert.ToDouble (collumn [51]));
                        if (!SteelCatalog.mySShapesMetric.ContainsKey (sshapeM.NAME))
                        {
                            SteelCatalog.mySShapesMetric.Add (sshapeM.NAME, sshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pipe rows use 17 cells per half: cells 0 to 16 and cells 17 to 33, so each row needs at
        /// least 34 cells.
        /// </summary>
        public void InitPipes ()
        {
            string resourceText = Resources.Pipes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    // A skipped row does not stop the loop; reading goes on with the next line.
                    // Blank lines are therefore passed over wherever they appear after the header.
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        Pipe pipeI = new Pipe (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]));
                        if (!SteelCatalog.myPipes.ContainsKey (pipeI.NAME))
                        {
                            SteelCatalog.myPipes.Add (pipeI.NAME, pipeI);
                        }
                        // Cell 17 holds the Metric pipe's name, and cells 18 to 33 hold its 16
                        // numbers.
                        Pipe pipeM = new Pipe (collumn [17], Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]));
                        if (!SteelCatalog.myPipesMetric.ContainsKey (pipeM.NAME))
                        {
                            SteelCatalog.myPipesMetric.Add (pipeM.NAME, pipeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 25-cell halves like the WT and ST loaders: cells 0 to 24 and cells 25 to 49. The
        /// results go into myMTShapes and myMTShapesMetric.
        /// </summary>
        public void InitMTShapes ()
        {
            string resourceText = Resources.MTShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        // Cells are handed to the constructor strictly by position, so the table's
                        // column order must match the MTShape parameter order. Two swapped numeric
                        // columns would parse without error and put each value in the other's
                        // place.
                        MTShape mtshapeI = new MTShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]));
                        if (!SteelCatalog.myMTShapes.ContainsKey (mtshapeI.NAME))
                        {
                            SteelCatalog.myMTShapes.Add (mtshapeI.NAME, mtshapeI);
                        }
                        MTShape mtshapeM = new MTShape (collumn [25], Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]));
                        if (!SteelCatalog.myMTShapesMetric.ContainsKey (mtshapeM.NAME))
                        {
                            SteelCatalog.myMTShapesMetric.Add (mtshapeM.NAME, mtshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 26-cell halves like InitSShapes: cells 0 to 25 for the first record and cells 26 to
        /// 51 for the Metric one. The results go into myMShapes and myMShapesMetric.
        /// </summary>
        public void InitMShapes ()
        {
            string resourceText = Resources.MShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        MShape mshapeI = new MShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]));
                        if (!SteelCatalog.myMShapes.ContainsKey (mshapeI.NAME))
                        {
                            SteelCatalog.myMShapes.Add (mshapeI.NAME, mshapeI);
                        }
                        // The Metric half reads cells 26 to 51. A row with extra trailing cells,
                        // say 53, is parsed the same way and cell 52 is never read.
                        MShape mshapeM = new MShape (collumn [26], Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]), Convert.ToDouble (collumn [50]), Convert.ToDouble (collumn [51]));
                        if (!SteelCatalog.myMShapesMetric.ContainsKey (mshapeM.NAME))
                        {
                            SteelCatalog.myMShapesMetric.Add (mshapeM.NAME, mshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 24-cell halves: cells 0 to 23 build the first record and cells 24 to 47 build the
        /// Metric one, so each row needs at least 48 cells.
        /// </summary>
        public void InitMCChannels ()
        {
            string resourceText = Resources.MCChannels;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        // A row of only 24 cells builds and stores this record, then fails at cell
                        // 24 on the next constructor call, which aborts loading.
                        MCChannel mchannelI = new MCChannel (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]));
                        if (!SteelCatalog.myMCChannels.ContainsKey (mchannelI.NAME))
                        {
                            SteelCatalog.myMCChannels.Add (mchannelI.NAME, mchannelI);
                        }
                        MCChannel mchannelM = new MCChannel (collumn [24], Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]));
                        if (!SteelCatalog.myMCChannelsMetric.ContainsKey (mchannelM.NAME))
                        {
                            SteelCatalog.myMCChannelsMetric.Add (mchannelM.NAME, mchannelM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 16-cell halves, the narrowest blocks in this class: cells 0 to 15 and cells 16 to
        /// 31, with at least 32 cells per row.
        /// </summary>
        public void InitLLShapes ()
        {
            string resourceText = Resources.LLShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        LLShape llshapeI = new LLShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]));
                        if (!SteelCatalog.myLLShapes.ContainsKey (llshapeI.NAME))
                        {
                            SteelCatalog.myLLShapes.Add (llshapeI.NAME, llshapeI);
                        }
                        // The Metric name sits in cell 16, directly after the 15 numbers of the
                        // first half. The Metric numbers follow in cells 17 to 31.
                        LLShape llshapeM = new LLShape (collumn [16], Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]));
                        if (!SteelCatalog.myLLShapesMetric.ContainsKey (llshapeM.NAME))
                        {
                            SteelCatalog.myLLShapesMetric.Add (llshapeM.NAME, llshapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same 17-cell layout as InitPipes (cells 0 to 16 and cells 17 to 33) but writes
        /// to myHSSPipes and myHSSPipesMetric. Because these are separate dictionaries from the
        /// pipe tables, the same name can appear in both catalogs.
        /// </summary>
        public void InitHSSPipes ()
        {
            string resourceText = Resources.HSSPipes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        HSSPipe hssPipeI = new HSSPipe (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]));
                        if (!SteelCatalog.myHSSPipes.ContainsKey (hssPipeI.NAME))
                        {
                            SteelCatalog.myHSSPipes.Add (hssPipeI.NAME, hssPipeI);
                        }
                        HSSPipe hssPipeM = new HSSPipe (collumn [17], Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]));
                        if (!SteelCatalog.myHSSPipesMetric.ContainsKey (hssPipeM.NAME))
                        {
                            SteelCatalog.myHSSPipesMetric.Add (hssPipeM.NAME, hssPipeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the other loaders, this one builds three records per row from at least 41 cells.
        /// The first record comes from cells 0 to 19, a Decimal record is named by cell 20 and
        /// reuses the numbers in cells 1 to 19, and a Metric record comes from cells 21 to 40.
        /// </summary>
        public void InitHSSTubes ()
        {
            string resourceText = Resources.HSSTubes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        HSSTube hssShapeI = new HSSTube (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]));
                        if (!SteelCatalog.myHSSTubes.ContainsKey (hssShapeI.NAME))
                        {
                            SteelCatalog.myHSSTubes.Add (hssShapeI.NAME, hssShapeI);
                        }
                        // Only the name differs from the record above: cell 20 replaces cell 0,
                        // and numeric cells 1 to 19 are parsed again into a second, separate
                        // object. If cell 20 repeats a name already in myHSSTubesDecimal, this
                        // record is skipped while the row's first record can still be added.
                        HSSTube hssShape = new HSSTube (collumn [20], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]));
                        if (!SteelCatalog.myHSSTubesDecimal.ContainsKey (hssShape.NAME))
                        {
                            SteelCatalog.myHSSTubesDecimal.Add (hssShape.NAME, hssShape);
                        }
                        // Metric offsets start at 21 rather than 20, because cell 20 sits between
                        // the halves. Cell 21 is the Metric name and cells 22 to 40 are its 19
                        // numbers. Adding a column to the first block would move cell 20 and this
                        // whole block along with it.
                        HSSTube hssShapeM = new HSSTube (collumn [21], Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]));
                        if (!SteelCatalog.myHSSTubesMetric.ContainsKey (hssShapeM.NAME))
                        {
                            SteelCatalog.myHSSTubesMetric.Add (hssShapeM.NAME, hssShapeM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 26-cell halves like the S and M loaders: cells 0 to 25 and cells 26 to 51. The
        /// results go into myHPShapes and myHPShapesMetric.
        /// </summary>
        public void InitHPShapes ()
        {
            string resourceText = Resources.HPShapes;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        HPShape hpshapeI = new HPShape (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]));
                        if (!SteelCatalog.myHPShapes.ContainsKey (hpshapeI.NAME))
                        {
                            SteelCatalog.myHPShapes.Add (hpshapeI.NAME, hpshapeI);
                        }
                        // The Metric record starts at cell 26. In a 52-cell row, its last number
                        // is cell 51, the final cell of the row.
                        HPShape hpshapeM = new HPShape (collumn [26], Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]), Convert.ToDouble (collumn [50]), Convert.ToDouble (collumn [51]));
                        if (!SteelCatalog.myHPShapesMetric.ContainsKey (hpshapeM.NAME))
                        {
                            SteelCatalog.myHPShapesMetric.Add (hpshapeM.NAME, hpshapeM);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Uses 24-cell halves like InitMCChannels: cells 0 to 23 and cells 24 to 47, with at least
        /// 48 cells per row. The results go into myCChannels and myCChannelsMetric.
        /// </summary>
        public void InitCChannels ()
        {
            string resourceText = Resources.CChannels;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string [] collumn = line.Split (separator);
                    // Only the emptiness of cell 0 decides whether a row is processed. A row
                    // holding just a name and otherwise empty cells is not skipped and fails at
                    // cell 1.
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        CChannel cchannelI = new CChannel (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]));
                        if (!SteelCatalog.myCChannels.ContainsKey (cchannelI.NAME))
                        {
                            SteelCatalog.myCChannels.Add (cchannelI.NAME, cchannelI);
                        }
                        // The Metric name is cell 24 and its 23 numbers are cells 25 to 47. This
                        // mirrors the first half shifted by 24.
                        CChannel cchannelM = new CChannel (collumn [24], Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]), Convert.ToDouble (collumn [27]), Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]));
                        if (!SteelCatalog.myCChannelsMetric.ContainsKey (cchannelM.NAME))
                        {
                            SteelCatalog.myCChannelsMetric.Add (cchannelM.NAME, cchannelM);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Uses 27-cell halves like InitWShapes: cells 0 to 26 and cells 27 to 53, so each row
        /// needs at least 54 cells. The results go into myAngles and myAnglesMetric.
        /// </summary>
        public void InitAngles ()
        {
            string resourceText = Resources.Angles;
            int lineCount = 0;
            string line;
            System.IO.StringReader reader = new System.IO.StringReader (resourceText);
            while ((line = reader.ReadLine ()) != null)
            {
                lineCount++;
                if (lineCount >= 2)
                {
                    char[] separator = { ',' };
                    string[] collumn = line.Split (separator);
                    if (collumn [0] != null && collumn [0] != "")
                    {
                        // The first record is keyed by its own NAME and the Metric one by the NAME
                        // built from cell 27, so the two names need not match. A lookup in one
                        // dictionary never finds entries stored in the other.
                        Angle angleI = new Angle (collumn [0], Convert.ToDouble (collumn [1]), Convert.ToDouble (collumn [2]), Convert.ToDouble (collumn [3]), Convert.ToDouble (collumn [4]), Convert.ToDouble (collumn [5]), Convert.ToDouble (collumn [6]), Convert.ToDouble (collumn [7]), Convert.ToDouble (collumn [8]), Convert.ToDouble (collumn [9]), Convert.ToDouble (collumn [10]), Convert.ToDouble (collumn [11]), Convert.ToDouble (collumn [12]), Convert.ToDouble (collumn [13]), Convert.ToDouble (collumn [14]), Convert.ToDouble (collumn [15]), Convert.ToDouble (collumn [16]), Convert.ToDouble (collumn [17]), Convert.ToDouble (collumn [18]), Convert.ToDouble (collumn [19]), Convert.ToDouble (collumn [20]), Convert.ToDouble (collumn [21]), Convert.ToDouble (collumn [22]), Convert.ToDouble (collumn [23]), Convert.ToDouble (collumn [24]), Convert.ToDouble (collumn [25]), Convert.ToDouble (collumn [26]));
                        if (!SteelCatalog.myAngles.ContainsKey (angleI.NAME))
                        {
                            SteelCatalog.myAngles.Add (angleI.NAME, angleI);
                        }
                        Angle angleM = new Angle (collumn [27], Convert.ToDouble (collumn [28]), Convert.ToDouble (collumn [29]), Convert.ToDouble (collumn [30]), Convert.ToDouble (collumn [31]), Convert.ToDouble (collumn [32]), Convert.ToDouble (collumn [33]), Convert.ToDouble (collumn [34]), Convert.ToDouble (collumn [35]), Convert.ToDouble (collumn [36]), Convert.ToDouble (collumn [37]), Convert.ToDouble (collumn [38]), Convert.ToDouble (collumn [39]), Convert.ToDouble (collumn [40]), Convert.ToDouble (collumn [41]), Convert.ToDouble (collumn [42]), Convert.ToDouble (collumn [43]), Convert.ToDouble (collumn [44]), Convert.ToDouble (collumn [45]), Convert.ToDouble (collumn [46]), Convert.ToDouble (collumn [47]), Convert.ToDouble (collumn [48]), Convert.ToDouble (collumn [49]), Convert.ToDouble (collumn [50]), Convert.ToDouble (collumn [51]), Convert.ToDouble (collumn [52]), Convert.ToDouble (collumn [53]));
                        // This is the last table loaded. Once this returns, the constructor
                        // restores the culture and sets the initialized flag.
                        if (!SteelCatalog.myAnglesMetric.ContainsKey (angleM.NAME))
                        {
                            SteelCatalog.myAnglesMetric.Add (angleM.NAME, angleM);
                        }
                    }
                }
            }
        }
    }
}
