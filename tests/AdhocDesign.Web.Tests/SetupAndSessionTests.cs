/*
 * Tests Setup's one-call rule, registering and looking up sessions, deletion of a session's folder
 * on eviction, the logger from the settings, and option validation without a request. They run on
 * the shared host, whose Setup has already run, so each test reuses its session manager and temp
 * folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using evrilix.Reporting.AdhocDesign;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using evrilix.Reporting.AdhocDesign.Utils;
using evrilix.Reporting.AdhocDesign.Web;
using Xunit;

namespace AdhocDesign.Web.Tests
{
  [Collection("Host")]
  public class SetupAndSessionTests
  {
    private readonly HostFixture _host;

    public SetupAndSessionTests(HostFixture host)
    {
      _host = host;
    }

    [Fact]
    public void SecondSetupThrowsAndKeepsTheSessionManager()
    {
      IAdhocDesignerSessionManager manager = AdhocWebDesigner.SessionManager;
      Assert.Throws<InvalidOperationException>(() => AdhocWebDesigner.Setup(new AdhocWebDesignerSettings()));
      // The failed second call must leave the manager from the host's Setup in place.
      Assert.Same(manager, AdhocWebDesigner.SessionManager);
    }

    [Fact]
    public void RegisteredSessionIsFoundAndUnknownIdGivesTheDefault()
    {
      AdhocDesignerSession session = new AdhocDesignerSession(new AdhocWebDesignerSessionOptions());
      AdhocDesignerSession fallback = new AdhocDesignerSession(new AdhocWebDesignerSessionOptions());
      AdhocWebDesigner.SessionManager.RegisterSession(session);

      Assert.Same(session, AdhocWebDesigner.SessionManager.GetSession(session.SessionId, fallback));
      // A fresh Guid has not been registered, so the lookup falls back to the given default.
      Assert.Same(fallback, AdhocWebDesigner.SessionManager.GetSession(Guid.NewGuid().ToString(), fallback));
    }

    [Fact]
    public void EvictingASessionDeletesItsFolder()
    {
      AdhocDesignerSession session = new AdhocDesignerSession(new AdhocWebDesignerSessionOptions());
      string folder = Path.Combine(AdhocDesignerBaseConfiguration.BaseTempDirectory, session.SessionId);
      // A nested file makes the folder non-empty, so only a recursive delete can remove it.
      Directory.CreateDirectory(Path.Combine(folder, "preview"));
      File.WriteAllText(Path.Combine(folder, "preview", "page1.png"), "x");
      AdhocWebDesigner.SessionManager.RegisterSession(session);

      // Removing the entry runs the post-eviction callback that RegisterSession attached, which
      // calls ClearAllDesignerSessionFiles.
      evrilix.Reporting.AdhocDesign.Web.MemoryCache.Default.Remove(session.SessionId);

      // The cache runs eviction callbacks on the thread pool.
      for (int i = 0; i < 100 && Directory.Exists(folder); i++)
      {
        // Polls up to 100 times at 50 ms, so the callback gets about five seconds.
        Thread.Sleep(50);
      }
      Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public async Task LoggerGivenInSettingsReceivesTheMessages()
    {
      // The shared host has made the process's one Setup; its flag is cleared so that this Setup,
      // with the host's manager and folder, is the one in force.
      typeof(AdhocWebDesigner).GetField("_hasCalledSetup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
      // DefaultLogger is static and shared by every test in the process, so the old one is
      // restored in the finally block.
      ILlLogger previous = AdhocDesignLog.DefaultLogger;
      RecordingLogger logger = new RecordingLogger();
      try
      {
        AdhocWebDesigner.Setup(new AdhocWebDesignerSettings
        {
          Logger = logger,
          SessionManager = AdhocWebDesigner.SessionManager,
          TempDirectory = AdhocDesignerBaseConfiguration.BaseTempDirectory
        });
        AdhocDesignerSession session = new AdhocDesignerSession(new AdhocWebDesignerSessionOptions());
        AdhocWebDesigner.SessionManager.RegisterSession(session);
        string unknownId = Guid.NewGuid().ToString();
        // Only the log matters here: an unknown id makes the Designer action write an error naming
        // it.
        await _host.Client.GetAsync("/SelratecAdhocDesigner/Designer?sessionId=" + unknownId);

        // RegisterSession logs at info with the session id; the INFO prefix is added by
        // RecordingLogger.
        Assert.Contains(logger.Messages, m => m.StartsWith("INFO ") && m.Contains(session.SessionId));
        Assert.Contains(logger.Messages, m => m.StartsWith("ERROR ") && m.Contains(unknownId));
      }
      finally
      {
        AdhocDesignLog.DefaultLogger = previous;
      }
    }

    [Fact]
    public void OptionsValidatedOutsideARequestThrowTheirMessage()
    {
      // Outside a request HttpContext.Current is null, and the test expects validation then to
      // fail with this message.
      InvalidOperationException exception = Assert.Throws<InvalidOperationException>(() => new AdhocWebDesignerSessionOptions().Validate());
      Assert.StartsWith("Rendering the Ad-Hoc Designer outside of a HTTP context is not supported", exception.Message);
    }

    private class RecordingLogger : ILlLogger
    {
      /// <summary>
      /// A concurrent queue, because eviction callbacks run on the thread pool and may log while
      /// the test reads.
      /// </summary>
      public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

      public void Info(string message)
      {
        Messages.Enqueue("INFO " + message);
      }

      public void Error(string message)
      {
        Messages.Enqueue("ERROR " + message);
      }
    }
  }
}
