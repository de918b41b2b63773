// Replacement for the report core engine behind CellReport.CoreComponent (outside code that cannot
// be had): page setup on the parent's current sheet through NPOI, with only the members PageAttr calls.
using System;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace JalvoRia.VBReport
{
  internal class ReportCore
  {
    private readonly CellReport parent;

    public ReportCore( CellReport parent )
    {
      this.parent = parent;
    }

    /// <summary>0: 成功、1: ブックが開かれていない、2: 値が受け付けられない</summary>
    public int ErrorNo { get; private set; }

    // The free paper size (PageAttr.SizeFree) in pixels, which an Excel file cannot hold.
    public double PaperWidth { get; private set; }
    public double PaperHeight { get; private set; }
    public string PaperName { get; private set; }
    public string PrinterName { get; private set; }

    public bool TabSelected
    {
      set
      {
        Run( sheet =>
        {
          if ( value )
            parent.Workbook.SetActiveSheet( parent.Workbook.GetSheetIndex( sheet ) );
          sheet.IsSelected = value;
        } );
      }
    }

    public void SetPrintCenter( int center )
    {
      Run( sheet =>
      {
        sheet.HorizontallyCenter = ( center & (int) PageCenter.Horizontal ) != 0;
        sheet.VerticallyCenter = ( center & (int) PageCenter.Vertical ) != 0;
      } );
    }

    public void SetSheetMode( bool flag1, bool flag2, bool flag3, bool flag4, int mode, int pageOrder )
    {
      Run( sheet =>
      {
        if ( pageOrder != -2 )
          sheet.PrintSetup.LeftToRight = pageOrder == (int) PageOrder.OverThenDown;
      } );
    }

    public void SetPageMode2( int orientation, int scale, int paperSize, int reserved )
    {
      Run( sheet =>
      {
        if ( orientation != -2 )
          sheet.PrintSetup.Landscape = orientation == (int) PageOrientation.Landscape;
        if ( scale != -2 )
          sheet.PrintSetup.Scale = (short) scale;
        if ( paperSize != -2 )
          sheet.PrintSetup.PaperSize = (short) paperSize;
      } );
    }

    public void SetMargin2( int left, int right, int top, int bottom, int header, int footer )
    {
      Run( sheet =>
      {
        int[] values = { left, right, top, bottom, header, footer };
        MarginType[] types = { MarginType.LeftMargin, MarginType.RightMargin, MarginType.TopMargin,
                               MarginType.BottomMargin, MarginType.HeaderMargin, MarginType.FooterMargin };
        for ( int i = 0; i < values.Length; i++ )
          if ( values[ i ] != -2 )
            sheet.SetMargin( types[ i ], values[ i ] / 25.4 );
      } );
    }

    public void Header( string left, string center, string right )
    {
      Run( sheet => SetTexts( sheet.Header, left, center, right ) );
    }

    public void Footer( string left, string center, string right )
    {
      Run( sheet => SetTexts( sheet.Footer, left, center, right ) );
    }

    public void SetPaperSize( double height, double width, string paperName, string printerName )
    {
      Run( sheet =>
      {
        PaperHeight = height;
        PaperWidth = width;
        PaperName = paperName;
        PrinterName = printerName;
      } );
    }

    public void PrintArea( int sx, int sy, int ex, int ey )
    {
      Run( sheet => parent.Workbook.SetPrintArea( parent.Workbook.GetSheetIndex( sheet ), sx, ex, sy, ey ) );
    }

    public void PrintTitle( int sy, int ey, int sx, int ex )
    {
      Run( sheet =>
      {
        sheet.RepeatingRows = sy < 0 || ey < 0 ? null : new CellRangeAddress( sy, ey, -1, -1 );
        sheet.RepeatingColumns = sx < 0 || ex < 0 ? null : new CellRangeAddress( -1, -1, sx, ex );
      } );
    }

    private static void SetTexts( IHeaderFooter headerFooter, string left, string center, string right )
    {
      headerFooter.Left = left;
      headerFooter.Center = center;
      headerFooter.Right = right;
    }

    private void Run( Action<ISheet> action )
    {
      if ( parent.Sheet == null )
      {
        ErrorNo = 1;
        return;
      }
      try
      {
        action( parent.Sheet );
        ErrorNo = 0;
      }
      catch ( Exception )
      {
        ErrorNo = 2;
      }
    }
  }
}
