using Microsoft.AspNetCore.Http;

namespace evrilix.Reporting.Web
{
  static class Extensions
  {
    /// <summary>
    /// Gets the application's virtual directory: "" at the root, "/MyApp" under a sub-path.
    /// </summary>
    public static string GetApplicationPath(this HttpRequest request)
    {
      return request.PathBase.Value;
    }
  }
}
