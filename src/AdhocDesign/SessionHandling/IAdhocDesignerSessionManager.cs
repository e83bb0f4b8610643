namespace evrilix.Reporting.AdhocDesign.SessionHandling
{
  /// <summary>
  /// Keeps the designer sessions by their ids.
  /// </summary>
  public interface IAdhocDesignerSessionManager
  {
    /// <summary>
    /// Returns the registered session with the given id, or else <paramref name="defaultSession"/>.
    /// </summary>
    IAdhocDesignerSession GetSession(string sessionId, IAdhocDesignerSession defaultSession);

    /// <summary>
    /// Registers a session under its <see cref="IAdhocDesignerSession.SessionId"/>.
    /// </summary>
    void RegisterSession(IAdhocDesignerSession session);
  }
}
