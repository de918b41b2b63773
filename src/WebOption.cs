/*
 * Write-only HTML output settings: script and image paths, header and footer display and hyperlink
 * use, each stored unchanged on the parent CellReport and not readable back from this class.
 */
namespace JalvoRia.VBReport
{
  public class WebOption
  {
    #region フィールド

    private CellReport parentComponent;

    #endregion
    #region コンストラクタ

    public WebOption( CellReport parent )
    {
      parentComponent = parent;
    }
    #endregion

    #region プロパティ

    public string ScriptPath
    {
      set
      {
        parentComponent.WebScriptPath = value;
      }
    }

    public string ImagePath
    {
      set
      {
        parentComponent.WebImagePath = value;
      }
    }

    public bool ShowHeaderFooter
    {
      set
      {
        parentComponent.ShowWebHeaderFooter = value;
      }
    }

    public bool HyperlinkEnabled
    {
      set
      {
        parentComponent.HyperlinkEnabled = value;
      }
    }
    #endregion
  }
}
