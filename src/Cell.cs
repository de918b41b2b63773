/*
 * Wraps a rectangle of cells on one NPOI sheet, from column sx and row sy to column ex and row ey
 * inclusive, and reads or writes its contents. Reading looks only at the top-left cell and returns
 * the result a formula there evaluates to. Writing puts the same value into every cell of the
 * rectangle and creates any row or cell that does not exist yet.
 */
using System;
using NPOI.SS.UserModel;

namespace JalvoRia.VBReport
{
  /// <summary>
  /// One cell or a range of cells on a sheet; 0-based columns and rows.
  /// </summary>
  public class Cell
  {
    #region フィールド

    private ISheet sheet;
    private int sx, sy, ex, ey;

    #endregion
    #region コンストラクタ

    internal Cell( ISheet sheet, int sx, int sy, int ex, int ey )
    {
      this.sheet = sheet;
      this.sx = sx;
      this.sy = sy;
      this.ex = ex;
      this.ey = ey;
    }
    #endregion


    #region プロパティ

    /// <summary>
    /// セルの値（取得は先頭セル、設定は範囲内の全セル）
    /// </summary>
    public object Value
    {
      get
      {
        // A row or cell that was never created reads as null rather than throwing.
        var cell = sheet.GetRow( sy )?.GetCell( sx );
        if ( cell == null )
          return null;
        // Evaluate gives a formula's result, or the plain value of a constant cell; blank and
        // error results fall to the default case and come back as null.
        var value = sheet.Workbook.GetCreationHelper().CreateFormulaEvaluator().Evaluate( cell );
        switch ( value?.CellType )
        {
          case CellType.Numeric: return value.NumberValue;
          case CellType.String: return value.StringValue;
          case CellType.Boolean: return value.BooleanValue;
          default: return null;
        }
      }
      set
      {
        for ( int y = sy; y <= ey; y++ )
        {
          var row = sheet.GetRow( y ) ?? sheet.CreateRow( y );
          for ( int x = sx; x <= ex; x++ )
          {
            var cell = row.GetCell( x ) ?? row.CreateCell( x );
            switch ( value )
            {
              case null: cell.SetBlank(); break;
              case string s: cell.SetCellValue( s ); break;
              case DateTime d: cell.SetCellValue( d ); break;
              case bool b: cell.SetCellValue( b ); break;
              default: cell.SetCellValue( Convert.ToDouble( value ) ); break;
            }
          }
        }
      }
    }
    #endregion
  }
}
