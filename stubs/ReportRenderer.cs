// Plain stand-in for the report renderer: lays the pages of the workbook out as text at each cell's
// place and writes them as PDF (PDFsharp), SVG and HTML. It draws no pictures into PDF or SVG and no
// EUDC glyphs: PdfImageType, PdfQuality, PdfPatternQuality and PdfEUDCFiles are handed to it unused.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace JalvoRia.VBReport
{
  internal static class ReportRenderer
  {
    // One laid-out page: its size in points and its texts at their base lines (align 0 left, 1 centre, 2 right).
    internal class Page
    {
      public double Width, Height;
      public List<(double X, double Y, double Size, string Font, string Text, int Align)> Texts = new();
    }

    private class DejaVuFontResolver : IFontResolver
    {
      public FontResolverInfo ResolveTypeface( string familyName, bool bold, bool italic ) => new FontResolverInfo( "DejaVuSans" );
      public byte[] GetFont( string faceName ) => File.ReadAllBytes( "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf" );
    }

    internal static string PaperName( ISheet sheet ) => ( (PaperKind) sheet.PrintSetup.PaperSize ).ToString();

    private static IEnumerable<ISheet> Sheets( CellReport report, bool activeOnly )
    {
      for ( int i = 0; i < report.Workbook.NumberOfSheets; i++ )
        if ( !activeOnly || report.Workbook.GetSheetAt( i ) == report.Sheet )
          yield return report.Workbook.GetSheetAt( i );
    }

    private static CellRangeAddress UsedRange( ISheet sheet )
    {
      int columns = 0;
      foreach ( IRow row in sheet )
        columns = Math.Max( columns, row.LastCellNum );
      return sheet.PhysicalNumberOfRows == 0 ? null : new CellRangeAddress( sheet.FirstRowNum, sheet.LastRowNum, 0, columns - 1 );
    }

    private static string Text( ICell cell, IFormulaEvaluator evaluator ) => cell == null ? "" : new DataFormatter().FormatCellValue( cell, evaluator );

    internal static List<Page> Pages( CellReport report, bool activeOnly )
    {
      var pages = new List<Page>();
      var evaluator = report.Workbook.GetCreationHelper().CreateFormulaEvaluator();
      var core = report.CoreComponent;
      foreach ( var sheet in Sheets( report, activeOnly ) )
      {
        var printArea = report.Workbook.GetPrintArea( report.Workbook.GetSheetIndex( sheet ) );
        var area = printArea == null ? UsedRange( sheet ) : CellRangeAddress.ValueOf( printArea.Substring( printArea.LastIndexOf( '!' ) + 1 ) );
        if ( area == null )
          continue;
        var setup = sheet.PrintSetup;
        double scale = setup.Scale > 0 ? setup.Scale / 100.0 : 1;
        var size = core.PaperWidth > 0 ? new XSize( core.PaperWidth * 0.75, core.PaperHeight * 0.75 )
          : PageSizeConverter.ToSize( Enum.TryParse( PaperName( sheet ), out PageSize kind ) && kind != PageSize.Undefined ? kind : PageSize.A4 );
        if ( setup.Landscape )
          size = new XSize( size.Height, size.Width );
        double left = sheet.GetMargin( MarginType.LeftMargin ) * 72, top = sheet.GetMargin( MarginType.TopMargin ) * 72;
        int first = area.FirstRow;
        foreach ( int last in sheet.RowBreaks.Where( b => b >= area.FirstRow && b < area.LastRow ).Append( area.LastRow ) )
        {
          var page = new Page { Width = size.Width, Height = size.Height };
          double headerY = sheet.GetMargin( MarginType.HeaderMargin ) * 72 + 8;
          double footerY = size.Height - sheet.GetMargin( MarginType.FooterMargin ) * 72;
          foreach ( var (hf, y) in new[] { ( (IHeaderFooter) sheet.Header, headerY ), ( sheet.Footer, footerY ) } )
          {
            page.Texts.Add( ( left, y, 9, "DejaVu Sans", hf.Left, 0 ) );
            page.Texts.Add( ( size.Width / 2, y, 9, "DejaVu Sans", hf.Center, 1 ) );
            page.Texts.Add( ( size.Width - sheet.GetMargin( MarginType.RightMargin ) * 72, y, 9, "DejaVu Sans", hf.Right, 2 ) );
          }
          double rowTop = 0;
          for ( int r = first; r <= last; r++ )
          {
            var row = sheet.GetRow( r );
            double height = row?.HeightInPoints ?? sheet.DefaultRowHeightInPoints, x = 0;
            for ( int c = area.FirstColumn; c <= area.LastColumn; c++ )
            {
              var cell = row?.GetCell( c );
              var font = cell?.CellStyle.GetFont( report.Workbook );
              page.Texts.Add( ( left + ( x + 2 ) * scale, top + ( rowTop + height - 3 ) * scale,
                                ( font?.FontHeightInPoints ?? 11 ) * scale, font?.FontName, Text( cell, evaluator ), 0 ) );
              x += sheet.GetColumnWidthInPixels( c ) * 0.75;
            }
            rowTop += height;
          }
          page.Texts.RemoveAll( t => string.IsNullOrEmpty( t.Text ) );
          pages.Add( page );
          first = last + 1;
        }
      }
      return pages;
    }

    // Page numbers of a print job: null for all pages, else the 1-based ranges of a list such as "1-3,5".
    internal static List<(int From, int To)> ParsePages( string printPageInfo )
    {
      if ( string.IsNullOrEmpty( printPageInfo ) )
        return null;
      var ranges = new List<(int, int)>();
      foreach ( var part in printPageInfo.Split( ',' ) )
      {
        var ends = part.Split( '-' );
        if ( ends.Length > 2 )
          throw new FormatException( "Not a page list: " + printPageInfo );
        ranges.Add( ( int.Parse( ends[ 0 ] ), int.Parse( ends[ ^1 ] ) ) );
      }
      return ranges;
    }

    // Writes the pages (all, or those of the ranges) as PDF; returns how many were written.
    internal static int SavePdf( CellReport report, Stream stream, List<(int From, int To)> ranges )
    {
      if ( GlobalFontSettings.FontResolver == null )
        GlobalFontSettings.FontResolver = new DejaVuFontResolver();
      var document = new PdfDocument();
      document.Info.Title = report.PdfTitle ?? "";
      document.Info.Author = report.PdfAuthor ?? "";
      document.Info.Subject = report.PdfSubject ?? "";
      document.Info.Creator = report.PdfApplication ?? "";
      if ( report.PdfProducer != null )
        document.Info.Elements.SetString( "/Producer", report.PdfProducer );
      var embed = new XPdfFontOptions( PdfFontEmbedding.EmbedCompleteFontFile );
      var pages = Pages( report, false );
      for ( int n = 1; n <= pages.Count; n++ )
      {
        if ( ranges != null && !ranges.Any( range => n >= range.From && n <= range.To ) )
          continue;
        var pdfPage = document.AddPage();
        pdfPage.Width = XUnit.FromPoint( pages[ n - 1 ].Width );
        pdfPage.Height = XUnit.FromPoint( pages[ n - 1 ].Height );
        using var graphics = XGraphics.FromPdfPage( pdfPage );
        foreach ( var t in pages[ n - 1 ].Texts )
        {
          var font = report.PdfEmbedFonts?.Contains( t.Font ) == true ? new XFont( t.Font, t.Size, XFontStyleEx.Regular, embed )
            : new XFont( t.Font ?? "DejaVu Sans", t.Size );
          var text = report.PdfIsReplaceYenSign ? t.Text.Replace( '\\', '¥' ) : t.Text;
          graphics.DrawString( text, font, XBrushes.Black, t.X, t.Y,
                               t.Align == 0 ? XStringFormats.BaseLineLeft : t.Align == 1 ? XStringFormats.BaseLineCenter : XStringFormats.BaseLineRight );
        }
      }
      if ( document.PageCount == 0 )
        return 0;
      if ( !string.IsNullOrEmpty( report.PdfUserPassword ) || !string.IsNullOrEmpty( report.PdfOwnerPassword ) )
      {
        var security = document.SecuritySettings;
        security.UserPassword = report.PdfUserPassword ?? "";
        security.OwnerPassword = report.PdfOwnerPassword ?? "";
        if ( report.PdfEncryptionType == PdfEncryptionType.Rc4Bit40 )
          document.SecurityHandler.SetEncryptionToV1();
        else if ( report.PdfEncryptionType == PdfEncryptionType.Rc4Bit128 )
          document.SecurityHandler.SetEncryptionToV2With128Bits();
        else
          document.SecurityHandler.SetEncryptionToV4UsingAES( true );
        security.PermitPrint = report.PdfPermit.HasFlag( PdfPermit.Print );
        security.PermitModifyDocument = report.PdfPermit.HasFlag( PdfPermit.Modify );
        security.PermitExtractContent = report.PdfPermit.HasFlag( PdfPermit.Copy );
        security.PermitAnnotations = report.PdfPermit.HasFlag( PdfPermit.Annotate );
      }
      int count = document.PageCount;
      document.Save( stream, false );
      return count;
    }

    private static string HeaderFooter( IHeaderFooter hf ) =>
      $"<div><span>{WebUtility.HtmlEncode( hf.Left )}</span> <span>{WebUtility.HtmlEncode( hf.Center )}</span> <span>{WebUtility.HtmlEncode( hf.Right )}</span></div>";

    internal static List<string> Html( CellReport report, bool activeOnly )
    {
      var list = new List<string>();
      var evaluator = report.Workbook.GetCreationHelper().CreateFormulaEvaluator();
      foreach ( var sheet in Sheets( report, activeOnly ) )
      {
        var html = new StringBuilder( $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode( report.DocumentName )}</title>" );
        if ( !string.IsNullOrEmpty( report.WebScriptPath ) )
          html.Append( $"<script src=\"{WebUtility.HtmlEncode( report.WebScriptPath )}\"></script>" );
        html.Append( "</head><body>\n" );
        if ( report.ShowWebHeaderFooter )
          html.Append( HeaderFooter( sheet.Header ) );
        html.Append( "<table>\n" );
        var area = UsedRange( sheet );
        for ( int r = area?.FirstRow ?? 0; area != null && r <= area.LastRow; r++ )
        {
          html.Append( "<tr>" );
          for ( int c = 0; c <= area.LastColumn; c++ )
          {
            var cell = sheet.GetRow( r )?.GetCell( c );
            var text = WebUtility.HtmlEncode( Text( cell, evaluator ) );
            if ( report.HyperlinkEnabled && cell?.Hyperlink != null )
              text = $"<a href=\"{WebUtility.HtmlEncode( cell.Hyperlink.Address )}\">{text}</a>";
            html.Append( $"<td>{text}</td>" );
          }
          html.Append( "</tr>\n" );
        }
        html.Append( "</table>\n" );
        if ( !string.IsNullOrEmpty( report.WebImagePath ) && sheet.DrawingPatriarch != null )
        {
          Directory.CreateDirectory( report.WebImagePath );
          int n = 0;
          var shapes = sheet.DrawingPatriarch is XSSFDrawing drawing ? drawing.GetShapes() : (System.Collections.IEnumerable) sheet.DrawingPatriarch;
          foreach ( var picture in shapes.OfType<IPicture>() )
          {
            var name = $"{sheet.SheetName}-{++n}.{picture.PictureData.SuggestFileExtension()}";
            File.WriteAllBytes( Path.Combine( report.WebImagePath, name ), picture.PictureData.Data );
            html.Append( $"<img src=\"{WebUtility.HtmlEncode( report.WebImagePath + "/" + name )}\">\n" );
          }
        }
        if ( report.ShowWebHeaderFooter )
          html.Append( HeaderFooter( sheet.Footer ) );
        list.Add( html.Append( "</body></html>" ).ToString() );
      }
      return list;
    }

    private static string Svg( IList<Page> pages )
    {
      double width = pages.Select( p => p.Width ).DefaultIfEmpty( 0 ).Max(), height = pages.Sum( p => p.Height ), top = 0;
      var svg = new StringBuilder( FormattableString.Invariant(
        $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{width}pt\" height=\"{height}pt\" viewBox=\"0 0 {width} {height}\">\n" ) );
      foreach ( var page in pages )
      {
        svg.Append( FormattableString.Invariant( $"<g transform=\"translate(0,{top})\"><rect width=\"{page.Width}\" height=\"{page.Height}\" fill=\"white\" stroke=\"gray\"/>\n" ) );
        foreach ( var t in page.Texts )
          svg.Append( FormattableString.Invariant( $"<text x=\"{t.X}\" y=\"{t.Y}\" font-size=\"{t.Size}\" font-family=\"{WebUtility.HtmlEncode( t.Font )}\" text-anchor=\"{new[] { "start", "middle", "end" }[ t.Align ]}\">{WebUtility.HtmlEncode( t.Text )}</text>\n" ) );
        svg.Append( "</g>\n" );
        top += page.Height;
      }
      return svg.Append( "</svg>" ).ToString();
    }

    internal static List<string> SvgPages( CellReport report ) => Pages( report, false ).Select( p => Svg( new[] { p } ) ).ToList();

    internal static void SaveSvg( CellReport report, Stream stream, bool activeOnly )
    {
      stream.Write( Encoding.UTF8.GetBytes( Svg( Pages( report, activeOnly ) ) ) );
    }
  }
}
