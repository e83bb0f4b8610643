namespace evrilix.Reporting.AdhocDesign.Utils
{
  /// <summary>
  /// Process-wide configuration that Setup and StartDebugMode fill.
  /// </summary>
  public static class AdhocDesignerBaseConfiguration
  {
    /// <summary>
    /// Gets/sets the folder of the temporary designer files; each session has a subfolder named
    /// after its id.
    /// </summary>
    public static string BaseTempDirectory { get; set; }

    /// <summary>
    /// Gets/sets whether the designer's client files come from the source tree instead of the
    /// files embedded in the assembly.
    /// </summary>
    public static bool DebugMode { get; set; }
  }
}
