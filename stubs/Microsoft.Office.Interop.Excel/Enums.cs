// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel): Excel is a host program; file work goes
// through ClosedXML. The enumeration members the toolbox uses, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
  public enum XlReferenceStyle { xlA1 = 1 }
  public enum XlConditionValueTypes { xlConditionValueLowestValue = 1, xlConditionValueHighestValue = 2, xlConditionValuePercentile = 5 }
  public enum XlFormatConditionType { xlCellValue = 1, xlUniqueValues = 8 }
  public enum XlFormatConditionOperator { xlEqual = 3, xlNotEqual = 4, xlGreater = 5, xlLess = 6, xlGreaterEqual = 7, xlLessEqual = 8 }
  public enum XlDupeUnique { xlUnique = 0 }
}
