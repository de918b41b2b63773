// Fills example/template.xlsx and writes every output into the folder given as the first argument.
using System;
using System.Drawing.Printing;
using System.IO;
using JalvoRia.VBReport;

// A relative folder, or the default "out", is resolved against the current directory.
var outDir = Path.GetFullPath( args.Length > 0 ? args[ 0 ] : "out" );
Directory.CreateDirectory( outDir );
// An existing PRINTER_SPOOL value is kept; otherwise the print job is spooled into print-spool
// under the output folder. This has to happen before PrintOut.
Environment.SetEnvironmentVariable( "PRINTER_SPOOL", Environment.GetEnvironmentVariable( "PRINTER_SPOOL" ) ?? Path.Combine( outDir, "print-spool" ) );

// The template is taken from the application's folder, not the working directory, and FileName
// must be set before Report.File opens it.
var report = new CellReport { FileName = Path.Combine( AppContext.BaseDirectory, "template.xlsx" ) };
report.Report.Start( "Sales report" );
report.Report.File();

report.PageAttr.Size( PageOrientation.Landscape, 90, PaperKind.A4 );
report.PageAttr.Margin( 20, 20, 25, 25, 10, 10 );
report.PageAttr.Header( "JalvoRia", "Sales report", "December" );
report.PageAttr.Footer( "Confidential", "Sales", "End" );
report.PageAttr.PrintArea( 0, 0, 3, 12 );
report.PageAttr.PrintTitle( 2, 2, 0, 0 );
report.PageAttr.Center = PageCenter.Horizontal;
report.PageAttr.PageOrder = PageOrder.OverThenDown;

// Columns and rows are 0-based, so this is cell B2.
report.Pos( 1, 1 ).Value = DateTime.Today.ToString( "yyyy-MM-dd" );
string[] items = { "Apples", "Pears", "Plums", "Cherries", "Grapes" };
int total = 0;
report.Section.Start( true );
// With five items and at most 3 per page the detail runs over two pages, 3 items and then 2.
report.Section.MaxDetailCount = 3;
report.Section.Header( "A1" ).Cell( "A1" ).Value = "Sales report " + DateTime.Today.Year;
var detail = report.Section.Detail( "A4" );
detail.Start();
for ( int i = 0; i < items.Length; i++ )
{
  detail.Cell( "A4" ).Value = i + 1;
  detail.Cell( "B4" ).Value = items[ i ];
  // Pos takes template coordinates: row 3 is the detail row A4, so each item writes column C of
  // its own row.
  detail.Pos( 2, 3 ).Value = 10 * ( i + 1 );
  detail.Pos( 3, 3 ).Value = 1250 * ( i + 1 );
  // Summed over the five items: 1250 × (1+2+3+4+5) = 18750.
  total += 1250 * ( i + 1 );
  detail.Next();
}
// Four rows are inserted for items 2 to 5, so template footer D5 lands in D9.
report.Section.Footer( "D5" ).Cell( "D5" ).Value = total;
report.Section.End();
report.Report.End();
Console.WriteLine( $"ErrorNo {report.ErrorNo}" );

report.Report.SaveAs( Path.Combine( outDir, "report.xlsx" ) );
// Saving in the other format rebuilds the book and carries over only values, formulas, row
// heights, merged regions and column widths.
report.Report.SaveAs( Path.Combine( outDir, "report.xls" ), ExcelVersion.Excel2003 );

report.PdfOption.Title = "Sales report";
report.PdfOption.Author = "JalvoRia";
report.PdfOption.Subject = "Monthly sales";
report.PdfOption.Application = "JalvoRia.VBReport example";
report.PdfOption.Producer = "JalvoRia.VBReport";
report.Report.SavePdf( Path.Combine( outDir, "report.pdf" ) );
report.Report.PrintOut( "", "2" );

report.WebOption.ScriptPath = "report.js";
report.WebOption.ImagePath = Path.Combine( outDir, "images" );
report.WebOption.ShowHeaderFooter = true;
report.WebOption.HyperlinkEnabled = true;
// One HTML document per sheet, in the book's order; the template has the one sheet "Sales".
File.WriteAllText( Path.Combine( outDir, "report-Sales.html" ), report.Report.GetHtml()[ 0 ] );
// Both SVG results come back as Base64 text and are decoded to bytes before being written.
File.WriteAllBytes( Path.Combine( outDir, "report.svg" ), Convert.FromBase64String( report.Report.GetSvgReport() ) );
File.WriteAllBytes( Path.Combine( outDir, "report.svgz" ), Convert.FromBase64String( report.Report.GetSvgzReport() ) );
Console.WriteLine( $"Written to {outDir}" );
