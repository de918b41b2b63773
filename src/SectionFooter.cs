namespace JalvoRia.VBReport
{
  /// <summary>
  /// Facade for placing footer cells.
  /// </summary>
  public class SectionFooter
  {
    #region フィールド

    private CellReport parentComponent;

    #endregion
    #region コンストラクタ

    public SectionFooter( CellReport parent )
    {
      parentComponent = parent;
    }
    #endregion

    #region メソッド


    /// <summary>
    /// フッターセクション配置(セル座標指定)
    /// </summary>
    /// <param name="cell">セル座標</param>
    public Cell Cell( string cell )
    {
      // Cell placement goes through FooterCell, while Pos overloads use the parent's general Pos,
      // the same ones SectionHeader uses.
      return parentComponent.FooterCell( cell );
    }

    /// <summary>
    /// フッターセクション配置
    /// </summary>
    /// <param name="sx">開始列</param>
    /// <param name="sy">開始行</param>
    public Cell Pos( int sx, int sy )
    {
      return parentComponent.Pos( sx, sy );
    }

    /// <summary>
    /// フッターセクション配置
    /// </summary>
    /// <param name="sx">開始列</param>
    /// <param name="sy">開始行</param>
    /// <param name="ex">終了列</param>
    /// <param name="ey">終了行</param>
    public Cell Pos( int sx, int sy, int ex, int ey )
    {
      return parentComponent.Pos( sx, sy, ex, ey );
    }
    #endregion
  }
}
