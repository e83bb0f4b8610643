using evrilix.Reporting.AdhocDesign.Properties;
using evrilix.Reporting.AdhocDesign.Web;
using evrilix.Reporting.AdhocDesign.Web.Infrastructure;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web;

namespace evrilix.Reporting.AdhocDesign.Web.Views
{
  /// <summary>
  /// Provides helper methods to render the Ad-Hoc Designer using jQuery Mobile.
  /// </summary>
  [Browsable(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static class HtmlHelperExtensions
  {
    /// <summary>
    /// One dictionary shared by all views and requests, created on first use.
    /// </summary>
    private static Dictionary<string, object> _dataMiniAttribute;

    /// <summary>
    /// Renders a link element with an included jQuery Mobile-specific rendering.
    /// This method is a copy of evrilix.Reporting.Web.HtmlHelperExtensions..<see cref="!:evrilix.Reporting.Web.HtmlHelperExtensions.JqmLinkButton, evrilix.ListLabel28.Web">JqmLinkButton</see>. Implementing a jQuery Mobile-specific
    /// <i>JqmLinkButton</i> extension method in your own ADLWeb projects may not work properly as it heavily relies on internal jQuery Mobile structure which is subject to change.
    /// </summary>
    /// <param name="helper">Current <see cref="HtmlHelper"/>.</param>
    /// <param name="text">The element content text.</param>
    /// <param name="url">URL which shoud be called; can be null, a '#back' (closes a popup), a referenced '#PopupId' (if it's a popup opener) or an anchor object for MVC action calls.</param>
    /// <param name="icon">Adds an optional jQuery Mobile icon image to the button representation.</param>
    /// <param name="inline">HTML: Adds 'data-inline="true"', which forces elements to be rendered compactly in a toolbar. </param>
    /// <param name="mini">HTML: Adds 'data-mini="true"', which renders the element using a smaller styling. </param>
    /// <param name="classes">Adds custom css classes to the element.</param>
    /// <param name="id">Adds an HTML "id" attribute to the element if specified.</param>
    /// <param name="blackicon">Controls the color of jQuery Mobile icons.</param>
    /// <param name="righticon">Controls the alignment of jQuery Mobile icons.</param>
    /// <param name="tooltipText">Tooltip to add to the rendered link.</param>
    /// <returns>Rendered anchor element.</returns>
    public static HtmlString JqmLinkButton(this IHtmlHelper helper, string text, object url, string icon = null, bool inline = true, bool mini = true, string classes = null, string id = null, bool blackicon = true, bool righticon = false, string tooltipText = null)
    {
      StringBuilder content = new StringBuilder(100);
      content.Append("<a");

      if (id != null)
      {
        content.Append(" id=\"").Append(id).Append("\"");
      }

      // A null url is not a string, so it takes the route branch below and links to the "Default"
      // route. An empty string or "#" emits no href at all.
      if (url is string urlText)
      {
        if (!String.IsNullOrEmpty(urlText) && urlText != "#")
        {
          content.Append(" href=\"");
          // "#back" renders href="#" with data-rel="back", which jQuery Mobile treats as history
          // back.
          if (urlText == "#back")
          {
            content.Append("#\" data-rel=\"back\"");
          }
          else if(urlText.StartsWith("#") && urlText.EndsWith("Popup"))
          {
            content.Append(urlText).Append("\" data-rel=\"popup\"");
          }
          else
          {
            content.Append(urlText).Append("\"");
          }
        }
      }
      else
      {
        content.Append(" href=\"").Append(((IUrlHelperFactory)helper.ViewContext.HttpContext.RequestServices.GetService(typeof(IUrlHelperFactory))).GetUrlHelper(helper.ViewContext).RouteUrl("Default", url)).Append("\"");
      }
      // With the defaults and icon "gear" this gives "ui-btn ui-corner-all min-border-radius
      // ui-shadow ui-nodisc-icon ui-alt-icon ui-mini ui-btn-inline ui-btn-icon-left ui-icon-gear".
      content.Append(" class=\"ui-btn ui-corner-all min-border-radius ui-shadow ui-nodisc-icon");
      if (blackicon)
      {
        content.Append(" ui-alt-icon");
      }
      if (mini)
      {
        content.Append(" ui-mini");
      }

      if (inline)
      {
        content.Append(" ui-btn-inline");
      }
      if (icon != null)
      {
        if (righticon)
        {
          content.Append(" ui-btn-icon-right");
        }
        else
        {
          content.Append(" ui-btn-icon-left");
        }
        content.Append(" ui-icon-").Append(icon);
      }
      if (classes != null)
      {
        content.Append(" ").Append(classes);
      }
      // Null or whitespace-only tooltip text adds neither the Tooltipped class nor the title, so
      // the two always appear together.
      if (!String.IsNullOrWhiteSpace(tooltipText))
      {
        content.Append(" Tooltipped");
      }
      content.Append("\"");

      if (!String.IsNullOrWhiteSpace(tooltipText))
      {
        content.AppendFormat(" title='{0}'", helper.Encode(tooltipText));
      }

      content.Append(">").Append(helper.Encode(text)).Append("</a>");
      return new HtmlString(content.ToString());
    }

    /// <summary>
    /// Encodes a string that is going to be used as a string constant inside Javascript. This is
    /// used to auto-translate string literals in Javascript code in the ADHTML jQuery Mobile solution.
    /// </summary>
    /// <param name="helper"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static HtmlString JsEncode(this IHtmlHelper helper, string text)
    {
      // No surrounding quotes are added; the caller's script supplies them. A null input gives an
      // empty string.
      return new HtmlString(HttpUtility.JavaScriptStringEncode(text));
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static object GetFlipswitchAttributes(this IHtmlHelper helper)
    {
      // The Yes and No labels are read from the localized resources on each call.
      return new { flipswitch = "flipswitch", dataOnText = Resources.General_Yes, dataOffText = Resources.General_No };
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Dictionary<string, object> DataMiniAttribute(this IHtmlHelper helper)
    {
      // The same instance goes to every caller, so a caller that changes it changes it for all
      // later renders.
      if (_dataMiniAttribute == null)
      {
        _dataMiniAttribute = new Dictionary<string, object>(capacity: 1) { { "data-mini", "true" } };
      }
      return _dataMiniAttribute;
    }

    /// <summary>
    /// Gets the absolute URL of the given relative file path in reference to the embedded static resources path.
    /// </summary>
    /// <param name="helper">Current <see cref="HtmlHelper"/>.</param>
    /// <param name="relativeFilePath">Relative file path to the file from the embedded staticr resources folder.</param>
    /// <returns>The URL of an embedded file.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static HtmlString StaticContentUrl(this IHtmlHelper helper, string relativeFilePath)
    {
      // The segment has the same text as AdhocWebDesigner.EMBEDDED_RESOURCE_ROUTE_NAME but is
      // written out here. An app at "/MyApp" with "css/x.css" gives
      // "/MyApp/AdhocEmbeddedResource/css/x.css".
      var embeddedResourceUrl = new UrlHelper(helper.ViewContext).Content("~/") + "AdhocEmbeddedResource/";
      return new HtmlString(helper.Encode(embeddedResourceUrl + relativeFilePath));
    }
    /// <summary>
    /// Renders a link element whose literal is 'Close' with an included jQuery Mobile-specific rendering ('data-rel="back"').
    /// This method is a copy of evrilix.Reporting.Web.HtmlHelperExtensions.<see cref="!:evrilix.Reporting.Web.HtmlHelperExtensions.JqmLinkButton, evrilix.ListLabel28.Web">JqmLinkButton</see>. Implementing a jQuery Mobile-specific
    /// <i>JqmLinkButton</i> extension method in your own ADLWeb projects may not work properly as it heavily relies on internal jQuery Mobile structure which is subject to change.
    /// </summary>
    public static HtmlString JqmPopupCloser(this IHtmlHelper helper)
    {
      // There is no href; data-rel="back" alone closes the popup. The label text is localized and
      // HTML-encoded.
      return new HtmlString("<a data-rel=\"back\" class=\"ui-btn ui-btn-a ui-btn-inline ui-icon-delete ui-btn-icon-notext ui-btn-right\">" + helper.Encode(Resources.Global_Close) + "</a>");
    }
  }
}
