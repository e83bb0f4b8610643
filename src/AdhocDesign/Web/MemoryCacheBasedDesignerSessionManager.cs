using System;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using evrilix.Reporting.AdhocDesign.Utils;
using Microsoft.Extensions.Caching.Memory;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// The default session manager: keeps each session in <see cref="MemoryCache.Default"/> with a
  /// sliding expiration of 20 minutes and deletes a session's files when its entry is evicted.
  /// </summary>
  public class MemoryCacheBasedDesignerSessionManager : IAdhocDesignerSessionManager
  {
    /// <inheritdoc/>
    public IAdhocDesignerSession GetSession(string sessionId, IAdhocDesignerSession defaultSession)
    {
      // MemoryCache.Default is read on each call: Setup creates this manager before
      // Startup.Configure fills it.
      return MemoryCache.Default.TryGetValue(sessionId, out IAdhocDesignerSession session) ? session : defaultSession;
    }

    /// <inheritdoc/>
    public void RegisterSession(IAdhocDesignerSession session)
    {
      MemoryCacheEntryOptions entryOptions = new MemoryCacheEntryOptions { SlidingExpiration = TimeSpan.FromMinutes(20) };
      entryOptions.RegisterPostEvictionCallback(OnSessionEvicted);
      MemoryCache.Default.Set(session.SessionId, session, entryOptions);
      AdhocDesignLog.DefaultLogger.Info($"Ad-hoc Designer session {session.SessionId} registered.");
    }

    private static void OnSessionEvicted(object key, object value, EvictionReason reason, object state)
    {
      ((IAdhocDesignerSession)value).ClearAllDesignerSessionFiles();
      AdhocDesignLog.DefaultLogger.Info($"Ad-hoc Designer session {key} evicted ({reason}); its files are deleted.");
    }
  }
}
