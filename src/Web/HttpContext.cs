using Microsoft.AspNetCore.Http;

namespace System.Web
{
  /// <summary>
  /// Gives code without dependency injection the current request; Startup.Configure fills it.
  /// </summary>
  static class HttpContext
  {
    private static IHttpContextAccessor _httpContextAccessor;

    public static void Configure(IHttpContextAccessor httpContextAccessor)
    {
      _httpContextAccessor = httpContextAccessor;
    }

    /// <summary>
    /// The current request's context; null outside a request.
    /// </summary>
    public static Microsoft.AspNetCore.Http.HttpContext Current
    {
      get { return _httpContextAccessor?.HttpContext; }
    }
  }
}
