/*
 * Holds the workbook and current sheet of one report run and does the work that the Report,
 * PageAttr, Section, PdfOption and WebOption objects are built around. A run begins with
 * ReportStart, which clears the previous run, and then needs a book from ReportFile, ReportStream
 * or ReportCreate before any cell, section or page call. Section filling keeps a moving item row:
 * each new detail item copies the current row one down, and footer cells are shifted by the number
 * of rows added. ReportEnd recalculates every formula, saving writes the book as it stands, and
 * PDF, SVG, HTML and printing are produced by ReportRenderer from the current book.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace JalvoRia.VBReport
{
  /// <summary>
  /// Report component: opens an Excel template, fills its cells and sections, and saves, exports or
  /// prints the report. The facades forward to it.
  /// </summary>
  public class CellReport : System.ComponentModel.Component
  {
    #region フィールド

    private IWorkbook workbook;
    private ISheet sheet;
    private string documentName = "";
    private int errorNo;
    /// <summary>
    /// sectionPageRepeat turns off blank padding in FillPage; detailPending, set by DetailNext,
    /// makes the next detail cell access insert a new row first.
    /// </summary>
    private bool sectionPageRepeat, detailPending;
    /// <summary>
    /// detailRow is the 0-based template row of the detail, itemRow the row the current item writes
    /// to, pageItems the items since the last page break, and insertedRows the rows added so far,
    /// which FooterCell adds to footer rows.
    /// </summary>
    private int detailRow, itemRow, pageItems, insertedRows;

    #endregion
    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CellReport()
    {
      Report = new Report( this );
      PageAttr = new PageAttr( this );
      Section = new Section( this );
      PdfOption = new PdfOption( this );
      WebOption = new WebOption( this );
      CoreComponent = new ReportCore( this );
    }
    #endregion


    #region プロパティ

    /// <summary>帳票の作成・出力</summary>
    public Report Report { get; }

    /// <summary>ページ設定</summary>
    public PageAttr PageAttr { get; }

    /// <summary>セクション</summary>
    public Section Section { get; }

    /// <summary>PDF出力の設定</summary>
    public PdfOption PdfOption { get; }

    /// <summary>Web出力の設定</summary>
    public WebOption WebOption { get; }

    /// <summary>テンプレートのExcelファイル名</summary>
    public string FileName { get; set; }

    /// <summary>エラー番号</summary>
    public int ErrorNo => errorNo;

    /// <summary>
    /// ReportStream reads the bytes as .xls only when this is Xls and as .xlsx otherwise, so for a
    /// loaded template it has to be set before ReportStream runs.
    /// </summary>
    internal ExcelFileType ExcelFileType { get; set; }
    internal ReportCore CoreComponent { get; }
    internal IWorkbook Workbook => workbook;
    internal ISheet Sheet => sheet;
    internal string DocumentName => documentName;

    internal string PdfTitle { get; set; }
    internal string PdfAuthor { get; set; }
    internal string PdfSubject { get; set; }
    internal string PdfApplication { get; set; }
    internal string PdfProducer { get; set; }
    internal ImageType PdfImageType { get; set; }
    internal string[] PdfEmbedFonts { get; set; }
    internal int PdfQuality { get; set; }
    internal int PdfPatternQuality { get; set; }
    internal bool PdfIsReplaceYenSign { get; set; }
    internal string PdfOwnerPassword { get; set; }
    internal string PdfUserPassword { get; set; }
    internal PdfEncryptionType PdfEncryptionType { get; set; }
    internal PdfPermit PdfPermit { get; set; }
    internal string[][] PdfEUDCFiles { get; set; }

    internal string WebScriptPath { get; set; }
    internal string WebImagePath { get; set; }
    internal bool ShowWebHeaderFooter { get; set; }
    internal bool HyperlinkEnabled { get; set; }

    internal bool SectionReportToFill { get; set; }
    internal int SectionMaxDetailCount { get; set; }

    #endregion


    #region メソッド

    internal void SetError( int errorNo )
    {
      this.errorNo = errorNo;
    }

    internal void ReportStart( ViewMode viewMode, string documentName )
    {
      ReportStart( ReportMode.Default, viewMode, documentName );
    }

    internal void ReportStart( ReportMode reportMode, ViewMode viewMode, string documentName )
    {
      // Book and sheet are dropped, so a book must be loaded or created again before any cell
      // access. FileName, ExcelFileType and the PDF and Web settings are not reset and carry over
      // to the next run.
      workbook = null;
      sheet = null;
      detailPending = false;
      SectionReportToFill = false;
      SectionMaxDetailCount = 0;
      this.documentName = documentName;
      errorNo = 0;
    }

    internal void ReportFile()
    {
      // The file stays open only while Report.File(stream) runs; a null or missing FileName makes
      // File.OpenRead throw.
      using ( var stream = File.OpenRead( FileName ) )
        Report.File( stream );
    }

    internal void ReportStream( byte[] bytes )
    {
      var stream = new MemoryStream( bytes );
      // ExcelFileType picks the NPOI class; bytes that do not match that format make the
      // constructor throw.
      workbook = ExcelFileType == ExcelFileType.Xls ? new HSSFWorkbook( stream ) : new XSSFWorkbook( stream );
      // Work starts on the sheet that was active when the template was saved.
      sheet = workbook.GetSheetAt( workbook.ActiveSheetIndex );
    }

    internal void ReportEmbed( byte[] bytes )
    {
      ReportStream( bytes );
    }

    internal void ReportCreate( ExcelVersion version )
    {
      workbook = NewWorkbook( version );
      ExcelFileType = version == ExcelVersion.Excel2003 ? ExcelFileType.Xls : ExcelFileType.Xlsx;
      sheet = workbook.CreateSheet( "Sheet1" );
    }

    internal void ReportEnd()
    {
      // Recalculates every formula in the book, so the results stored with the file match the
      // filled-in values.
      workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
    }

    internal void ReportSaveAs( Stream stream )
    {
      // The second argument leaves the stream open, so the caller keeps ownership of it and closes
      // it.
      workbook.Write( stream, true );
    }

    internal void ReportSaveAs( string fileName )
    {
      using ( var stream = File.Create( fileName ) )
        ReportSaveAs( stream );
    }

    internal void ReportSaveAs( string fileName, ExcelVersion version )
    {
      // When the book is already in the wanted format it is written as is; an XSSF book saved as
      // Excel2007 takes this path.
      if ( ( workbook is HSSFWorkbook ) == ( version == ExcelVersion.Excel2003 ) )
      {
        ReportSaveAs( fileName );
        return;
      }
      // Otherwise the book is rebuilt in the other format sheet by sheet, and only cell values,
      // formulas, row heights, merged regions and column widths carry over.
      var book = NewWorkbook( version );
      for ( int i = 0; i < workbook.NumberOfSheets; i++ )
      {
        var from = workbook.GetSheetAt( i );
        var to = book.CreateSheet( from.SheetName );
        int columns = 0;
        foreach ( IRow row in from )
        {
          var newRow = to.CreateRow( row.RowNum );
          newRow.Height = row.Height;
          foreach ( var cell in row )
            CopyValue( cell, newRow.CreateCell( cell.ColumnIndex ) );
          // The columns to size are set by the widest row's LastCellNum or a merged region's last
          // column plus one: cells up to D give 4, a merge reaching F gives 6.
          columns = Math.Max( columns, row.LastCellNum );
        }
        foreach ( var region in from.MergedRegions )
        {
          to.AddMergedRegion( region );
          columns = Math.Max( columns, region.LastColumn + 1 );
        }
        for ( int c = 0; c < columns; c++ )
          to.SetColumnWidth( c, from.GetColumnWidth( c ) );
      }
      // Formulas were copied as text, so they are recalculated in the new book before it is
      // written.
      book.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
      using ( var stream = File.Create( fileName ) )
        book.Write( stream, true );
    }

    internal void ReportSavePdf( Stream stream )
    {
      ReportRenderer.SavePdf( this, stream, null );
    }

    internal void ReportSavePdf( string fileName )
    {
      using ( var stream = File.Create( fileName ) )
        ReportSavePdf( stream );
    }

    internal void ReportPrintOut( string printerName, string printPageInfo, int copies )
    {
      // The page list is parsed before the copies check, so a malformed list throws even when no
      // copy would be printed.
      var pages = ReportRenderer.ParsePages( printPageInfo );
      if ( copies <= 0 )
        return;
      var stream = new MemoryStream();
      // The PDF is built in memory first, and nothing is sent when no page falls in the list, e.g.
      // "5" on a two-page report. An empty printer name takes the CoreComponent printer; the paper
      // name falls back to the sheet's paper size.
      if ( ReportRenderer.SavePdf( this, stream, pages ) > 0 )
        Printer.Print( string.IsNullOrEmpty( printerName ) ? CoreComponent.PrinterName : printerName,
                       stream.ToArray(), copies, CoreComponent.PaperName ?? ReportRenderer.PaperName( sheet ) );
    }

    internal List<string> ReportGetHtml( WebOutputType outputType )
    {
      // Only OutputActiveSheet limits output to the current sheet; any other value gives every
      // sheet.
      return ReportRenderer.Html( this, outputType == WebOutputType.OutputActiveSheet );
    }

    internal List<string> ReportGetSvg()
    {
      return ReportRenderer.SvgPages( this );
    }

    internal void ReportSaveSvg( Stream stream, SvgSaveType svgSaveType )
    {
      ReportRenderer.SaveSvg( this, stream, svgSaveType == SvgSaveType.ActiveSheet );
    }

    internal void ReportSaveSvgz( Stream stream, SvgSaveType svgSaveType )
    {
      // Disposing the gzip stream after the SVG is written flushes the compressed tail, and
      // leaveOpen true keeps the caller's stream open.
      using ( var gzip = new System.IO.Compression.GZipStream( stream, System.IO.Compression.CompressionLevel.Optimal, true ) )
        ReportSaveSvg( gzip, svgSaveType );
    }

    /// <summary>
    /// セルを取得（"B3" または "B3:D4"）
    /// </summary>
    public Cell Cell( string cell )
    {
      // "B3" and "B3:D4" both parse to 0-based indexes; "B3:D4" gives columns 1 to 3 and rows 2 to
      // 3.
      var range = CellRangeAddress.ValueOf( cell );
      return Pos( range.FirstColumn, range.FirstRow, range.LastColumn, range.LastRow );
    }

    /// <summary>
    /// セルを取得（列・行）
    /// </summary>
    public Cell Pos( int sx, int sy )
    {
      return Pos( sx, sy, sx, sy );
    }

    /// <summary>
    /// セル範囲を取得（開始列・開始行・終了列・終了行）
    /// </summary>
    public Cell Pos( int sx, int sy, int ex, int ey )
    {
      // The Cell keeps the sheet current at this moment, even if SectionStart later switches to
      // another sheet.
      return new Cell( sheet, sx, sy, ex, ey );
    }

    internal void SectionStart( bool isPageRepeat )
    {
      sectionPageRepeat = isPageRepeat;
      // Clearing the pending flag makes the first detail access write into the template row itself
      // instead of inserting a row.
      detailPending = false;
    }

    internal void SectionStart( string sheetName, bool isPageRepeat )
    {
      // An unknown name gives index -1 and raises ArgumentException; the current sheet stays as it
      // was.
      int index = workbook.GetSheetIndex( sheetName );
      if ( index < 0 )
        throw new ArgumentException( "No sheet named " + sheetName, nameof( sheetName ) );
      sheet = workbook.GetSheetAt( index );
      SectionStart( isPageRepeat );
    }

    internal SectionHeader SectionHeader( string cell )
    {
      return new SectionHeader( this );
    }

    internal SectionDetail SectionDetail( string cell )
    {
      // Only the row of the cell counts: "A4" makes row index 3 the detail row, and DetailStart
      // starts the items there.
      detailRow = CellRangeAddress.ValueOf( cell ).FirstRow;
      return new SectionDetail( this );
    }

    internal SectionFooter SectionFooter( string cell )
    {
      return new SectionFooter( this );
    }

    internal void DetailStart()
    {
      itemRow = detailRow;
      pageItems = 0;
      insertedRows = 0;
      detailPending = false;
      // Unless SectionReportToFill is set, the template row's values are blanked before the first
      // item, so a cell an item leaves unwritten shows empty rather than the template's text.
      if ( !SectionReportToFill )
        ClearValues( sheet.GetRow( itemRow ) );
    }

    internal Cell DetailCell( string cell )
    {
      var range = CellRangeAddress.ValueOf( cell );
      return DetailPos( range.FirstColumn, range.FirstRow );
    }

    internal Cell DetailPos( int sx, int sy )
    {
      // The row for a new item is inserted only when that item's first cell is touched, not in
      // DetailNext, so the last item leaves no spare row behind. The copy keeps the previous
      // item's values only when SectionReportToFill is set.
      if ( detailPending )
        InsertDetailRow( SectionReportToFill );
      detailPending = false;
      // sy is a template row and becomes an offset from detailRow: with detail row 3 and item row
      // 6, Pos(2, 3) gives column 2, row 6.
      return Pos( sx, itemRow + sy - detailRow );
    }

    internal void DetailNext( bool breakPage )
    {
      detailPending = true;
      pageItems++;
      // A page ends when the caller asks or when pageItems reaches SectionMaxDetailCount, where 0
      // or less means no limit; with a limit of 3 the third call closes the page.
      if ( breakPage || ( SectionMaxDetailCount > 0 && pageItems >= SectionMaxDetailCount ) )
      {
        FillPage();
        // The break goes below itemRow, which is the last item of the page or, after padding, the
        // last blank row.
        sheet.SetRowBreak( itemRow );
        pageItems = 0;
      }
    }

    internal Cell FooterCell( string cell )
    {
      var range = CellRangeAddress.ValueOf( cell );
      // Footer rows move down by every detail row inserted so far: template footer D5 after four
      // inserted rows gives D9.
      return Pos( range.FirstColumn, range.FirstRow + insertedRows );
    }

    internal void SectionEnd()
    {
      // A partly filled last page is padded; a page that a break just closed has pageItems 0 and
      // gets nothing.
      if ( pageItems > 0 )
        FillPage();
      detailPending = false;
    }

    // Blank detail rows up to the page's count, so every page has the same length.
    private void FillPage()
    {
      // No padding for sections that repeat per page or when there is no per-page limit.
      if ( sectionPageRepeat || SectionMaxDetailCount <= 0 )
        return;
      // With a limit of 3 and two items on the page, one blank row is inserted.
      for ( ; pageItems < SectionMaxDetailCount; pageItems++ )
        InsertDetailRow( false );
    }

    private void InsertDetailRow( bool withValues )
    {
      // CopyRow puts a copy of the item row directly below it and moves the rows underneath,
      // footer included, down by one, which is why insertedRows is counted.
      sheet.CopyRow( itemRow, itemRow + 1 );
      itemRow++;
      insertedRows++;
      if ( !withValues )
        ClearValues( sheet.GetRow( itemRow ) );
    }

    private static void ClearValues( IRow row )
    {
      // A row that was never created has nothing to blank.
      if ( row != null )
        foreach ( var cell in row )
          cell.SetBlank();
    }

    private static IWorkbook NewWorkbook( ExcelVersion version )
    {
      return version == ExcelVersion.Excel2003 ? new HSSFWorkbook() : new XSSFWorkbook();
    }

    private static void CopyValue( ICell from, ICell to )
    {
      switch ( from.CellType )
      {
        // Only these four types are copied; blank and error cells stay as the empty new cell.
        case CellType.Formula: to.SetCellFormula( from.CellFormula ); break;
        case CellType.Numeric: to.SetCellValue( from.NumericCellValue ); break;
        case CellType.String: to.SetCellValue( from.StringCellValue ); break;
        case CellType.Boolean: to.SetCellValue( from.BooleanCellValue ); break;
      }
    }
    #endregion
  }
}
