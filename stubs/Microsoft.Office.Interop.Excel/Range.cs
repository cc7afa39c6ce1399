// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel): Excel is a host program; file work goes
// through ClosedXML. A range's values and conditional formats (colour scales, cell-value rules, unique values),
// which ClosedXML keeps and saves.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
  public class Range
  {
    internal readonly Worksheet Ws;
    internal readonly IXLRange Xl;
    readonly int count;   // cells, or rows of Rows, or columns of Columns

    internal Range(Worksheet ws, IXLRange xl) : this(ws, xl, unchecked(xl.RowCount() * xl.ColumnCount())) { }
    Range(Worksheet ws, IXLRange xl, int count) { Ws = ws; Xl = xl; this.count = count; }

    public int Row => Xl.RangeAddress.FirstAddress.RowNumber;
    public int Column => Xl.RangeAddress.FirstAddress.ColumnNumber;
    public Range Rows => new Range(Ws, Xl, Xl.RowCount());
    public Range Columns => new Range(Ws, Xl, Xl.ColumnCount());
    public int Count => count;

    // Cells[RowIndex, ColumnIndex], 1-based from the range's first cell.
    public Range this[int RowIndex, int ColumnIndex] => new Range(Ws, Xl.Cell(RowIndex, ColumnIndex).AsRange());

    public AddressIndex Address => new AddressIndex(this);

    // As Excel: one cell gives its value (null when empty), more give a 1-based object[,]; numbers, dates and
    // times come as doubles (Excel's serial numbers).
    public object Value2
    {
      get
      {
        int rows = Xl.RowCount(), columns = Xl.ColumnCount();
        if (rows == 1 && columns == 1) return Read(Xl.FirstCell());
        var values = Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
        for (int r = 1; r <= rows; r++)
          for (int c = 1; c <= columns; c++)
            values.SetValue(Read(Xl.Cell(r, c)), r, c);
        return values;
      }
      set
      {
        var values = value as Array;
        for (int r = 0; r < Xl.RowCount(); r++)
          for (int c = 0; c < Xl.ColumnCount(); c++)
            Xl.Cell(r + 1, c + 1).Value = Write(values == null ? value : values.GetValue(r + values.GetLowerBound(0), c + values.GetLowerBound(1)));
        Ws.Changed(this);
      }
    }
    public object Value { set { Value2 = value; } }

    static object Read(IXLCell cell)
    {
      XLCellValue v = cell.Value;
      switch (v.Type)
      {
        case XLDataType.Blank: return null;
        case XLDataType.Boolean: return v.GetBoolean();
        case XLDataType.Text:
        // An error cell gives its text (such as "#DIV/0!") in this stub, while Excel's Value2
        // gives an Int32 error code.
        case XLDataType.Error: return v.ToString();
        default: return v.GetUnifiedNumber();
      }
    }

    // Text that reads as a number is stored as a number, as Excel does with text set into a cell.
    static XLCellValue Write(object value)
    {
      double d;
      if (value == null || "".Equals(value)) return Blank.Value;
      if (value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
      return XLCellValue.FromObject(value, CultureInfo.CurrentCulture);
    }

    public void ClearContents() { Xl.Clear(XLClearOptions.Contents); }
    public void ClearFormats() { Xl.Clear(XLClearOptions.AllFormats); }

    public FormatConditions FormatConditions => new FormatConditions(this);
  }

  // COM's parameterized Address[RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo] (A1 style).
  public class AddressIndex
  {
    readonly Range range;
    internal AddressIndex(Range range) { this.range = range; }

    public string this[object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo]
    {
      // ReferenceStyle, External and RelativeTo are ignored, so this always gives an A1 address
      // with no book or sheet. Excel gives R1C1 form for xlR1C1 and puts the book and sheet in
      // front when External is true.
      get
      {
        bool row = RowAbsolute is Missing || Convert.ToBoolean(RowAbsolute);
        bool column = ColumnAbsolute is Missing || Convert.ToBoolean(ColumnAbsolute);
        Func<IXLAddress, string> cell = a => (column ? "$" : "") + a.ColumnLetter + (row ? "$" : "") + a.RowNumber;
        var first = range.Xl.RangeAddress.FirstAddress;
        var last = range.Xl.RangeAddress.LastAddress;
        return first.Equals(last) ? cell(first) : cell(first) + ":" + cell(last);
      }
    }
  }

  // The conditional formats that touch a range, in the order they were added (Excel's FormatConditions, 1-based).
  public class FormatConditions
  {
    readonly Range range;
    internal FormatConditions(Range range) { this.range = range; }

    IXLConditionalFormat[] List => range.Ws.Sheet.ConditionalFormats.Where(f => f.Ranges.Any(r => r.Intersects(range.Xl))).ToArray();

    public int Count => List.Length;
    public FormatCondition this[int Index] => new FormatCondition(List[Index - 1]);

    // Excel's default colour scales, whose criteria the caller then sets.
    public void AddColorScale(int ColorScaleType)
    {
      var scale = range.Xl.AddConditionalFormat().ColorScale().LowestValue(XLColor.FromHtml(ColorScaleType == 3 ? "#F8696B" : "#FFEF9C"));
      if (ColorScaleType == 3) scale.Midpoint(XLCFContentType.Percentile, 50, XLColor.FromHtml("#FFEB84")).HighestValue(XLColor.FromHtml("#63BE7B"));
      else scale.HighestValue(XLColor.FromHtml("#63BE7B"));
    }

    /// <summary>
    /// This returns nothing, while Excel's FormatConditions.Add returns the new FormatCondition,
    /// and its AddColorScale returns the new ColorScale.
    /// </summary>
    public void Add(XlFormatConditionType Type, object Operator, object Formula1 = null)
    {
      var f = range.Xl.AddConditionalFormat();
      string value = Convert.ToString(Formula1, CultureInfo.InvariantCulture);

      if (Type == XlFormatConditionType.xlUniqueValues)
      {
        f.WhenIsUnique();   // Operator: XlDupeUnique.xlUnique
        return;
      }
      switch ((XlFormatConditionOperator)Operator)
      {
        case XlFormatConditionOperator.xlGreater: f.WhenGreaterThan(value); break;
        case XlFormatConditionOperator.xlGreaterEqual: f.WhenEqualOrGreaterThan(value); break;
        case XlFormatConditionOperator.xlLess: f.WhenLessThan(value); break;
        case XlFormatConditionOperator.xlLessEqual: f.WhenEqualOrLessThan(value); break;
        case XlFormatConditionOperator.xlEqual: f.WhenEquals(value); break;
        case XlFormatConditionOperator.xlNotEqual: f.WhenNotEquals(value); break;
      }
    }

    public void Delete() { range.Xl.Clear(XLClearOptions.ConditionalFormats); }
  }

  // One conditional format: a colour scale's criteria, or a rule's fill.
  public class FormatCondition
  {
    readonly IXLConditionalFormat f;
    internal FormatCondition(IXLConditionalFormat f) { this.f = f; }

    public ColorScaleCriteria ColorScaleCriteria => new ColorScaleCriteria(f);
    public Interior Interior => new Interior(f);
  }

  public class ColorScaleCriteria
  {
    readonly IXLConditionalFormat f;
    internal ColorScaleCriteria(IXLConditionalFormat f) { this.f = f; }
    public ColorScaleCriterion this[int Index] => new ColorScaleCriterion(f, Index);
  }

  public class ColorScaleCriterion
  {
    readonly IXLConditionalFormat f;
    readonly int i;
    internal ColorScaleCriterion(IXLConditionalFormat f, int i) { this.f = f; this.i = i; }

    public XlConditionValueTypes Type
    {
      set
      {
        f.ContentTypes[i] = value == XlConditionValueTypes.xlConditionValueLowestValue ? XLCFContentType.Minimum
          : value == XlConditionValueTypes.xlConditionValueHighestValue ? XLCFContentType.Maximum : XLCFContentType.Percentile;
      }
    }
    public object Value { set { f.Values[i] = new XLFormula(Convert.ToDouble(value)); } }
    public FormatColor FormatColor => new FormatColor(c => f.Colors[i] = c);
  }

  public class FormatColor
  {
    readonly Action<XLColor> set;
    internal FormatColor(Action<XLColor> set) { this.set = set; }
    // an OLE colour number (0x00BBGGRR), as Excel takes it; other values fail as COM fails them
    public object Color { set { set(XLColor.FromColor(System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(value)))); } }
  }

  public class Interior
  {
    readonly IXLConditionalFormat f;
    internal Interior(IXLConditionalFormat f) { this.f = f; }
    public object Color { set { f.Style.Fill.BackgroundColor = XLColor.FromColor(System.Drawing.ColorTranslator.FromOle(Convert.ToInt32(value))); } }
  }
}
