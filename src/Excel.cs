/*
 * Wraps a running or newly started Excel application so that Grasshopper components can read sheet
 * ranges into data trees, write tables of values or user strings, add conditional formatting, and
 * clear, save or close the workbook. The constructor binds the application, workbook and worksheet
 * once, and every later method works on those three shared fields. Range strings pass through
 * GetRange, which resolves them to cells and rewrites them into a plain "A1:C5" form that
 * GetRangeArrays and the callers' return values depend on. SetSettings must run before Clear,
 * ClearConditions, Save or Close, since those do nothing while their flags are false.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CORE.Grasshopper
{
  public class Excel
  {
    protected Microsoft.Office.Interop.Excel.Application app = null;
    protected Microsoft.Office.Interop.Excel.Workbook workbook = null;
    protected Microsoft.Office.Interop.Excel.Worksheet worksheet = null;

    protected string wbStatus = "";
    protected string wsStatus = "";

    /// <summary>
    /// These flags all start false and are set only by SetSettings.
    /// </summary>
    protected bool canSave = false;
    protected bool canClose = false;
    protected bool canClearValues = false;
    protected bool canClearFormatting = false;

    #region Constructors

    #region Grasshopper Constructors

    #region GhSheets

    public Excel(string filePath = "", string sheetName = "")
    {
      // Marshal.GetActiveObject throws when no Excel instance is registered, so the catch starts a
      // new one instead.
      try
      {
        // Try to bind the application to the active instance, if there is an instance running.
        app = (Microsoft.Office.Interop.Excel.Application)Marshal.GetActiveObject("Excel.Application");
      }
      catch (Exception e)
      {
        // Create an instance of Excel
        app = new Microsoft.Office.Interop.Excel.Application();
      }

      // Make sure Excel is visible
      if (!app.Visible) app.Visible = true;

      // If a Workbook/Excel file was specified, then get an instance of that Excel file.
      if (filePath != "")
      {
        // A path that is missing or has an unaccepted extension falls back to the active workbook,
        // or to a new one if none are open, so workbook is never left null here.
        if (System.IO.File.Exists(filePath))
        {
          if (CheckExtension(filePath))
          {
            wbStatus = System.IO.Path.GetExtension(filePath) + " is a valid filepath";
            workbook = app.Workbooks.Open(filePath);
          }
          else
          {
            wbStatus = System.IO.Path.GetExtension(filePath) + " is not a valid extension";

            GetActiveWorkBook();
          }
        }
        else
        {
          wbStatus = filePath + " is valid path to an excel file";

          GetActiveWorkBook();
        }
      }
      else
      {
        GetActiveWorkBook();
      }

      // If a Worksheet was specified, then get an instance of that worksheet, if it exists.
      if (sheetName != "")
      {
        // The loop has no break, so worksheet holds the last sheet whose name matches exactly.
        foreach (Worksheet ws in workbook.Worksheets)
        {
          if (ws.Name == sheetName)
          {
            worksheet = ws;
          }
        }

        if (worksheet == null)
        {
          int num;

          // A numeric name is read as a 1-based sheet index. For example, "5" in a workbook of 3
          // sheets adds 2 sheets and keeps the last one added, while "2" in that workbook takes
          // the second sheet.
          if (Int32.TryParse(sheetName, out num))
          {
            int wsCount = workbook.Worksheets.Count;

            if (wsCount < num)
            {
              for (int i = wsCount; i < num; i++)
              {
                worksheet = workbook.Worksheets.Add();
              }
            }
            else worksheet = (Worksheet)workbook.Worksheets[num];
          }
          else
          {
            // A non-numeric name that matches no sheet creates a new sheet with that name.
            worksheet = (Worksheet)workbook.Worksheets.Add();
            worksheet.Name = sheetName;
          }
        }

        // Activating matters because SetData resolves addresses through app.Range, which refers to
        // the active sheet.
        worksheet.Activate();
      }
      else
      {
        GetActiveWorksheet();
      }
    }

    #endregion

    #endregion
    #endregion

    #region Methods

    #region Sheet Methods

    /// <summary>
    /// Binds worksheet to the active sheet, adding a sheet first if the workbook has none.
    /// </summary>
    public void GetActiveWorksheet()
    {
      // Bind worksheet
      if (workbook.Worksheets.Count < 1)
      {
        worksheet = workbook.Worksheets.Add();
      }
      else
      {
        worksheet = workbook.ActiveSheet;
      }
    }
    /// <summary>
    /// Binds workbook to the active workbook, or adds one when no workbook is open.
    /// </summary>
    public void GetActiveWorkBook()
    {
      // Bind workbook
      if (app.Workbooks.Count < 1)
      {
        workbook = app.Workbooks.Add();
      }
      else
      {
        workbook = app.ActiveWorkbook;
      }
    }

    /// <summary>
    /// Turns a 0-based column and row into an A1 address using bijective base 26. For example,
    /// column 26 gives dividend 27, then modulo 0 makes "A" and the dividend becomes 1, then
    /// another "A" and the dividend becomes 0, so (26, 0) gives "AA1". The flags prefix "$" to the
    /// column or the row.
    /// </summary>
    public static string GetCellAddress(int column, int row, bool absoluteColumn = false, bool absoluteRow = false)
    {
      int dividend = column + 1;
      string columnString = String.Empty;
      int modulo;

      while (dividend > 0)
      {
        modulo = (dividend - 1) % 26;
        columnString = Convert.ToChar(65 + modulo).ToString() + columnString;
        dividend = (int)((dividend - modulo) / 26);
      }

      string prefixCol = "";
      string prefixRow = "";

      if (absoluteColumn) prefixCol = "$";
      if (absoluteRow) prefixRow = "$";

      string adrs = prefixCol + columnString + prefixRow + (row + 1).ToString();

      return adrs;
    }

    /// <summary>
    /// Returns 1-based {startColumn, startRow, endColumn, endRow}. The string must contain a colon,
    /// which GetRange's rewritten form always has.
    /// </summary>
    protected static int[] GetRangeArrays(string range)
    {
      Tuple<int, int> startCell = GetCellLocation(GetStartCell(range));
      Tuple<int, int> endCell = GetCellLocation(GetEndCell(range));

      return new[] { startCell.Item1, startCell.Item2, endCell.Item1, endCell.Item2 };
    }

    protected static string GetStartCell(string range)
    {
      string[] ranges = range.Split(':');

      return ranges[0].Trim();
    }

    protected static string GetEndCell(string range)
    {
      string[] ranges = range.Split(':');

      return ranges[1].Trim();
    }

    /// <summary>
    /// Parses an A1 address into a 1-based (column, row) pair after removing "$". Digits go to the
    /// row and every other character is counted as a letter, so "aa3" gives column 1*26 + 1 = 27
    /// and row 3. An address with no digits makes Convert.ToInt32 fail on the empty string.
    /// </summary>
    public static Tuple<int, int> GetCellLocation(string address)
    {
      address = address.Replace("$", "");
      var chars = address.ToCharArray();
      string numStr = "";
      string charStr = "";
      int colNum = 0;

      for (int i = 0; i < chars.Length; i++)
      {
        if (Char.IsNumber(chars[i]))
        {
          numStr += chars[i].ToString();
        }
        else
        {
          charStr += chars[i].ToString();
        }
      }

      var letters = charStr.ToUpper();
      var lastIndex = letters.Length - 1;

      for (int index = 0; index < lastIndex + 1; index++)
      {
        var letter = letters[index];
        var code = ((int)letter);
        var digit = code - 64;
        colNum += digit * (int)Math.Pow(26, (letters.Length - (index + 1)));
      }

      return new Tuple<int, int>(colNum, Convert.ToInt32(numStr));
    }

    /// <summary>
    /// The string must be passed by ref because it is replaced with the normalized, non-absolute
    /// address of the cells actually chosen.
    /// </summary>
    protected Range GetRange(ref string range)
    {
      int startColumn = 1;
      int startRow = 1;
      int endColumn = 1;
      int endRow = 1;

      // Only a string with a colon is taken as explicit bounds. Anything else, including "" or a
      // single cell such as "B2", selects the sheet's used range.
      if (range.Contains(":"))
      {
        string[] ranges = range.Split(':');

        var startCell = GetCellLocation(ranges[0].Trim());
        var endCell = GetCellLocation(ranges[1].Trim());

        startColumn = startCell.Item1;
        startRow = startCell.Item2;
        endColumn = endCell.Item1;
        endRow = endCell.Item2;
      }
      else
      {
        startColumn = worksheet.UsedRange.Column;
        startRow = worksheet.UsedRange.Row;

        endColumn = startColumn + worksheet.UsedRange.Columns.Count - 1;
        endRow = startRow + worksheet.UsedRange.Rows.Count - 1;
      }

      // The Cells indexer takes row first and then column, both 1-based.
      Range r = (Range)worksheet.Range[worksheet.Cells[startRow, startColumn], worksheet.Cells[endRow, endColumn]];

      // Converts the 1-based bounds back to the 0-based arguments GetCellAddress expects.
      range = GetCellAddress(startColumn - 1, startRow - 1) + ":" + GetCellAddress(endColumn - 1, endRow - 1);

      return r;
    }

    /// <summary>
    /// Adds a three-colour scale with colorStart at the lowest value, colorMid at the 50th
    /// percentile and colorEnd at the highest, then returns the normalized range.
    /// </summary>
    public string SetConditionalScale(string range, System.Drawing.Color colorStart, System.Drawing.Color colorMid, System.Drawing.Color colorEnd)
    {
      Range r = GetRange(ref range);

      r.FormatConditions.AddColorScale(3);

      // AddColorScale appends the new condition at the end of the collection, so the last index
      // (1-based) addresses it and leaves earlier conditions alone.
      int cc = r.FormatConditions.Count;

      r.FormatConditions[cc].ColorScaleCriteria[1].Type = XlConditionValueTypes.xlConditionValueLowestValue;
      // ColorTranslator.ToOle converts the colour into the OLE colour integer that Excel's Color
      // property takes.
      r.FormatConditions[cc].ColorScaleCriteria[1].FormatColor.Color = System.Drawing.ColorTranslator.ToOle(colorStart);

      r.FormatConditions[cc].ColorScaleCriteria[2].Type = XlConditionValueTypes.xlConditionValuePercentile;
      r.FormatConditions[cc].ColorScaleCriteria[2].Value = 50;
      r.FormatConditions[cc].ColorScaleCriteria[2].FormatColor.Color = System.Drawing.ColorTranslator.ToOle(colorMid);

      r.FormatConditions[cc].ColorScaleCriteria[3].Type = XlConditionValueTypes.xlConditionValueHighestValue;
      r.FormatConditions[cc].ColorScaleCriteria[3].FormatColor.Color = System.Drawing.ColorTranslator.ToOle(colorEnd);

      return range;
    }

    /// <summary>
    /// This is the two-colour form of the scale, running from the lowest value to the highest, and
    /// it also returns the normalized range.
    /// </summary>
    public string SetConditionalScale(string range, System.Drawing.Color colorStart, System.Drawing.Color colorEnd)
    {
      Range r = GetRange(ref range);

      r.FormatConditions.AddColorScale(2);

      int cc = r.FormatConditions.Count;

      r.FormatConditions[cc].ColorScaleCriteria[1].Type = XlConditionValueTypes.xlConditionValueLowestValue;
      r.FormatConditions[cc].ColorScaleCriteria[1].FormatColor.Color = System.Drawing.ColorTranslator.ToOle(colorStart);

      r.FormatConditions[cc].ColorScaleCriteria[2].Type = XlConditionValueTypes.xlConditionValueHighestValue;
      r.FormatConditions[cc].ColorScaleCriteria[2].FormatColor.Color = System.Drawing.ColorTranslator.ToOle(colorEnd);

      return range;
    }
    public enum Conditions
    {
      Greater,
      GreaterEqual,
      Less,
      LessEqual,
      Equal,
      NotEqual,
      Unique
    }
    /// <summary>
    /// Adds one cell-value rule comparing each cell with value, which Excel reads as a constant or
    /// formula text, and fills matching cells with color. Unique ignores value and marks values
    /// that appear once.
    /// </summary>
    public string SetConditionalValue(string range, Conditions condition, string value, System.Drawing.Color color)
    {
      Range r = GetRange(ref range);

      bool can = true;

      switch (condition)
      {
        case Conditions.Greater:
          r.FormatConditions.Add(XlFormatConditionType.xlCellValue, XlFormatConditionOperator.xlGreater, value);
          break;
        case Conditions.GreaterEqual:
          r.FormatConditions.Add(XlFormatConditionType.xlCellValue, XlFormatConditionOperator.xlGreaterEqual, value);
          break;
        case Conditions.Less:
          r.FormatConditions.Add(XlFormatConditionType.xlCellValue, XlFormatConditionOperator.xlLess, value);
          break;
        case Conditions.LessEqual:
          r.FormatConditions.Add(XlFormatConditionType.xlCellValue, XlFormatConditionOperator.xlLessEqual, value);
          break;
        case Conditions.Equal:
          r.FormatConditions.Add(XlFormatConditionType.xlCellValue, XlFormatConditionOperator.xlEqual, value);
          break;
        case Conditions.NotEqual:
          r.FormatConditions.Add(XlFormatConditionType.xlCellValue, XlFormatConditionOperator.xlNotEqual, value);
          break;
        case Conditions.Unique:
          r.FormatConditions.Add(XlFormatConditionType.xlUniqueValues, XlDupeUnique.xlUnique);
          break;
        default:
          // Only an integer cast outside the enum reaches this branch. In that case nothing is
          // added, and the fill is skipped so that it cannot recolour an existing condition.
          can = false;
          break;
      }

      if (can)
      {
        r.FormatConditions[r.FormatConditions.Count].Interior.Color = System.Drawing.ColorTranslator.ToOle(color);
      }

      return range;
    }
    #endregion
    #region GhSheets Methods

    #region Read
    /// <summary>
    /// Reads the range, or the used range when no colon is given, into a tree with one branch per
    /// sheet row. The branch paths are {1}, {2} and so on, and each branch holds one string per
    /// column, with empty cells as "".
    /// </summary>
    public GH_Structure<GH_String> GetData(string range = "")
    {
      // Return Data
      GH_Structure<GH_String> ghTree = new GH_Structure<GH_String>();

      // Convert the range to useful data:
      // An array containing start column, start row, end column, and end row, respectively.

      Range r = GetRange(ref range);

      // GetRangeArrays works on the string that GetRange has just rewritten.
      var intRange = GetRangeArrays(range);

      // Read the data:
      Array temp = r.Value2 as Array;
      // Value2 on a multi-cell range is a 1-based 2D array. A single cell returns its bare value,
      // which is wrapped here in a 1x1 array with lower bounds 1. An empty single cell stays null
      // and yields an empty tree.
      if (temp == null && r.Value2 != null) // one cell gives its value, not an array
      {
        temp = Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
        temp.SetValue(r.Value2, 1, 1);
      }

      if (temp != null)
      {
        // For "B2:D4", intRange is {2,2,4,4}, so row runs 1 to 3 (4 - 2 + 2 = 4 is excluded) and
        // column does the same.
        for (int row = 1; row < (intRange[3] - intRange[1] + 2); row++)
        {
          var path = new GH_Path(row);
          
          for (int column = 1; column < (intRange[2] - intRange[0] + 2); column++)
          {
            var value = string.Empty;

            if (temp.GetValue(row, column) != null) // values are stored as index starting at 1
              value = temp.GetValue(row, column).ToString();

            ghTree.Append(new GH_String(value), path);
          }
        }
      }

      return ghTree;
    }
    /// <summary>
    /// Works like the overload above, except that each sheet row goes under path extended by the
    /// row number, so path {0} gives {0;1}, {0;2} and so on. This lets several reads share one tree
    /// layout.
    /// </summary>
    public GH_Structure<GH_String> GetData(GH_Path path, string range = "")
    {
      // Return Data
      GH_Structure<GH_String> ghTree = new GH_Structure<GH_String>();

      // Convert the range to useful data:
      // An array containing start column, start row, end column, and end row, respectively.

      Range r = GetRange(ref range);

      var intRange = GetRangeArrays(range);
      
      // Read the data:
      Array temp = r.Value2 as Array;
      if (temp == null && r.Value2 != null) // one cell gives its value, not an array
      {
        temp = Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
        temp.SetValue(r.Value2, 1, 1);
      }

      if (temp != null)
      {
        for (int row = 1; row < (intRange[3] - intRange[1] + 2); row++)
        {
          for (int column = 1; column < (intRange[2] - intRange[0] + 2); column++)
          {
            var value = string.Empty;

            if (temp.GetValue(row, column) != null) // values are stored as index starting at 1
              value = temp.GetValue(row, column).ToString();

            ghTree.Append(new GH_String(value), path.AppendElement(row));
          }
        }
      }

      return ghTree;
    }
    #endregion

    #region Write
    /// <summary>
    /// Writes a table of strings with its top-left cell at address and returns the bottom-right
    /// address in relative form. data needs at least one row, and every row must hold at least as
    /// many items as the first, whose count sets the column total.
    /// </summary>
    public string SetData(List<List<GH_String>> data, string address, bool clear = false)
    {
      Tuple<int, int> addressRC = GetCellLocation(address);

      int columns = data[0].Count;
      int rows = data.Count;

      object[,] writeData = new object[rows, columns];
      
      for (int c = 0; c < columns; c++)
      {
        for (int r = 0; r < rows; r++)
        {
          writeData[r, c] = data[r][c].Value;
        }
      }

      // address is 1-based while GetCellAddress takes 0-based values, so the last column is Item1
      // + columns - 2. For example, "B2" with 3 columns and 2 rows ends at "D3".
      var b = GetCellAddress(addressRC.Item1 + columns - 2, addressRC.Item2 + rows - 2);
      var writeRange = ((Range)app.Range[address, b]);

      // Clearing runs only when the caller asks for it, and even then only parts whose clear flags
      // are set. The absolute address is accepted because GetCellLocation strips "$".
      if(clear) Clear(writeRange.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);

      writeRange.Value = writeData;

      return b;
    }

    /// <summary>
    /// Writes a header row of every user-string key in first-seen order, then one row per item,
    /// with "" where an item lacks a key. It returns the bottom-right address.
    /// </summary>
    public string SetData(List<Attribute> data, string address, bool clear = false)
    {
      int attCount = data.Count;

      List<string> keys = new List<string>();
      List<Dictionary<string, string>> strData = new List<Dictionary<string, string>>();

      foreach (Attribute g in data)
      {
        var dict = new Dictionary<string, string>();

        foreach (string s in g.GetUserStrings().Keys)
        {
          dict.Add(s, g.GetUserString(s));

          if (!keys.Contains(s)) keys.Add(s);
        }

        strData.Add(dict);
      }

      int keysCount = keys.Count;

      // Have a list of all the possible keys:
      object[,] writeData = new object[attCount + 1, keysCount + 1];
      
      string start = address;
      var addressRC = GetCellLocation(address);

      // The row end adds attCount - 1 instead of - 2 to leave room for the header row. For
      // example, "A1" with 3 keys and 2 items ends at "C3".
      string end = GetCellAddress(addressRC.Item1 + keysCount - 2, addressRC.Item2 + attCount - 1);

      // Go through the list of data and if the key exists, then add it:
      for (int c = 0; c < keys.Count; c++)
      {
        writeData[0, c] = keys[c];
      }

      for (int r = 0; r < attCount; r++)
      {
        for (int c = 0; c < keysCount; c++)
        {
          if (strData[r].ContainsKey(keys[c]))
          {
            writeData[r + 1, c] = strData[r][keys[c]];
          }
          else
          {
            writeData[r + 1, c] = "";
          }
        }
      }
      
      var writeRange = ((Range)app.Range[start, end]);

      if(clear) Clear(writeRange.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing]);

      writeRange.Value = writeData;

      return end;
    }
    

    #endregion

    #endregion
    #endregion

    #region Status Methods
    /// <summary>
    /// The comparison ignores case, so ".XLSX" is accepted. Any extension outside the four listed
    /// makes the constructor fall back to the active workbook.
    /// </summary>
    public bool CheckExtension(string filePath)
    {
      var ext = System.IO.Path.GetExtension(filePath).ToLower();
      if (ext == ".xl") return true;
      else if (ext == ".xls") return true;
      else if (ext == ".xlsm") return true;
      else if (ext == ".xlsx") return true;
      else return false;
    }

    /// <summary>
    /// Returns the first and last cells of the used range as absolute A1 addresses, such as "$B$2"
    /// and "$D$9". start is reused as the end when either dimension is zero.
    /// </summary>
    public Tuple<string, string> GetExtents()
    {
      int startColumn = worksheet.UsedRange.Column;
      int startRow = worksheet.UsedRange.Row;
      int widthColumn = worksheet.UsedRange.Columns.Count;
      int heightRow = worksheet.UsedRange.Rows.Count;

      string start = worksheet.Cells[startRow, startColumn].Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing];
      string end = start;

      if (widthColumn > 0 & heightRow > 0) end = worksheet.Cells[startRow + heightRow - 1, startColumn + widthColumn - 1].Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing];

      return new Tuple<string, string>(start, end);
    }
    #endregion
    #region Save and Clear Methods

    /// <summary>
    /// Removes every conditional format in the range, or in the used range when no colon is given,
    /// but only after SetSettings has allowed clearing of formatting.
    /// </summary>
    public void ClearConditions(string range)
    {
      if (canClearFormatting)
      {
        Range r = GetRange(ref range);

        r.FormatConditions.Delete();
      }
    }

    /// <summary>
    /// Contents and formats are cleared independently, each controlled by its own flag.
    /// </summary>
    public void Clear(string range)
    {
      Range r = GetRange(ref range);

      if (canClearValues) r.ClearContents();
      if (canClearFormatting) r.ClearFormats();
    }
    /// <summary>
    /// An empty string makes GetRange select the used range, so this clears the whole used area of
    /// the bound sheet.
    /// </summary>
    public void Clear()
    {
      var range = "";
      Range r = GetRange(ref range);

      if (canClearValues) r.ClearContents();
      if (canClearFormatting) r.ClearFormats();
    }

    public void Save()
    {
      if (canSave) workbook.Save();
    }

    public void Close()
    {
      if (canClose) workbook.Close();
    }

    #endregion

    #region Grasshopper Methods

    #region GhSheets Methods

    /// <summary>
    /// Takes comma-separated "key:value" pairs such as "clear:true,save:false". Keys are matched
    /// ignoring case but without trimming, so a space after a comma stops the key from matching.
    /// Unknown keys are ignored, and a value must parse as a boolean.
    /// </summary>
    public void SetSettings(string settings)
    {
      if (settings.Count() > 0)
      {
        var settingsPhrases = settings.Split(',');

        foreach (var item in settingsPhrases)
        {
          var phrase = item.Split(':');

          switch (phrase[0].ToLower())
          {
            // "clear" sets both clear flags at once. A later "clearvalues" or "clearformatting" in
            // the same string can then override one of them.
            case "clear":
              canClearValues = Convert.ToBoolean(phrase[1].ToUpper());
              canClearFormatting = Convert.ToBoolean(phrase[1].ToUpper());

              break;
            case "clearvalues":
              canClearValues = Convert.ToBoolean(phrase[1].ToUpper());

              break;
            case "clearformatting":
              canClearFormatting = Convert.ToBoolean(phrase[1].ToUpper());

              break;
            case "save":
              canSave = Convert.ToBoolean(phrase[1].ToUpper());

              break;
            case "close":
              canClose = Convert.ToBoolean(phrase[1].ToUpper());

              break;
          }
        }
      }
    }

    // After a read, the next change to the contents of this worksheet expires the component, so that it reads again.
    // One handler per component: a newer read replaces the handler of the last one.
    static readonly Dictionary<GH_Component, Action> liveHandlers = new Dictionary<GH_Component, Action>();

    /// <summary>
    /// Subscribes once to the bound sheet's Change event. The first edit unsubscribes and then
    /// expires the component so that it solves again.
    /// </summary>
    public void GoLive(GH_Component component)
    {
      Action stop;
      // Running the previous stop first means that repeated reads never stack handlers on a sheet.
      if (liveHandlers.TryGetValue(component, out stop)) stop();

      // Captures the current sheet so that stop detaches from the same sheet it subscribed to,
      // even if the field changes later.
      Worksheet sheet = worksheet;
      // The variable is declared before stop so that the stop lambda can capture it. It is
      // assigned before anything subscribes.
      DocEvents_ChangeEventHandler changed = null;
      stop = () =>
      {
        sheet.Change -= changed;
        liveHandlers.Remove(component);
      };
      changed = (Range target) =>
      {
        // Stopping before expiring makes sure the new solve, which may call GoLive again, starts
        // with no handler still registered.
        stop();
        component.ExpireSolution(true);
      };

      sheet.Change += changed;
      liveHandlers[component] = stop;
    }

    #endregion
    #endregion
  }
}
