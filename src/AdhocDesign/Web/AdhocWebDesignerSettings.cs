using evrilix.Reporting.AdhocDesign.SessionHandling;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Defines the global settings for the evrilix Ad-hoc Designer,
  /// such as session management, logging and the temporary
  /// data directory.
  /// </summary>
  public class AdhocWebDesignerSettings
  {
    /// <summary>
    /// Gets or sets an optional <see cref="IAdhocDesignerSessionManager"/> implementation 
    /// that manages Ad-hoc Designer sessions.
    /// If none is specified, the default 
    /// <see cref="MemoryCacheBasedDesignerSessionManager"/> class is used, 
    /// which stores session information in the in-memory cache.
    /// Note that the default <see cref="MemoryCacheBasedDesignerSessionManager"/> 
    /// will also clean up session data when the associated session expires.
    /// If you specify your own custom <see cref="IAdhocDesignerSessionManager"/> 
    /// implementation, you are responsible for cleaning up designer session data <see cref="IAdhocDesignerSession.ClearAllDesignerSessionFiles"/>.
    /// </summary>
    public IAdhocDesignerSessionManager SessionManager { internal get; set; }

    /// <summary>
    /// Functionality targeted at Integration, please leave as default.
    /// Gets or sets an optional <see cref="ILlLogger"/> implementation
    /// that implements message logging.
    /// If none is specified, a default file-based logger is used.
    /// </summary>
    public ILlLogger Logger { internal get; set; }

    /// <summary>
    /// Gets or sets the base directory to use for storing temporary Ad-hoc Designer
    /// datafiles like uploaded templates and preview jobs.
    /// This base directory defaults to "SelratecAdhocDesigner" within the OS temp folder.
    /// </summary>
    public string TempDirectory { get; set; }
  }
}
