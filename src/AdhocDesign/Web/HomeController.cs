using System.Net;
using Microsoft.AspNetCore.Mvc;
using evrilix.Reporting.AdhocDesign.SessionHandling;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// The application's start page: opens the designer for a new session.
  /// </summary>
  public class HomeController : Controller
  {
    public IActionResult Index()
    {
      AdhocDesignerSession session = new AdhocDesignerSession(new AdhocWebDesignerSessionOptions());
      return this.RedirectToAdhocDesigner(session);
    }

    public IActionResult Error()
    {
      return WebControllerHelper.ResultValue(HttpStatusCode.InternalServerError);
    }
  }
}
