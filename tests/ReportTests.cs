/*
 * Tests opening, filling, converting and saving workbooks, and writing page settings and error
 * numbers, by saving through CellReport and reading the file back with NPOI. Open is the shared
 * entry point for the other test classes. It sets FileName, then calls Report.Start with a title,
 * then Report.File to load the template. Those calls must come before any cell or section access.
 * TempFile gives each test its own path, so tests never share output files.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using JalvoRia.VBReport;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Xunit;

public class ReportTests
{
  // The example's template: sheet "Sales", captions on row 3, the detail row 4 (A4 = 0, B4 = "(item)"),
  // "Total" in C5, a hyperlink in A7 and a picture.
  internal static CellReport Open()
  {
    // Report.File with no argument loads the workbook named by FileName.
    var report = new CellReport { FileName = "template.xlsx" };
    report.Report.Start( "Sales <report>" );
    report.Report.File();
    return report;
  }

  /// <summary>
  /// A fresh GUID per call keeps tests that run in parallel from writing to the same file.
  /// </summary>
  internal static string TempFile( string extension ) => Path.Combine( Path.GetTempPath(), Guid.NewGuid() + extension );

  /// <summary>
  /// Saves to memory so tests can inspect the raw bytes or reload them without touching disk.
  /// </summary>
  private static byte[] Saved( CellReport report )
  {
    var stream = new MemoryStream();
    report.Report.SaveAs( stream );
    return stream.ToArray();
  }

  [Fact]
  public void FillsTemplateOpenedFromFileAndSavesIt()
  {
    var report = Open();
    report.Cell( "B2" ).Value = "today";
    // Pos takes column then row, both zero-based, so (2, 3) is C4. That is sheet row 3, cell 2
    // below, and it keeps the template's "#,##0" format.
    report.Pos( 2, 3 ).Value = 1234;
    // A range assignment sets every cell in it; B11 (row 10, cell 1) is checked as a sample.
    report.Cell( "A10:B11" ).Value = true;
    // Assigning null leaves a blank cell rather than removing it.
    report.Cell( "A4" ).Value = null;
    report.Report.End();
    var file = TempFile( ".xlsx" );
    report.Report.SaveAs( file );

    // Values stay readable through Cell after End and SaveAs.
    Assert.Equal( "today", report.Cell( "B2" ).Value );
    var sheet = WorkbookFactory.Create( file ).GetSheet( "Sales" );
    Assert.Equal( "today", sheet.GetRow( 1 ).GetCell( 1 ).StringCellValue );
    Assert.Equal( 1234, sheet.GetRow( 3 ).GetCell( 2 ).NumericCellValue );
    Assert.Equal( "#,##0", sheet.GetRow( 3 ).GetCell( 2 ).CellStyle.GetDataFormatString() );
    Assert.True( sheet.GetRow( 10 ).GetCell( 1 ).BooleanCellValue );
    Assert.Equal( CellType.Blank, sheet.GetRow( 3 ).GetCell( 0 ).CellType );
  }

  [Fact]
  public void CreatesBookAndSavesItAsTheOtherVersion()
  {
    var report = new CellReport();
    report.Report.Start();
    // Create starts an empty book with a "Sheet1". Passing Excel2003 to SaveAs writes the older
    // format, which NPOI reads back as HSSFWorkbook.
    report.Report.Create( ExcelVersion.Excel2007 );
    report.Pos( 0, 0 ).Value = 2.5;
    var file = TempFile( ".xls" );
    report.Report.SaveAs( file, ExcelVersion.Excel2003 );

    var book = WorkbookFactory.Create( file );
    Assert.IsType<HSSFWorkbook>( book );
    Assert.Equal( 2.5, book.GetSheet( "Sheet1" ).GetRow( 0 ).GetCell( 0 ).NumericCellValue );
  }

  [Fact]
  public void DetectsXlsAndXlsxAndConversionKeepsMergedRegionsAndFormulas()
  {
    var xls = new HSSFWorkbook();
    var sheet = xls.CreateSheet( "Data" );
    sheet.CreateRow( 0 ).CreateCell( 0 ).SetCellValue( 2 );
    sheet.CreateRow( 1 ).CreateCell( 0 ).SetCellFormula( "A1*3" );
    // The NPOI arguments are first row, last row, first column, last column, so (0, 1, 1, 2) is
    // B1:C2.
    sheet.AddMergedRegion( new CellRangeAddress( 0, 1, 1, 2 ) );
    sheet.SetColumnWidth( 1, 5000 );
    var bytes = new MemoryStream();
    xls.Write( bytes );

    var report = new CellReport();
    report.Report.Start();
    report.Report.File( new MemoryStream( bytes.ToArray() ) );
    // The formula A1*3 is already evaluated when the file is loaded: 2 * 3 gives 6.0.
    Assert.Equal( 6.0, report.Cell( "A2" ).Value );
    // The stream is loaded with no format given. Saving it without a version is checked against
    // fixed leading bytes, while the xlsx passed to Embed later saves starting with "PK", the zip
    // signature of xlsx files.
    Assert.Equal( new byte[] { 0xD0, 0xCF }, Saved( report )[ ..2 ] );
    var file = TempFile( ".xlsx" );
    report.Report.SaveAs( file, ExcelVersion.Excel2007 );

    var converted = WorkbookFactory.Create( file ).GetSheet( "Data" );
    Assert.Equal( "A1*3", converted.GetRow( 1 ).GetCell( 0 ).CellFormula );
    Assert.Equal( 6, converted.GetRow( 1 ).GetCell( 0 ).NumericCellValue );
    Assert.Equal( "B1:C2", converted.GetMergedRegion( 0 ).FormatAsString() );
    Assert.Equal( 5000, converted.GetColumnWidth( 1 ) );

    report.Report.Embed( File.ReadAllBytes( file ) );
    Assert.Equal( "PK"u8.ToArray(), Saved( report )[ ..2 ] );
  }

  [Fact]
  public void PageSettingsAreSavedInTheFile()
  {
    var report = Open();
    report.PageAttr.Size( PageOrientation.Landscape, 80, PaperKind.A3 );
    // Margins are in millimetres and are saved in inches: the first argument, 20, becomes the left
    // margin 20 / 25.4, and the fourth, 40, becomes the bottom margin.
    report.PageAttr.Margin( 20, 10, 30, 40, 5, -2 );
    report.PageAttr.Header( "HL", "HC", "HR" );
    report.PageAttr.Footer( "FL", "FC", "FR" );
    // The zero-based arguments 0, 0, 3, 8 give the area A1:D9.
    report.PageAttr.PrintArea( 0, 0, 3, 8 );
    // These arguments give repeating row 3 and repeating column A.
    report.PageAttr.PrintTitle( 2, 2, 0, 0 );
    report.PageAttr.Center = PageCenter.Vertical;
    // OverThenDown is saved as the LeftToRight print order.
    report.PageAttr.PageOrder = JalvoRia.VBReport.PageOrder.OverThenDown;
    report.PageAttr.TabSelected = false;
    var file = TempFile( ".xlsx" );
    report.Report.SaveAs( file );

    var book = WorkbookFactory.Create( file );
    var sheet = book.GetSheetAt( 0 );
    Assert.True( sheet.PrintSetup.Landscape );
    Assert.Equal( 80, sheet.PrintSetup.Scale );
    Assert.Equal( (short) PaperKind.A3, sheet.PrintSetup.PaperSize );
    Assert.Equal( 20 / 25.4, sheet.GetMargin( MarginType.LeftMargin ), 3 );
    Assert.Equal( 40 / 25.4, sheet.GetMargin( MarginType.BottomMargin ), 3 );
    Assert.Equal( "HC", sheet.Header.Center );
    Assert.Equal( "FR", sheet.Footer.Right );
    Assert.Equal( "Sales!$A$1:$D$9", book.GetPrintArea( 0 ) );
    Assert.Equal( "3:3", sheet.RepeatingRows.FormatAsString() );
    Assert.Equal( "A:A", sheet.RepeatingColumns.FormatAsString() );
    Assert.False( sheet.HorizontallyCenter );
    Assert.True( sheet.VerticallyCenter );
    Assert.True( sheet.PrintSetup.LeftToRight );
    Assert.False( sheet.IsSelected );
  }

  [Fact]
  public void LayoutCallsSetTheErrorNumber()
  {
    var report = new CellReport();
    // Without a loaded book the call sets ErrorNo to 1 instead of throwing.
    report.PageAttr.Size( PaperKind.A4 );
    Assert.Equal( 1, report.ErrorNo );
    report = Open();
    // A scale of 5 sets ErrorNo to 2, while the scale of 80 in the page settings test is saved.
    report.PageAttr.Size( PageOrientation.Portrait, 5, PaperKind.A4 );
    Assert.Equal( 2, report.ErrorNo );
    // A later call that succeeds resets ErrorNo to 0.
    report.PageAttr.Size( PaperKind.A4 );
    Assert.Equal( 0, report.ErrorNo );
  }
}
