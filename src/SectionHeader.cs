namespace JalvoRia.VBReport
{
  /// <summary>
  /// Facade for placing header cells.
  /// </summary>
  public class SectionHeader
  {
    #region フィールド

    private CellReport parentComponent;

    #endregion
    #region コンストラクタ

    public SectionHeader( CellReport parent )
    {
      parentComponent = parent;
    }

    #endregion


    #region メソッド

    /// <summary>
    /// セクション配置(セル座標指定)
    /// </summary>
    /// <param name="cell">セル座標</param>
    public Cell Cell( string cell )
    {
      // Calls the parent's general Cell method, not a header-specific one.
      return parentComponent.Cell( cell );
    }

    /// <summary>
    /// セクション配置
    /// </summary>
    /// <param name="sx">開始列</param>
    /// <param name="sy">開始行</param>
    public Cell Pos( int sx, int sy )
    {
      return parentComponent.Pos( sx, sy );
    }

    /// <summary>
    /// セクション配置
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
