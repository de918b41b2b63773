namespace JalvoRia.VBReport
{
  /// <summary>プレビューの種類</summary>
  public enum ViewMode { None }

  /// <summary>外部出力で使用するエンジンの設定</summary>
  public enum ReportMode { Default }

  /// <summary>Excelファイルの形式</summary>
  public enum ExcelFileType { Xls, Xlsx }

  /// <summary>Excelファイルのバージョン</summary>
  public enum ExcelVersion { Excel2003, Excel2007 }

  /// <summary>用紙の方向</summary>
  public enum PageOrientation { Portrait = 1, Landscape = 2 }

  /// <summary>ページの印刷順</summary>
  public enum PageOrder { DownThenOver = 1, OverThenDown = 2 }

  /// <summary>印刷時のセンタリング</summary>
  public enum PageCenter { None = 0, Horizontal = 1, Vertical = 2, Both = 3 }

  /// <summary>PDFの画像形式</summary>
  public enum ImageType { Jpeg, Png }

  /// <summary>PDFの暗号化方式</summary>
  public enum PdfEncryptionType { Rc4Bit40, Rc4Bit128, Aes128 }

  /// <summary>PDFの許可する操作</summary>
  [System.Flags]
  public enum PdfPermit { None = 0, Print = 1, Modify = 2, Copy = 4, Annotate = 8 }

  /// <summary>HTML出力の種類</summary>
  public enum WebOutputType { OutputAllSheet, OutputActiveSheet }

  /// <summary>SVG出力の種類</summary>
  public enum SvgSaveType { AllSheet, ActiveSheet }
}
