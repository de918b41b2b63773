/*
 * Write-only PDF output settings, each stored as given on a matching Pdf-prefixed member of the
 * parent CellReport; nothing is checked or converted here, so a null or out-of-range value reaches
 * the parent unchanged.
 */
using System.ComponentModel;

namespace JalvoRia.VBReport
{
  public class PdfOption
  {
    #region フィールド

    /// <summary>
    /// The only state; every setter writes through it and none of the values can be read back from
    /// this class.
    /// </summary>
    private CellReport parentComponent;

    #endregion
    #region コンストラクタ

    public PdfOption( CellReport parent )
    {
      parentComponent = parent;
    }
    #endregion


    #region プロパティ

    public string Title
    {
      set
      {
        parentComponent.PdfTitle = value;
      }
    }

    public string Author
    {
      set
      {
        parentComponent.PdfAuthor = value;
      }
    }

    public string Subject
    {
      set
      {
        parentComponent.PdfSubject = value;
      }
    }

    public string Application
    {
      set
      {
        parentComponent.PdfApplication = value;
      }
    }

    public string Producer
    {
      set
      {
        parentComponent.PdfProducer = value;
      }
    }

    public ImageType ImageType
    {
      set
      {
        parentComponent.PdfImageType = value;
      }
    }

    public string[] EmbedFonts
    {
      set
      {
        parentComponent.PdfEmbedFonts = value;
      }
    }

    /// <summary>
    /// Quality and PatternQuality are plain integers with no range enforced here.
    /// </summary>
    public int Quality
    {
      set
      {
        parentComponent.PdfQuality = value;
      }
    }

    public int PatternQuality
    {
      set
      {
        parentComponent.PdfPatternQuality = value;
      }
    }

    /// <summary>
    /// Hidden from designer property lists, though code can still set it.
    /// </summary>
    [Browsable( false )]
    public bool IsReplaceYenSign
    {
      set
      {
        parentComponent.PdfIsReplaceYenSign = value;
      }
    }

    /// <summary>
    /// Owner and user passwords, encryption type and permissions are stored separately; this class
    /// does not combine or check them together.
    /// </summary>
    public string OwnerPassword
    {
      set
      {
        parentComponent.PdfOwnerPassword = value;
      }
    }

    public string UserPassword
    {
      set
      {
        parentComponent.PdfUserPassword = value;
      }
    }

    public PdfEncryptionType EncryptionType
    {
      set
      {
        parentComponent.PdfEncryptionType = value;
      }
    }

    public PdfPermit Permit
    {
      set
      {
        parentComponent.PdfPermit = value;
      }
    }

    /// <summary>
    /// PDF出力で使用するEUDCフォントファイルを指定する
    /// </summary>
    public string[][] EUDCFiles
    {
      set
      {
        parentComponent.PdfEUDCFiles = value;
      }
    }
    #endregion
  }
}
