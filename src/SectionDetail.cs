/*
 * SectionDetail passes detail-row work to the parent CellReport: Start declares detail input, Cell
 * and Pos place items by address or by column and row, and Next closes the current detail, with or
 * without a page break.
 */
namespace JalvoRia.VBReport
{
  public class SectionDetail
  {
    #region フィールド

    private CellReport parentComponent;

    #endregion
    #region コンストラクタ

    public SectionDetail( CellReport parent )
    {
      parentComponent = parent;
    }

    #endregion


    #region メソッド
    /// <summary>
    /// ヘッダー及び明細セクションのロジック配置終了後、明細の入力開始を宣言
    /// </summary>
    public void Start()
    {
      parentComponent.DetailStart();
    }

    /// <summary>
    /// 明細セクションでのセル項目の配置
    /// </summary>
    /// <param name="cell">セル座標</param>
    public Cell Cell( string cell )
    {
      return parentComponent.DetailCell( cell );
    }

    /// <summary>
    /// 明細セクションでのセル項目の配置(座標指定)
    /// </summary>
    /// <param name="sx">列</param>
    /// <param name="sy">行</param>
    public Cell Pos( int sx, int sy )
    {
      // Column comes first, then row, in both this method and the parent call.
      return parentComponent.DetailPos( sx, sy );
    }

    /// <summary>
    /// 改ページしない明細セクションの処理終了
    /// </summary>
    public void Next()
    {
      // Same as Next(false): the detail ends with no page break.
      parentComponent.DetailNext( false );
    }

    /// <summary>
    /// 明細セクションの処理終了
    /// </summary>
    /// <param name="breakPage">改ページするかどうか(true:改ページする/false:改ページしない)</param>
    public void Next( bool breakPage )
    {
      parentComponent.DetailNext( breakPage );
    }    
    #endregion
  }
}
