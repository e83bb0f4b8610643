namespace evrilix.Reporting.AdhocDesign.SessionHandling
{
  /// <summary>
  /// One designer session: its id, its options and its temporary files.
  /// </summary>
  public interface IAdhocDesignerSession
  {
    /// <summary>
    /// Gets the id that the designer URL carries.
    /// </summary>
    string SessionId { get; }

    /// <summary>
    /// Gets the options that the designer page is rendered with.
    /// </summary>
    AdhocDesignerSessionOptionsBase Options { get; }

    /// <summary>
    /// Deletes all temporary files of this session.
    /// </summary>
    void ClearAllDesignerSessionFiles();
  }
}
