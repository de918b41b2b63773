/*
 * Tests how a filled report is turned into PDF, print jobs, HTML and SVG, by checking each output
 * against the report that produced it. Paged builds a one-page-per-item report from the shared
 * template, and each test reads the result with PdfSharp, the file system or plain string checks.
 * The print test points the PRINTER_SPOOL environment variable at a fresh directory, which is
 * process-wide state. It then reads the PDFs and the jobs.log that the print calls leave there.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using JalvoRia.VBReport;
using PdfSharp.Pdf.IO;
using Xunit;

public class OutputTests
{
  // The template with a page break after each of its detail items: one page per item.
  private static CellReport Paged( int items )
  {
    var report = ReportTests.Open();
    report.Section.Start( true );
    var detail = report.Section.Detail( "A4" );
    detail.Start();
    for ( int i = 0; i < items; i++ )
    {
      detail.Cell( "B4" ).Value = "item" + i;
      // Every item except the last asks for a break, so three items give Next(true), Next(true),
      // Next(false) and three pages.
      detail.Next( i < items - 1 );
    }
    report.Section.End();
    return report;
  }

  [Fact]
  public void PdfHoldsDocumentInformationPagesAndNeedsThePassword()
  {
    var report = Paged( 2 );
    report.PdfOption.Title = "T";
    report.PdfOption.Author = "A";
    report.PdfOption.Application = "App";
    report.PdfOption.UserPassword = "secret";
    report.PdfOption.EncryptionType = PdfEncryptionType.Rc4Bit128;
    var file = ReportTests.TempFile( ".pdf" );
    report.Report.SavePdf( file );

    // Opening without the user password must fail, which shows the RC4 encryption was applied.
    Assert.ThrowsAny<Exception>( () => PdfReader.Open( file, PdfDocumentOpenMode.Import ) );
    var pdf = PdfReader.Open( file, "secret", PdfDocumentOpenMode.Import );
    Assert.Equal( 2, pdf.PageCount );
    // PdfOption.Application is checked against the Creator field of the document information.
    Assert.Equal( ( "T", "A", "App" ), ( pdf.Info.Title, pdf.Info.Author, pdf.Info.Creator ) );
  }

  [Fact]
  public void PrintOutSendsTheChosenPagesAndCopiesToTheSpool()
  {
    var spool = Directory.CreateTempSubdirectory().FullName;
    Environment.SetEnvironmentVariable( "PRINTER_SPOOL", spool );
    var report = Paged( 3 );
    // The page list "2-3,9" on a three-page report yields a two-page job, so page 9, which is past
    // the end, is dropped. An empty printer name goes to "default".
    report.Report.PrintOut( "", "2-3,9" );
    report.Report.PrintOut( "P1", "", 2, true );
    // Each job gets a file named after its printer plus a running number per printer, so the two
    // P1 jobs become P1-1.pdf and P1-2.pdf. An empty page list prints all three pages.
    report.Report.PrintOut( "P1", "", 0 );
    report.PageAttr.SizeFree( 500, 300, "Card", "P2" );
    // SizeFree names printer P2 and paper "Card", and a later call with an empty printer name goes
    // to P2 with that paper.
    report.Report.PrintOut( "", "1" );
    // A page list that cannot be parsed throws FormatException.
    Assert.Throws<FormatException>( () => report.Report.PrintOut( "P1", "x" ) );

    int Pages( string name ) => PdfReader.Open( Path.Combine( spool, name ), PdfDocumentOpenMode.Import ).PageCount;
    Assert.Equal( ( 2, 3, 3, 1 ), ( Pages( "default-1.pdf" ), Pages( "P1-1.pdf" ), Pages( "P1-2.pdf" ), Pages( "P2-1.pdf" ) ) );
    Assert.Equal( new[] { "default-1.pdf copies=1 paper=Letter", "P1-1.pdf copies=1 paper=Letter", "P1-2.pdf copies=1 paper=Letter",
                          "P2-1.pdf copies=1 paper=Card" }, File.ReadAllLines( Path.Combine( spool, "jobs.log" ) ) );
  }

  [Fact]
  public void HtmlHasTitleScriptCellsLinksHeaderFooterAndPictures()
  {
    var report = ReportTests.Open();
    var images = Directory.CreateTempSubdirectory().FullName;
    report.PageAttr.Header( "HL", "HC", "HR" );
    report.Cell( "B2" ).Value = "a < b";
    report.WebOption.ScriptPath = "report.js";
    report.WebOption.ImagePath = images;
    report.WebOption.HyperlinkEnabled = true;
    report.WebOption.ShowHeaderFooter = true;
    // The title comes from the string passed to Report.Start, and it is HTML-escaped like the cell
    // values.
    var html = report.Report.GetHtml( WebOutputType.OutputActiveSheet ).Single();

    Assert.Contains( "<title>Sales &lt;report&gt;</title>", html );
    Assert.Contains( "<script src=\"report.js\">", html );
    Assert.Contains( "<td>a &lt; b</td>", html );
    Assert.Contains( "<a href=\"https://example.com/\">Company site</a>", html );
    Assert.Contains( "HC", html );
    // The picture is written into ImagePath as the sheet name plus a running number, and it is
    // referenced from there.
    Assert.Contains( $"<img src=\"{images}/Sales-1.png\">", html );
    Assert.True( File.Exists( Path.Combine( images, "Sales-1.png" ) ) );

    report.WebOption.HyperlinkEnabled = false;
    report.WebOption.ShowHeaderFooter = false;
    html = report.Report.GetHtml()[ 0 ];
    // With hyperlinks off, the link cell keeps only its text. With the header and footer off, the
    // center header text is gone.
    Assert.Contains( "<td>Company site</td>", html );
    Assert.DoesNotContain( "HC", html );
  }

  [Fact]
  public void SvgShowsEachPageAndSvgzIsTheSameDocumentCompressed()
  {
    var report = Paged( 2 );
    // GetSvg returns one document per page, so index 1 holds the second item.
    Assert.Equal( 2, report.Report.GetSvg().Count );
    Assert.Contains( ">item1</text>", report.Report.GetSvg()[ 1 ] );
    var svg = Convert.FromBase64String( report.Report.GetSvgReport() );
    var unzipped = new MemoryStream();
    new GZipStream( new MemoryStream( Convert.FromBase64String( report.Report.GetSvgzReport() ) ), CompressionMode.Decompress ).CopyTo( unzipped );
    // GetSvgReport and GetSvgzReport are both base64. Gunzipping the second must give exactly the
    // bytes of the first.
    Assert.Equal( svg, unzipped.ToArray() );
    Assert.Contains( ">item0</text>", Encoding.UTF8.GetString( svg ) );
  }
}
