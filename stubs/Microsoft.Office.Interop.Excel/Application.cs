// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel): Excel is a host program, played here
// in-process; file work (reading and writing .xlsx workbooks) goes through ClosedXML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
  // A fresh Excel with no workbooks.
  public class Application
  {
    public Application() { Workbooks = new Workbooks(); }

    public bool Visible { get; set; }
    public Workbooks Workbooks { get; }
    public Workbook ActiveWorkbook => Workbooks.Active;
    // Application.Range[a, b] works on the active sheet of the active workbook.
    public RangeIndex Range => new RangeIndex(ActiveWorkbook.ActiveSheet);
  }

  public class Workbooks
  {
    // Every workbook open in this process: Open hands back one already open under the same full path.
    internal static readonly List<Workbook> Opened = new List<Workbook>();
    readonly List<Workbook> list = new List<Workbook>();   // this Excel's workbooks, the active one last
    int books;

    public int Count => list.Count(Opened.Contains);
    internal Workbook Active => list.LastOrDefault(Opened.Contains);

    public Workbook Open(string Filename)
    {
      string path = Path.GetFullPath(Filename);
      Workbook wb = Opened.Find(w => string.Equals(w.FullName, path, StringComparison.OrdinalIgnoreCase));
      if (wb == null)
      {
        wb = new Workbook(new XLWorkbook(new MemoryStream(File.ReadAllBytes(path))), path, Path.GetFileName(path));
        Opened.Add(wb);
      }
      return Activate(wb);
    }

    public Workbook Add()
    {
      var xl = new XLWorkbook();
      xl.Worksheets.Add("Sheet1");
      var wb = new Workbook(xl, null, "Book" + ++books);
      Opened.Add(wb);
      return Activate(wb);
    }

    internal Workbook Activate(Workbook wb)
    {
      wb.Owner = this;
      list.Remove(wb);
      list.Add(wb);
      return wb;
    }
  }

  public class Workbook
  {
    internal readonly XLWorkbook Xl;
    internal string FullName;   // null until a new workbook is first saved
    internal readonly string Name;
    internal Workbooks Owner;
    readonly Dictionary<IXLWorksheet, Worksheet> sheets = new Dictionary<IXLWorksheet, Worksheet>();

    internal Workbook(XLWorkbook xl, string fullName, string name) { Xl = xl; FullName = fullName; Name = name; }

    public Sheets Worksheets => new Sheets(this);
    public Worksheet ActiveSheet => Wrap(Xl.Worksheets.FirstOrDefault(s => s.TabActive) ?? Xl.Worksheet(1));

    // A workbook never saved goes to the current folder under its default name, as Excel's Save does.
    public void Save()
    {
      if (FullName == null) FullName = Path.Combine(Environment.CurrentDirectory, Name + ".xlsx");
      Xl.SaveAs(FullName);
    }

    public void Close() { Workbooks.Opened.Remove(this); }

    internal Worksheet Wrap(IXLWorksheet sheet)
    {
      Worksheet ws;
      if (!sheets.TryGetValue(sheet, out ws)) sheets[sheet] = ws = new Worksheet(this, sheet);
      return ws;
    }
  }

  public class Sheets : System.Collections.IEnumerable
  {
    readonly Workbook wb;
    internal Sheets(Workbook wb) { this.wb = wb; }

    public int Count => wb.Xl.Worksheets.Count;
    public Worksheet this[int Index] => wb.Wrap(wb.Xl.Worksheet(Index));

    // As Excel: the new sheet goes before the active sheet and becomes the active one.
    public Worksheet Add()
    {
      Worksheet ws = wb.Wrap(wb.Xl.Worksheets.Add(wb.ActiveSheet.Sheet.Position));
      ws.Activate();
      return ws;
    }

    public System.Collections.IEnumerator GetEnumerator() => wb.Xl.Worksheets.OrderBy(s => s.Position).Select(wb.Wrap).ToList().GetEnumerator();
  }
}
