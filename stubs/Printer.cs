// Stand-in for the printer device: writes each print job as a PDF file into a spool folder (the
// environment variable PRINTER_SPOOL, else print-spool in the temp folder) and logs it in jobs.log.
using System;
using System.IO;

namespace JalvoRia.VBReport
{
  internal static class Printer
  {
    public static void Print( string printerName, byte[] pdf, int copies, string paperName )
    {
      var folder = Environment.GetEnvironmentVariable( "PRINTER_SPOOL" ) ?? Path.Combine( Path.GetTempPath(), "print-spool" );
      var printer = string.IsNullOrEmpty( printerName ) ? "default" : printerName;
      Directory.CreateDirectory( folder );
      var file = $"{printer}-{Directory.GetFiles( folder, printer + "-*.pdf" ).Length + 1}.pdf";
      File.WriteAllBytes( Path.Combine( folder, file ), pdf );
      File.AppendAllText( Path.Combine( folder, "jobs.log" ), $"{file} copies={copies} paper={paperName}\n" );
    }
  }
}
