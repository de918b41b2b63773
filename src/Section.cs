/*
 * Section forwards the start and end of a header, detail and footer layout to the parent
 * CellReport and hands back the helper objects for each part. Header, Footer and Detail return
 * whatever the parent's SectionHeader, SectionFooter and SectionDetail produce rather than
 * building new ones, and ReportToFill and MaxDetailCount read or store values on the parent.
 */
namespace JalvoRia.VBReport
{
  public class Section
  {
    //フィールド
    private CellReport parentComponent;

    #region コンストラクタ

    public Section( CellReport parent )
    {
      parentComponent = parent;
    }
    #endregion


    #region メソッド

    /// <summary>
    /// ヘッダ＋明細＋フッターセクションの開始
    /// </summary>
    /// <param name="isPageRepeat">ページ間を空けないかどうか</param>
    public void Start( bool isPageRepeat )
    {
      // This overload passes no sheet name; the two-argument overload below sends one along with
      // the same flag.
      parentComponent.SectionStart( isPageRepeat );
    }

    /// <summary>
    /// ヘッダ＋明細＋フッターセクションの開始
    /// </summary>
    /// <param name="sheetName">シート名</param>    
    /// <param name="isPageRepeat">ページ間を空けないかどうか</param>
    public void Start( string sheetName, bool isPageRepeat )
    {
      parentComponent.SectionStart( sheetName, isPageRepeat );
    }

    /// <summary>
    /// ヘッダ＋明細＋フッターセクションの終了
    /// </summary>
    public void End()
    {
      parentComponent.SectionEnd();
    }

    /// <summary>
    /// ヘッダ情報の基準セルを設定するとともに、現在の位置をヘッダ用のトランザクションファイルに設定
    /// </summary>
    /// <param name="cell">セル座標</param>
    public SectionHeader Header( string cell )
    {
      return parentComponent.SectionHeader( cell );
    }

    /// <summary>
    /// フッタ情報の基準セルを設定するとともに、現在の位置をフッタ用のトランザクションファイルに設定
    /// </summary>
    /// <param name="cell">セル座標</param>
    public SectionFooter Footer( string cell )
    {
      return parentComponent.SectionFooter( cell );
    }

    /// <summary>
    /// 明細情報の基準セルを設定するとともに、現在の位置を明細用のトランザクションファイルに設定
    /// </summary>
    /// <param name="cell">セル座標</param>
    public SectionDetail Detail( string cell )
    {
      return parentComponent.SectionDetail( cell );
    }

    #endregion


    #region プロパティ

    /// <summary>
    /// 明細項目出力前に既にブックに書かれている値を（なにか入っていれば[0]あれば）読み込んで開始するかどうか
    /// </summary>
    public bool ReportToFill //Let
    {
      // ReportToFill is the only property here with a getter, reading the parent's current value.
      get
      {
        return parentComponent.SectionReportToFill;
      }
      set
      {
        parentComponent.SectionReportToFill = value;
      }
    }

    /// <summary>
    /// 明細の最大行数を設定する
    /// </summary>
    public int MaxDetailCount//Let
    {
      // Write-only; no limit or sign check is made before the value is stored.
      set
      {
        parentComponent.SectionMaxDetailCount = value;
      }
    }
    #endregion
  }
}
