using System.IO;
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using evrilix.Reporting.AdhocDesign.Utils;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Holds the designer's actions: the designer page and its client files.
  /// </summary>
  public abstract class AdhocDesignerControllerBase : Controller
  {
    private static readonly FileExtensionContentTypeProvider _contentTypeProvider = new FileExtensionContentTypeProvider();

    /// <summary>
    /// Renders the designer page for the registered session with the given id.
    /// </summary>
    public IActionResult Designer(string sessionId)
    {
      if (!WebHelper.IsValidGuid(sessionId))
      {
        return WebControllerHelper.ResultValue(HttpStatusCode.BadRequest);
      }
      IAdhocDesignerSession session = AdhocWebDesigner.SessionManager.GetSession(sessionId, null);
      if (session == null)
      {
        AdhocDesignLog.DefaultLogger.Error($"Ad-hoc Designer session {sessionId} is unknown or has expired.");
        return WebControllerHelper.ResultValue(HttpStatusCode.NotFound);
      }
      session.Options.Validate();
      IActionResult result = View("~/AdhocDesign/Web/Views/Designer.cshtml", session);
      WebControllerHelper.SetCacheControl(this, result, new CacheControlHeaderValue { NoCache = true, NoStore = true });
      return result;
    }

    /// <summary>
    /// Serves a designer client file: the embedded one, or in debug mode the one in the client
    /// folder of the source tree.
    /// </summary>
    public IActionResult EmbeddedResource([FromRoute] string path)
    {
      if (!_contentTypeProvider.TryGetContentType(path, out string contentType))
      {
        contentType = "application/octet-stream";
      }
      IActionResult result;
      CacheControlHeaderValue cacheControl;
      if (AdhocDesignerBaseConfiguration.DebugMode)
      {
        string filePath = WebHelper.PathCombine(GetClientDirectory(), path);
        if (!System.IO.File.Exists(filePath))
        {
          return WebControllerHelper.ResultValue(HttpStatusCode.NotFound);
        }
        result = WebControllerHelper.ResultValue(new FileStream(filePath, FileMode.Open, FileAccess.Read), new MediaTypeHeaderValue(contentType));
        cacheControl = new CacheControlHeaderValue { NoCache = true };
      }
      else
      {
        Stream stream = typeof(AdhocDesignerControllerBase).Assembly.GetManifestResourceStream("Client/" + path);
        if (stream == null)
        {
          return WebControllerHelper.ResultValue(HttpStatusCode.NotFound);
        }
        result = File(stream, contentType);
        cacheControl = new CacheControlHeaderValue { Public = true, MaxAge = System.TimeSpan.FromDays(1) };
      }
      WebControllerHelper.SetCacheControl(this, result, cacheControl);
      return result;
    }

    /// <summary>
    /// The client folder beside this source file on the developer's machine.
    /// </summary>
    private static string GetClientDirectory([CallerFilePath] string sourceFilePath = null)
    {
      return WebHelper.PathCombine(Path.GetDirectoryName(sourceFilePath), "Client");
    }
  }
}
