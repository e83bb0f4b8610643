namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// The designer controller that the URLs of GetDesignerUrlForSession name.
  /// </summary>
  public class SelratecAdhocDesignerController : AdhocDesignerControllerBase
  {
  }
}
