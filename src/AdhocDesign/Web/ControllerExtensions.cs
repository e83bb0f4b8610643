using System.Linq;
using System.Web;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Provides Ad-hoc Designer related extension methods for Controller-derived classes.
  /// </summary>
  public static class ControllerExtensions
  {
    /// <summary>
    /// Opens the Ad-hoc Designer in a separate browser tab, based on the given <i>session</i> settings.
    /// </summary>
    /// <param name="controller">Controller instance where this action is called from.</param>
    /// <param name="session">The configured Ad-hoc Designer <see cref="IAdhocDesignerSession"/> instance.</param>
    public static RedirectResult RedirectToAdhocDesigner(this Controller controller, IAdhocDesignerSession session)
    {
      // This throws InvalidOperationException when setup or route registration is missing. It
      // registers the session if it is unknown, and the redirect target is an absolute URL using
      // the request scheme.
      return new RedirectResult(AdhocWebDesigner.GetDesignerUrlForSession(session));
    }
  }
}
