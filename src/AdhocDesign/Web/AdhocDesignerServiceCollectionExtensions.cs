using evrilix.Reporting.AdhocDesign.Web;
using evrilix.Reporting.Web;
using Microsoft.AspNetCore.Mvc;

namespace Microsoft.Extensions.DependencyInjection
{
  /// <summary>
  /// Adds the Ad-hoc Web Designer to the services of an application.
  /// </summary>
  public static class AdhocDesignerServiceCollectionExtensions
  {
    /// <summary>
    /// Runs <see cref="AdhocWebDesigner.Setup"/> and adds the designer controllers' binding convention to MVC.
    /// </summary>
    /// <param name="services">The application's services.</param>
    /// <param name="settings">The settings for the setup; null gives the defaults.</param>
    public static IServiceCollection AddAdhocDesigner(this IServiceCollection services, AdhocWebDesignerSettings settings = null)
    {
      AdhocWebDesigner.Setup(settings ?? new AdhocWebDesignerSettings());
      services.Configure<MvcOptions>(options => options.Conventions.Add(new InferParameterBindingInfoConventionFor<AdhocDesignerControllerBase>()));
      return services;
    }
  }
}
