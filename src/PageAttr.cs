/*
 * Write-only page-setup settings are passed straight to the parent CellReport's CoreComponent:
 * centering, page order, active tab, paper size and orientation, margins, header and footer text,
 * custom paper size, print area and print titles. Every setter and method except TabSelected then
 * calls SetError with CoreComponent.ErrorNo, so the core's error number right after the call is
 * copied to the parent. No state is kept here besides the parent reference.
 */
using System.Drawing.Printing;

namespace JalvoRia.VBReport
{
  public class PageAttr
  {
    #region フィールド

    /// <summary>
    /// Set once in the constructor and used by every member; it is not null-checked, so a null
    /// parent fails on the first setting made.
    /// </summary>
    private CellReport parentComponent;

    #endregion

    #region コンストラクタ

    public PageAttr( CellReport parent )
    {
      parentComponent = parent;
    }
    #endregion


    #region "プロパティ"

    /// <summary>
    /// 印刷時のセンタリング式のレポート内での位置を設定
    /// </summary>
    public PageCenter Center
    {
      set
      {
        // ViewレポートのFIX時に初期化されるので、ここでもう一回設定する
        parentComponent.CoreComponent.SetPrintCenter( (int) value );
        // Copies the error from SetPrintCenter before any later core call can replace ErrorNo.
        parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
      }
    }

    public PageOrder PageOrder //Set
    {
      set
      {
        // Only the last argument comes from the caller; the four true flags and -2 are fixed for
        // this setting.
        parentComponent.CoreComponent.SetSheetMode( true, true, true, true, -2, (int) value );
        parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
      }
    }

    //アクティブシートの指定。
    public bool TabSelected //Set
    {
      set
      {
        // Unlike the other members, no SetError follows, so an error here is not copied to the
        // parent.
        parentComponent.CoreComponent.TabSelected = value;
      }
    }

    #endregion



    #region "メソッド"

    /// <summary>
    /// 用紙サイズの設定（方向・拡大率・用紙サイズ）
    /// </summary>
    public void Size( PageOrientation orientation, int scale, System.Drawing.Printing.PaperKind paperSize )
    {
      // Enums go in as their integer values, and the last slot is -2 in every Size overload.
      parentComponent.CoreComponent.SetPageMode2( (int) orientation, scale, (int) paperSize, -2 );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 用紙サイズの設定（用紙サイズのみ）
    /// </summary>
    public void Size( System.Drawing.Printing.PaperKind paperSize )
    {
      // -2 fills the orientation and scale slots this overload does not take; for example
      // Size(PaperKind.A4) sends (-2, -2, 9, -2).
      parentComponent.CoreComponent.SetPageMode2( -2, -2, (int) paperSize, -2 );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 用紙サイズの設定（方向・用紙サイズ）
    /// </summary>
    public void Size( PageOrientation orientation, System.Drawing.Printing.PaperKind paperSize )
    {
      parentComponent.CoreComponent.SetPageMode2( (int) orientation, -2, (int) paperSize, -2 );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 用紙サイズの設定（拡大率・用紙サイズ）
    /// </summary>
    public void Size( int scale, System.Drawing.Printing.PaperKind paperSize )
    {
      parentComponent.CoreComponent.SetPageMode2( -2, scale, (int) paperSize, -2 );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 用紙の余白の設定
    /// </summary>
    public void Margin( int left, int right, int top, int bottom, int header, int footer )
    {
      parentComponent.CoreComponent.SetMargin2( left, right, top, bottom, header, footer );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// ヘッダーの設定
    /// </summary>
    public void Header( string left, string center, string right )
    {
      parentComponent.CoreComponent.Header( left, center, right );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// フッターの設定
    /// </summary>
    public void Footer( string left, string center, string right )
    {
      parentComponent.CoreComponent.Footer( left, center, right );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 特殊サイズの設定
    /// </summary>
    /// <param name="width">幅(px)</param>
    /// <param name="height">高さ(px)</param>
    /// <param name="paperName">用紙名</param>
    public void SizeFree( double width, double height, string paperName )
    {
      // SetPaperSize takes height before width, so the two values trade places here, and an empty
      // printer name is sent.
      parentComponent.CoreComponent.SetPaperSize( height, width, paperName, "" );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 特殊サイズの設定
    /// </summary>
    /// <param name="width">幅(px)</param>
    /// <param name="height">高さ(px)</param>
    /// <param name="paperName">用紙名</param>
    /// <param name="printerName">印刷に使用するプリンター名</param>
    public void SizeFree( double width, double height, string paperName, string printerName )
    {
      // Same as the three-argument overload, except that the caller's printer name replaces the
      // empty one.
      parentComponent.CoreComponent.SetPaperSize( height, width, paperName, printerName );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 印刷範囲を設定
    /// </summary>
    /// <param name="sx">開始列</param>
    /// <param name="sy">開始行セル</param>
    /// <param name="ex">終了列</param>
    /// <param name="ey">終了行</param>
    public void PrintArea( int sx, int sy, int ex, int ey )
    {
      parentComponent.CoreComponent.PrintArea( sx, sy, ex, ey );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    /// <summary>
    /// 印刷タイトルを設定
    /// </summary>
    /// <param name="sy">行タイトルの行番号（開始）</param>
    /// <param name="ey">行タイトルの行番号（終了）</param>
    /// <param name="sx">列タイトルの列番号（開始）</param>
    /// <param name="ex">列タイトルの列番号（終了）</param>
    public void PrintTitle( int sy, int ey, int sx, int ex )
    {
      // Rows come before columns in both this method and the core call, unlike PrintArea, which
      // takes the start column first.
      parentComponent.CoreComponent.PrintTitle( sy, ey, sx, ex );
      parentComponent.SetError( parentComponent.CoreComponent.ErrorNo );
    }

    #endregion
  }
}
