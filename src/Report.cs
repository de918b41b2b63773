using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JalvoRia.VBReport
{
  /// <summary>
  /// Facade for the report lifecycle: start or open a template, fill it, end it, then print or
  /// export. Each overload forwards to the parent CellReport.
  /// </summary>
  public class Report
  {
    #region フィールド

    private CellReport parentComponent;

    #endregion
    #region コンストラクタ

    public Report( CellReport parent )
    {
      parentComponent = parent;
    }
    #endregion


    #region メソッド

    /// <summary>
    /// 新規作成
    /// </summary>
    public void Start()
    {
      parentComponent.ReportStart( ViewMode.None, "" );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="documentName">ドキュメント名（HTML出力の場合の題名）</param>
    public void Start( string documentName )
    {
      // A null document name becomes an empty string, so ReportStart never receives null from this
      // overload.
      if ( documentName == null )
        parentComponent.ReportStart( ViewMode.None, "" );
      else
        parentComponent.ReportStart( ViewMode.None, documentName );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="viewMode">プレビューの種類</param>
    /// <remarks>
    ///   VBReport 10 で継承する場合は、使用しないでください。
    ///   代わりに、Start(string)を使用してください。
    /// </remarks>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public void Start( ViewMode viewMode )
    {
      parentComponent.ReportStart( viewMode, "" );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="viewMode">プレビューの種類</param>
    /// <param name="documentName">ドキュメント名（HTML出力の場合の題名）</param>
    /// <remarks>
    ///   VBReport 10 で継承する場合は、使用しないでください。
    ///   代わりに、Start(string, string)を使用してください。
    /// </remarks>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public void Start( ViewMode viewMode, string documentName )
    {
      if ( documentName == null )
        parentComponent.ReportStart( viewMode, "" );
      else
        parentComponent.ReportStart( viewMode, documentName );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="reportMode">Excel Documentを使った外部出力で使用するエンジンの設定</param>
    public void Start( ReportMode reportMode )
    {
      parentComponent.ReportStart( reportMode, ViewMode.None, "" );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="reportMode">Excel Documentを使った外部出力で使用するエンジンの設定</param>
    /// <param name="documentName">ドキュメント名（HTML出力の場合の題名）</param>
    public void Start( ReportMode reportMode, string documentName )
    {
      // Unlike the other documentName overloads, null is passed through here without replacement
      // by an empty string.
      parentComponent.ReportStart( reportMode, ViewMode.None, documentName );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="reportMode">Excel Documentを使った外部出力で使用するエンジンの設定</param>
    /// <param name="viewMode">プレビューの種類</param>
    /// <remarks>
    ///   VBReport 10 で継承する場合は、使用しないでください。
    ///   代わりに、Start(ReportMode, string)を使用してください。
    /// </remarks>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public void Start( ReportMode reportMode, ViewMode viewMode )
    {
      parentComponent.ReportStart( reportMode, viewMode, "" );
    }

    /// <summary>
    /// 新規作成
    /// </summary>
    /// <param name="reportMode">Excel Documentを使った外部出力で使用するエンジンの設定</param>
    /// <param name="viewMode">プレビューの種類</param>
    /// <param name="documentName">ドキュメント名（HTML出力の場合の題名）</param>
    /// <remarks>
    ///   VBReport 10 で継承する場合は、使用しないでください。
    ///   代わりに、Start(ReportMode, string)を使用してください。
    /// </remarks>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public void Start( ReportMode reportMode, ViewMode viewMode, string documentName )
    {
      if ( documentName == null )
        parentComponent.ReportStart( reportMode, viewMode, "" );
      else
        parentComponent.ReportStart( reportMode, viewMode, documentName );
    }

    /// <summary>
    /// テンプレートのExcelファイルを開く
    /// </summary>
    public void File()
    {
      parentComponent.ReportFile();
    }

    /// <summary>
    /// テンプレートのExcelファイルを開く
    /// </summary>
    public void _File()
    {
      // Same as File(); kept as a separate entry point with identical behaviour.
      parentComponent.ReportFile();
    }

    /// <summary>
    /// テンプレートのExcelファイルを開く
    /// </summary>
    /// <param name="stream">Excelファイルの入ったストリーム</param>
    public void File( System.IO.Stream stream )
    {
      // The whole stream is read into one buffer sized from Length, so the stream must report a
      // length and streams over int range cannot be handled. Read's return value is not checked.
      var bytes = new Byte[ (int) stream.Length ];

      stream.Read( bytes, 0, (int) stream.Length );
      // Only the first two bytes decide the format: D0 CF selects Xls and anything else Xlsx. An
      // empty stream throws here on the index.
      if ( bytes[ 0 ] == 0xD0 && bytes[ 1 ] == 0xCF )
      {
        // Excel 97/2003 Xlsバイナリ形式
        parentComponent.ExcelFileType = ExcelFileType.Xls;
      }
      else
      {
        // Excel 2007 Xlsx XML形式
        parentComponent.ExcelFileType = ExcelFileType.Xlsx;
      }

      // ExcelFileType must be set before the bytes are handed over.
      parentComponent.ReportStream( bytes );
    }

    /// <summary>
    /// テンプレートのExcelファイルを開く
    /// </summary>
    /// <param name="stream">Excelファイルの入ったストリーム</param>
    public void _File( System.IO.Stream stream )
    {
      // Duplicates File(Stream) step by step; a change to the format check must be made in both.
      var bytes = new Byte[ (int) stream.Length ];

      stream.Read( bytes, 0, (int) stream.Length );
      if ( bytes[ 0 ] == 0xD0 && bytes[ 1 ] == 0xCF )
      {
        // Excel 97/2003 Xlsバイナリ形式
        parentComponent.ExcelFileType = ExcelFileType.Xls;
      }
      else
      {
        // Excel 2007 Xlsx XML形式
        parentComponent.ExcelFileType = ExcelFileType.Xlsx;
      }

      parentComponent.ReportStream( bytes );
    }

    /// <summary>
    /// ブックを新規に作成
    /// </summary>
    /// <param name="version">Excelファイルのバージョン</param>
    public void Create( ExcelVersion version )
    {
      parentComponent.ReportCreate( version );
    }

    /// <summary>
    /// ブックを新規に作成
    /// </summary>
    /// <param name="version">Excelファイルのバージョン</param>
    public void _Create( ExcelVersion version )
    {
      parentComponent.ReportCreate( version );
    }

    /// <summary>
    /// テンプレートのExcelファイルをバイト配列から開く
    /// </summary>
    /// <param name="bytes">Excelファイルのバイト配列</param>
    public void Embed( byte[] bytes )
    {
      // Same two-byte check as File; a null or one-byte array throws before anything is set.
      if ( bytes[ 0 ] == 0xD0 && bytes[ 1 ] == 0xCF )
      {
        // Excel 97/2003 Xlsバイナリ形式
        parentComponent.ExcelFileType = ExcelFileType.Xls;
      }
      else
      {
        // Excel 2007 Xlsx XML形式
        parentComponent.ExcelFileType = ExcelFileType.Xlsx;
      }

      parentComponent.ReportEmbed( bytes );
    }

    /// <summary>
    /// テンプレートのExcelファイルをストリームから開く
    /// </summary>
    /// <param name="stream">Excelファイルの入ったストリーム</param>
    public void Embed( System.IO.Stream stream )
    {
      // Stream variant of Embed; reads the whole stream as File(Stream) does, then hands the bytes
      // to ReportEmbed instead of ReportStream.
      var bytes = new Byte[ (int) stream.Length ];

      stream.Read( bytes, 0, (int) stream.Length );
      if ( bytes[ 0 ] == 0xD0 && bytes[ 1 ] == 0xCF )
      {
        // Excel 97/2003 Xlsバイナリ形式
        parentComponent.ExcelFileType = ExcelFileType.Xls;
      }
      else
      {
        // Excel 2007 Xlsx XML形式
        parentComponent.ExcelFileType = ExcelFileType.Xlsx;
      }

      parentComponent.ReportEmbed( bytes );
    }

    /// <summary>
    /// プレビュー(帳票の作成を終了)
    /// </summary>
    public void End()
    {
      parentComponent.ReportEnd();
    }

    /// <summary>
    /// プレビュー(帳票の作成を終了)
    /// </summary>
    public void _End()
    {
      // Same as End(); both end report creation through ReportEnd.
      parentComponent.ReportEnd();
    }

    /// <summary>
    /// 作業シートをバイナリファイル(Excelファイル)に保存
    /// </summary>
    /// <param name="stream">書き込み先ストリーム</param>
    public void SaveAs( System.IO.Stream stream )
    {
      parentComponent.ReportSaveAs( stream );
    }

    /// <summary>
    /// 作業シートをバイナリファイル(Excelファイル)に保存
    /// </summary>
    /// <param name="fileName">ファイル名</param>
    public void SaveAs( string fileName )
    {
      parentComponent.ReportSaveAs( fileName );
    }
    /// <summary>
    /// すべてのシートがはいったHTMLを取得
    /// </summary>
    public List<string> GetHtml()
    {
      // Defaults to output containing every sheet.
      return parentComponent.ReportGetHtml( WebOutputType.OutputAllSheet );
    }
    /// <summary>
    /// 出力種類を指定してHTMLを取得
    /// </summary>
    public List<string> GetHtml( WebOutputType outputType )
    {
      return parentComponent.ReportGetHtml( outputType );
    }
    public List<string> GetSvg()
    {
      return parentComponent.ReportGetSvg();
    }
    /// <summary>
    /// 原紙に帳票データを出力(バージョン指定あり)
    /// </summary>
    /// <param name="fileName">ファイル名</param>
    /// <param name="version">出力時のバージョン指定</param>
    public void SaveAs( string fileName, ExcelVersion version )
    {
      parentComponent.ReportSaveAs( fileName, version );
    }

    /// <summary>
    /// 印刷その２(印刷範囲を指定しない場合“”または省略)
    /// </summary>
    public void PrintOut()
    {
      // Empty printer name with page range 1-99999999, so all pages print when no range is given.
      PrintOut( "", "1-99999999" );
    }

    /// <summary>
    /// 印刷その２
    /// </summary>
    /// <param name="printerName">プリンター名</param>
    /// <param name="printPageInfo">印刷ページ情報</param>
    public void PrintOut( string printerName, string printPageInfo )
    {
      // Defaults to a single copy.
      PrintOut( printerName, printPageInfo, 1 );
    }

    /// <summary>
    /// 印刷その２
    /// </summary>
    /// <param name="printerName">プリンター名</param>
    /// <param name="printPageInfo">印刷ページ情報</param>
    /// <param name="copies">印刷部数</param>
    public void PrintOut( string printerName, string printPageInfo, int copies )
    {
      parentComponent.ReportPrintOut( printerName, printPageInfo, copies );
    }

    /// <summary>
    /// 印刷その２
    /// </summary>
    /// <param name="printerName">プリンター名</param>
    /// <param name="printPageInfo">印刷ページ情報</param>
    /// <param name="copies">印刷部数</param>
    /// <param name="forceCollate">印刷の高速化オプションを無効にする</param>
    public void PrintOut( string printerName, string printPageInfo, int copies, bool forceCollate )
    {
      // With forceCollate each copy is a separate print job of one copy, so pages come out
      // collated at the cost of repeated jobs. A copies value of 0 or less prints nothing on this
      // path.
      if ( forceCollate == true )
      {
        for ( int i = 0; i < copies; i++ )
        {
          PrintOut( printerName, printPageInfo, 1 );
        }
      }
      else
      {
        PrintOut( printerName, printPageInfo, copies );
      }
    }

    /// <summary>
    /// PDF出力
    /// </summary>
    /// <param name="stream">書き込み先ストリーム</param>
    public void SavePdf( System.IO.Stream stream )
    {
      parentComponent.ReportSavePdf( stream );
    }

    /// <summary>
    /// PDF出力
    /// </summary>
    /// <param name="fileName">ファイル名</param>
    public void SavePdf( string fileName )
    {
      parentComponent.ReportSavePdf( fileName );
    }

    /// <summary>
    /// SVG形式で取得（base64形式で取得できます）
    /// </summary>
    public string GetSvgReport()
    {
      // Defaults to all sheets.
      return GetSvgReport( SvgSaveType.AllSheet );
    }

    /// <summary>
    /// SVG形式で取得（base64形式で取得できます）
    /// </summary>
    public string GetSvgReport( SvgSaveType svgSaveType )
    {
      // The SVG bytes are written to memory and returned as Base64, so the caller gets text, not a
      // stream. Example: 3 bytes give 4 Base64 characters.
      using ( var memStream = new System.IO.MemoryStream() )
      {
        parentComponent.ReportSaveSvg( memStream, svgSaveType );
        return System.Convert.ToBase64String( memStream.ToArray() );
      }
    }

    /// <summary>
    /// SVGZ形式で取得（base64形式で取得できます）
    /// </summary>
    public string GetSvgzReport()
    {
      return GetSvgzReport(SvgSaveType.AllSheet);
    }

    /// <summary>
    /// SVGZ形式で取得（base64形式で取得できます）
    /// </summary>
    public string GetSvgzReport(SvgSaveType svgSaveType )
    {
      using ( var memStream = new System.IO.MemoryStream() )
      {
        // Same pattern as GetSvgReport but with the compressed SVGZ output.
        parentComponent.ReportSaveSvgz( memStream, svgSaveType );
        return System.Convert.ToBase64String( memStream.ToArray() );
      }
    }
    #endregion
  }
}
