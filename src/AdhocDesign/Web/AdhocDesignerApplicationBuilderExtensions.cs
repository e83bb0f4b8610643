using evrilix.Reporting.AdhocDesign.Web;

namespace Microsoft.AspNetCore.Builder
{
  /// <summary>
  /// Adds the Ad-hoc Web Designer's routes to an application.
  /// </summary>
  public static class AdhocDesignerApplicationBuilderExtensions
  {
    /// <summary>
    /// Maps the designer controller and its embedded files; call it after UseRouting.
    /// </summary>
    public static IApplicationBuilder UseAdhocDesigner(this IApplicationBuilder app)
    {
      app.UseEndpoints(endpoints =>
      {
        endpoints.MapControllerRoute("SelratecAdhocDesigner", "SelratecAdhocDesigner/{action}", new { controller = "SelratecAdhocDesigner" });
        endpoints.MapControllerRoute(AdhocWebDesigner.EMBEDDED_RESOURCE_ROUTE_NAME, "AdhocEmbeddedResource/{*path}", new { controller = "SelratecAdhocDesigner", action = "EmbeddedResource" });
      });
      AdhocWebDesigner.HasCallesRegisterRoutes = true;
      return app;
    }
  }
}
