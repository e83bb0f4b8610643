namespace evrilix.Reporting.AdhocDesign
{
  /// <summary>
  /// Message logging for the Ad-hoc Designer.
  /// </summary>
  public interface ILlLogger
  {
    /// <summary>
    /// Logs a message at info level.
    /// </summary>
    void Info(string message);

    /// <summary>
    /// Logs a message at error level.
    /// </summary>
    void Error(string message);
  }
}
