using Microsoft.Extensions.Caching.Memory;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// A static class providing the global MemoryCache instance for
  /// the Ad-hoc Web Designer.
  /// </summary>
  public static class MemoryCache
  {
    /// <summary>
    /// Configures the server-wide default memory cache.
    /// </summary>
    /// <param name="memoryCache">An instance of <see cref="IMemoryCache"/> to use as default.</param>
    public static void Configure(IMemoryCache memoryCache)
    {
      // Default stays null until this runs; Startup calls it once from Configure. A later call
      // replaces the instance for every caller.
      Default = memoryCache;
    }

    /// <summary>
    /// Gets/sets the server-wide default memory cache.
    /// </summary>
    public static IMemoryCache Default { get; private set; }
  }
}
