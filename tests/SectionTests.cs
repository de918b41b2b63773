/*
 * Tests the section engine, in which header, detail and footer blocks are filled in order on the
 * template and rows and page breaks are added as details repeat. Run drives every case through the
 * same call order, then Sheet saves the result and reloads the "Sales" sheet with NPOI for
 * checking. Row indexes below are zero-based, so the template's detail row 4 is row 3 and its
 * "Total" row sits at index 4 before details push it down.
 */
using System;
using System.Linq;
using JalvoRia.VBReport;
using NPOI.SS.UserModel;
using Xunit;

public class SectionTests
{
  // Runs a section on the template's detail row 4: one item per entry of breaks, Next(break) after each.
  private static CellReport Run( bool isPageRepeat, int maxDetailCount, bool reportToFill, params bool[] breaks )
  {
    var report = ReportTests.Open();
    report.Section.Start( "Sales", isPageRepeat );
    report.Section.MaxDetailCount = maxDetailCount;
    report.Section.ReportToFill = reportToFill;
    report.Section.Header( "A1" ).Cell( "A1" ).Value = "Header";
    var detail = report.Section.Detail( "A4" );
    detail.Start();
    for ( int i = 0; i < breaks.Length; i++ )
    {
      detail.Cell( "B4" ).Value = "item" + i;
      // Pos is column then row, so (3, 3) is D4, which holds the item index.
      detail.Pos( 3, 3 ).Value = i;
      detail.Next( breaks[ i ] );
    }
    // The footer is placed after all detail rows, so three items push "Total" from row 4 to row 6.
    report.Section.Footer( "D5" ).Cell( "D5" ).Value = breaks.Length;
    report.Section.End();
    return report;
  }

  private static ISheet Sheet( CellReport report )
  {
    var stream = new System.IO.MemoryStream();
    report.Report.SaveAs( stream );
    return WorkbookFactory.Create( new System.IO.MemoryStream( stream.ToArray() ) ).GetSheet( "Sales" );
  }

  [Fact]
  public void FillsHeaderDetailRowsAndFooter()
  {
    var sheet = Sheet( Run( false, 0, false, false, false, false ) );
    Assert.Equal( "Header", sheet.GetRow( 0 ).GetCell( 0 ).StringCellValue );
    for ( int i = 0; i < 3; i++ )
    {
      Assert.Equal( "item" + i, sheet.GetRow( 3 + i ).GetCell( 1 ).StringCellValue );
      Assert.Equal( "#,##0", sheet.GetRow( 3 + i ).GetCell( 3 ).CellStyle.GetDataFormatString() );
    }
    Assert.Equal( "Total", sheet.GetRow( 6 ).GetCell( 2 ).StringCellValue );
    Assert.Equal( 3, sheet.GetRow( 6 ).GetCell( 3 ).NumericCellValue );
    Assert.Empty( sheet.RowBreaks );
  }

  [Theory]
  [InlineData( true )]
  [InlineData( false )]
  public void ReportToFillKeepsOrClearsTheTemplateValues( bool reportToFill )
  {
    var sheet = Sheet( Run( false, 0, reportToFill, false, false ) );
    foreach ( int row in new[] { 3, 4 } )
    {
      var cell = sheet.GetRow( row ).GetCell( 0 );
      // With ReportToFill set, each copied detail row keeps the template's numeric value in A4.
      // Without it, the value is cleared, and the thin bottom border stays either way.
      Assert.Equal( reportToFill ? CellType.Numeric : CellType.Blank, cell.CellType );
      Assert.Equal( BorderStyle.Thin, cell.CellStyle.BorderBottom );
    }
  }

  [Theory]
  [InlineData( true, 2, new[] { false, false, false, false, false }, new[] { 4, 6 }, 8 )]
  [InlineData( false, 3, new[] { true, false }, new[] { 5 }, 9 )]
  [InlineData( true, 3, new[] { true, false }, new[] { 3 }, 5 )]
  public void BreaksPagesAndFillsThemUnlessRepeated( bool isPageRepeat, int max, bool[] breaks, int[] rowBreaks, int footerRow )
  {
    var sheet = Sheet( Run( isPageRepeat, max, false, breaks ) );
    Assert.Equal( rowBreaks, sheet.RowBreaks );
    Assert.Equal( "Total", sheet.GetRow( footerRow ).GetCell( 2 ).StringCellValue );
    // Only the real items have string text in column B, so padding rows are counted out by this
    // check.
    var filled = Enumerable.Range( 3, footerRow - 3 ).Count( r => sheet.GetRow( r ).GetCell( 1 ).CellType == CellType.String );
    Assert.Equal( breaks.Length, filled );
  }

  [Fact]
  public void UnknownSheetNameThrows()
  {
    Assert.Throws<ArgumentException>( () => ReportTests.Open().Section.Start( "Nope", false ) );
  }
}
