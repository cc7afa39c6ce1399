// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel): Excel is a host program; file work goes
// through ClosedXML. A worksheet; setting a range's Value/Value2 raises its Change event, as Excel does.
using System;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
  public delegate void DocEvents_ChangeEventHandler(Range Target);

  public class Worksheet
  {
    internal readonly Workbook Book;
    internal readonly IXLWorksheet Sheet;
    internal Worksheet(Workbook book, IXLWorksheet sheet) { Book = book; Sheet = sheet; }

    public string Name { get => Sheet.Name; set => Sheet.Name = value; }
    public event DocEvents_ChangeEventHandler Change;

    // Activating a sheet makes it the workbook's active sheet and its workbook the active one.
    public void Activate()
    {
      foreach (var s in Book.Xl.Worksheets) s.TabSelected = s == Sheet;
      Sheet.SetTabActive();
      Book.Owner.Activate(Book);
    }

    // Excel's used range of an empty sheet is A1.
    public Range UsedRange => new Range(this, Sheet.RangeUsed() ?? Sheet.Range(1, 1, 1, 1));
    public Range Cells => new Range(this, Sheet.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber));
    public RangeIndex Range => new RangeIndex(this);

    internal void Changed(Range target) { Change?.Invoke(target); }
  }

  // COM's parameterized Range[Cell1, Cell2]: each cell an address text or a Range; gives the rectangle spanning both.
  public class RangeIndex
  {
    readonly Worksheet ws;
    internal RangeIndex(Worksheet ws) { this.ws = ws; }

    public Range this[object Cell1, object Cell2]
    {
      get
      {
        var a = (Cell1 as Range)?.Xl.RangeAddress ?? ws.Sheet.Range((string)Cell1).RangeAddress;
        var b = (Cell2 as Range)?.Xl.RangeAddress ?? ws.Sheet.Range((string)Cell2).RangeAddress;
        return new Range(ws, ws.Sheet.Range(
          Math.Min(a.FirstAddress.RowNumber, b.FirstAddress.RowNumber), Math.Min(a.FirstAddress.ColumnNumber, b.FirstAddress.ColumnNumber),
          Math.Max(a.LastAddress.RowNumber, b.LastAddress.RowNumber), Math.Max(a.LastAddress.ColumnNumber, b.LastAddress.ColumnNumber)));
      }
    }
  }
}
