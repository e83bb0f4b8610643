using System;
using System.IO;
using evrilix.Reporting.AdhocDesign.Utils;

namespace evrilix.Reporting.AdhocDesign.SessionHandling
{
  /// <summary>
  /// A designer session that a host creates and hands to the designer, for example through
  /// <c>RedirectToAdhocDesigner</c>.
  /// </summary>
  public class AdhocDesignerSession : IAdhocDesignerSession
  {
    /// <summary>
    /// Creates a session with a new id in the 8-4-4-4-12 form.
    /// </summary>
    /// <param name="options">The options that the designer page is rendered with.</param>
    public AdhocDesignerSession(AdhocDesignerSessionOptionsBase options)
    {
      Options = options;
      SessionId = Guid.NewGuid().ToString();
    }

    /// <inheritdoc/>
    public string SessionId { get; }

    /// <inheritdoc/>
    public AdhocDesignerSessionOptionsBase Options { get; }

    /// <summary>
    /// Deletes the session's folder, &lt;BaseTempDirectory&gt;/&lt;SessionId&gt;, with all that is in it.
    /// </summary>
    public void ClearAllDesignerSessionFiles()
    {
      string sessionDirectory = Path.Combine(AdhocDesignerBaseConfiguration.BaseTempDirectory, SessionId);
      if (Directory.Exists(sessionDirectory))
      {
        Directory.Delete(sessionDirectory, true);
      }
    }
  }
}
