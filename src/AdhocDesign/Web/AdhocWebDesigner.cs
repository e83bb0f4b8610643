using System;
using System.IO;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using evrilix.Reporting.AdhocDesign.Utils;

using evrilix.Reporting.AdhocDesign.Web.Infrastructure;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Process-wide entry point. Setup must run once, and routes must be registered, before
  /// GetDesignerUrlForSession or EnsureValidConfiguration will succeed.
  /// </summary>
  public static class AdhocWebDesigner
  {
    internal const string EMBEDDED_RESOURCE_ROUTE_NAME = "AdhocEmbeddedResource";
    /// <summary>
    /// Process-wide flags with no locking. Setup sets the first one; route registration sets the
    /// second through HasCallesRegisterRoutes.
    /// </summary>
    private static bool
      _hasCalledSetup,
      _hasCalledRegisterRoutes;
    private static IAdhocDesignerSessionManager
      _sessionManager;
    internal static bool HasCallesRegisterRoutes
    {
      get { return _hasCalledRegisterRoutes; }
      set { _hasCalledRegisterRoutes = value; }
    }

    ///<summary>
    ///Performs the basic Ad-hoc Web Designer setup and prepares the server-side components for handling requests.
    ///</summary>
    ///<param name="settings">An instance of the <see cref="AdhocWebDesignerSettings"/> class, containing settings for the basic setup.</param>
    ///<exception cref="System.InvalidOperationException"><i>Setup</i> has been called more than once.</exception>
    public static void Setup(AdhocWebDesignerSettings settings)
    {
      // A second call throws rather than silently replacing the session manager, logger and temp
      // directory.
      if (_hasCalledSetup)
      {
        throw new InvalidOperationException("The Ad-hoc Designer has already been set up.");
      }
      // The request and response types are added to the shared serializer before the designer
      // serves any request.
      AdhocObjectJsonSerializer.Instance.AddSerializableTypes(new Type[]
      {
        typeof(JsonResponseBase),
        typeof(GetProjectResponse),
        typeof(GetDataStructureResponse),
        typeof(UploadProjectRequest),
        typeof(CreatePreviewImageResponse),
        typeof(GetServerParametersResponse),
        typeof(GetTableDetailsResponse)
      });

      // A null manager falls back to the memory-cache-based one. Whichever instance ends up here
      // is the one SessionManager returns.
      _sessionManager = settings.SessionManager ?? new MemoryCacheBasedDesignerSessionManager();

      // A null Logger leaves the existing default logger in place.
      if (settings.Logger != null)
      {
        AdhocDesignLog.DefaultLogger = settings.Logger;
      }

      // A null TempDirectory gives a subfolder of the OS temp path; for example, "/tmp/" becomes
      // "/tmp/SelratecAdhocDesigner".
      AdhocDesignerBaseConfiguration.BaseTempDirectory = settings.TempDirectory ?? Path.Combine(Path.GetTempPath(), "SelratecAdhocDesigner");

      // The flag is set last, so if an earlier step throws, Setup can still be called again.
      _hasCalledSetup = true;
    }

    /// <summary>
    /// Gets the <see cref="IAdhocDesignerSessionManager"/> instance used 
    /// to manage Ad-hoc sessions.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Note that the returned <see cref="IAdhocDesignerSessionManager"/> instance
    /// is the same as specified by you in the <see cref="AdhocWebDesignerSettings.SessionManager"/>
    /// property of the <see cref="AdhocWebDesignerSettings"/> class inside your
    /// Startup.cs file's call to the <see cref="Setup"/> method. It is exposed
    /// here simply for convenience, so you don't have to store it in a variable
    /// in your Startup.cs file to access it later.
    /// </para>
    /// <para>
    /// If you do specify an <see cref="IAdhocDesignerSessionManager"/> instance in
    /// <see cref="AdhocWebDesignerSettings.SessionManager"/>, this property will
    /// simply return it to you.
    /// </para>
    /// <para>
    /// If you don't specify an <see cref="IAdhocDesignerSessionManager"/> instance
    /// in <see cref="AdhocWebDesignerSettings.SessionManager"/>, a
    /// <see cref="MemoryCacheBasedDesignerSessionManager"/> instance will be
    /// created for you, which uses the ASP.NET MemoryCache to store session information.
    /// This instance will be returned by this property.
    /// </para>
    /// </remarks>
    public static IAdhocDesignerSessionManager SessionManager
    {
      get { return _sessionManager; }
    }

    /// <summary>
    /// Gets or sets the custom base url under which the server handles all internal Ad-hoc operations, e.g. Getting a default report template.
    /// </summary>
    /// <value>
    /// A string url, usually set to "/api" if the operations should be handled under that url.
    /// </value>
    /// <remarks>
    /// This property must be set when you want to use a custom controller.
    /// It can not be changed once <see cref="Setup">Setup</see> has been called, so change it before doing so!
    /// Usually works in conjunction with <see cref="a:Microsoft.AspNetCore.Builder.AdhocDesignerApplicationBuilderExtensions.UseAdhocDesigner"/> which must be called after UseRouting.
    /// If these are not set, the Ad-hoc Designer will handle those operations automatically.
    /// </remarks>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static string CustomAdhocControllerBaseUrl { get; set; }

    /// <summary>
    /// Prepares a special development mode which should execute the server-side components as usual
    /// but use the CLIENT designer web directory of the current file directory on the developer's PC.
    /// If this method is not called the designer client html, css and js files are delivered from the server
    /// assemblies as embedded resources.
    /// </summary>
    public static void StartDebugMode()
    {
      // This only switches the flag on; nothing here switches it back off.
      AdhocDesignerBaseConfiguration.DebugMode = true;
    }

    /// <summary>
    /// Setup is checked before routes, so when neither has happened the Setup message is the one
    /// reported.
    /// </summary>
    internal static void EnsureValidConfiguration()
    {
      if (!_hasCalledSetup)
      {
        throw new InvalidOperationException("Please call services.AddAdhocDesigner() inside your Startup.cs before using the Ad-hoc Designer.");
      }

      if (!_hasCalledRegisterRoutes)
      {
        throw new InvalidOperationException("Please call app.UseAdhocDesigner() inside your Startup.cs before using the Ad-hoc Designer.");
      }
    }

    /// <summary>
    /// Creates a designer URL which can be used inside a Javascript window.Open call to open the Designer in a separate tab.
    /// </summary>
    /// <param name="session">The configured <see cref="IAdhocDesignerSession"/> instance.</param>
    /// <remarks>
    /// <para>
    /// You must have set up Routing in Startup.cs using <see cref="a:Microsoft.AspNetCore.Builder.AdhocDesignerApplicationBuilderExtensions.UseAdhocDesigner"/> for this to work.
    /// This also returns an URL that is valid inside <see cref="System.Web.Mvc.Controller">Controller</see> code, but inside MVC Controllers, using <see cref="System.Web.Mvc.Controller.RedirectToAction(string, string, object)">Redirect()</see> is easier.
    /// </para>
    /// </remarks>
    public static string GetDesignerUrlForSession(IAdhocDesignerSession session)
    {
      EnsureValidConfiguration();

      // The session is registered only when the manager doesn't already know its id, so repeated
      // calls for the same session don't register it twice.
      if (SessionManager.GetSession(session.SessionId, null) == null)
      {
        SessionManager.RegisterSession(session);
      }

      // The URL is built from the current request and carries its scheme, so this needs an active
      // HttpContext.
      return WebHelper.ActionUrl("Designer", "SelratecAdhocDesigner", new { controller = "SelratecAdhocDesigner", action = "Designer", sessionId = session.SessionId });
    }
  }
}
