using System;
using System.IO;

namespace evrilix.Reporting.AdhocDesign.Utils
{
  /// <summary>
  /// Holds the logger that the designer writes its messages to.
  /// </summary>
  public static class AdhocDesignLog
  {
    /// <summary>
    /// Gets/sets the logger; until Setup is given another, a file-based logger that appends to
    /// AdhocDesigner.log in <see cref="AdhocDesignerBaseConfiguration.BaseTempDirectory"/>.
    /// </summary>
    public static ILlLogger DefaultLogger { get; set; } = new FileLogger();

    private class FileLogger : ILlLogger
    {
      private static readonly object _writeLock = new object();

      public void Info(string message)
      {
        Write("INFO", message);
      }

      public void Error(string message)
      {
        Write("ERROR", message);
      }

      private static void Write(string level, string message)
      {
        // The folder is read on each write, so messages go to the folder that Setup has set.
        string directory = AdhocDesignerBaseConfiguration.BaseTempDirectory;
        lock (_writeLock)
        {
          Directory.CreateDirectory(directory);
          File.AppendAllText(Path.Combine(directory, "AdhocDesigner.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}{Environment.NewLine}");
        }
      }
    }
  }
}
