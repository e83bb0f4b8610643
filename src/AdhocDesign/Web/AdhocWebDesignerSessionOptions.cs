using System;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using evrilix.Reporting.Web;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Specifies options to initialize the Ad-hoc Designer with, such as messages to
  /// display in message boxes and the UI language to use.
  /// When using the <see cref="HtmlHelperExtensions.AdhocDesigner(System.Web.Mvc.HtmlHelper,AdhocWebDesignerSessionOptions)"/> extension
  /// to embed the Ad-hoc Designer into your pages, you can specify options
  /// using the <see cref="AdhocWebDesignerSessionOptions"/> class. This class
  /// derives from the session-intialization <see cref="AdhocDesignerSessionOptionsBase"/> class
  /// and provides additional options such as logo.
  /// </summary>
  public class AdhocWebDesignerSessionOptions : AdhocDesignerSessionOptionsBase
  {
    /// <summary>
    /// Gets/sets the virtual path to the Ad-hoc Designer logo on the server file system.
    /// If you want to override the designer logo in the lower left corner of the ToolBar,
    /// you can load your own logo via this property, preferable in the png file format for proper transparency.
    /// </summary>
    /// <remarks>
    /// You can set the designer logo viewbox size/shape using customized CSS through <see cref="AdhocDesignerSessionOptionsBase.CustomCssAsset"/>
    /// to target the .lblDesignerLogo{width:128px;height:128px;} element.
    /// </remarks>
    public string DesignerLogoVirtualPath { get; set; }

    /// <summary>
    /// Gets/sets the virtual path to the Ad-hoc Designer favicon on the server file system.
    /// By default, evrilix's favicon is used.
    /// </summary>
    public string FaviconVirtualPath { get; set; }

    /// <summary>
    /// SVG rendering is on unless this is set to false.
    /// </summary>
    public bool AllowSvgRendering { get; set; } = true;

    /// <inheritdoc/>
    protected override void ValidateCustomOptions()
    {
      // Current is null outside a request, for example on a background thread or during startup,
      // and also before Startup.Configure has filled the static accessor.
      if (System.Web.HttpContext.Current == null)
      {
        throw new InvalidOperationException("Rendering the Ad-Hoc Designer outside of a HTTP context is not supported (HtppContext.Current is null).");
      }
      // The web-specific check runs first, so the base validation never runs without a request.
      base.ValidateCustomOptions();
    }
  }
}
