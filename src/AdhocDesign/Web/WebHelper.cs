using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Routing;
using System;
using System.IO;
using System.Text.RegularExpressions;
using evrilix.Reporting.AdhocDesign.Utils;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using evrilix.Reporting.AdhocDesign.SessionHandling;


namespace evrilix.Reporting.AdhocDesign.Web
{
  internal static class WebHelper
  {
    /// <summary>
    /// Returns the url to the specified method in the specified controller. If the routeValues parameter is non-null, it is used to determine the right route.
    /// </summary>
    /// <param name="actionName">The name of the controller action.</param>
    /// <param name="controllerName">The name of the controller.</param>
    /// <returns>An absolute url.</returns>
    public static string ActionUrl(string actionName, string controllerName, object routeValues = null)
    {
      // This needs a current request; outside one, context is null and the next line throws.
      HttpContext context = System.Web.HttpContext.Current;
      var factory = (IUrlHelperFactory)context.RequestServices.GetService(typeof(IUrlHelperFactory));
      // Empty RouteData means the URL comes only from routeValues, with no ambient values from the
      // current action.
      IUrlHelper urlHelper = factory.GetUrlHelper(new ActionContext(context, new RouteData(), new ActionDescriptor()));

      // Passing protocol makes the result absolute, with scheme and host. Action returns null when
      // no route matches.
      return urlHelper.Action(
          action: actionName,
          controller: controllerName,
          values: routeValues,
          protocol: context.Request.Scheme);
    }

    /// <summary>
    /// Builds a self-closing param tag with HTML-encoded attributes; for example, ("a", "x&amp;y")
    /// gives &lt;param name="a" value="x&amp;amp;y" /&gt;.
    /// </summary>
    public static string ParamMaker(string name, string value)
    {
      TagBuilder tag = new TagBuilder("param");
      tag.MergeAttribute("name", name);
      tag.MergeAttribute("value", value);
      tag.TagRenderMode = TagRenderMode.SelfClosing;
      using (StringWriter writer = new StringWriter())
      {
        tag.WriteTo(writer, System.Text.Encodings.Web.HtmlEncoder.Default);
        return writer.ToString();
      }
    }

    /// <summary>
    /// Gets the application's absolute url including the root directory path path of the '/' relative (no '/..') virtual path specified by fileUrl.
    /// </summary>
    /// <param name="fileUrl">Url to a file or subdirectory which is a valid '/' relative virtual URL path (not starting with/containing a '/..'). Character check not implemented. Ends with / or file name.</param>
    /// <returns>Application root path including the specified relative virtual file path.</returns>
    /// <example><code>
    /// JSFilesUrl = WebHelper.GetAbsoluteUrl("~/Content/js") - will result in the current applictaion path plus virtual Content/js path, e.g. http://server:1234/MyApp/Content/js/
    ///StylesFilesUrl = WebHelper.GetAbsoluteUrl("~/Content/Styles.css"), any URL with a file name (and extension is allowed) 
    /// </code></example>
    public static string GetAbsoluteUrl(HttpContext httpContext, string fileUrl)
    {
      UrlHelper urlHelper = new UrlHelper(new ActionContext(httpContext, new RouteData(), new ActionDescriptor()));
      // A slash is appended to a directory path, so "~/Content/js" under "/MyApp" becomes
      // "/MyApp/Content/js/"; a path with a file name or an ending slash stays as it is.
      string virtualPathUrl = urlHelper.Content(fileUrl);
      if (!virtualPathUrl.EndsWith("/") && !Path.HasExtension(virtualPathUrl))
      {
        virtualPathUrl += "/";
      }
      return GetServerAdress(httpContext, false).TrimEnd('/') + virtualPathUrl;
    }

    /// <summary>
    /// Gets the the server name and port (host), and, optionaly, directory virtual path (<paramref name="includeVirtualDirectory"/>).
    /// </summary>
    public static string GetServerAdress(HttpContext context, bool includeVirtualDirectory = false)
    {
      // The full request URL is rebuilt so Uri can parse out host, port and scheme.
      string fullUrl = $"{context.Request.Scheme}://{context.Request.Host}{context.Request.Path}{Uri.UnescapeDataString(context.Request.QueryString.ToString())}";
      Uri uri = new Uri(fullUrl);

      // fix for X-Forward (no good solution to distinguish backend and browser client url otherwise)
      string forwardedHost = context.Request.Headers["X-Forwarded-Host"];
      string forwardedProto = context.Request.Headers["X-Forwarded-Proto"];
      // A missing header converts from StringValues to null, so only headers actually present
      // override host or scheme.
      if (forwardedHost != null || forwardedProto != null)
      {
        UriBuilder ub = new UriBuilder(uri);
        if (forwardedHost != null)
        {
          // The first host of a proxy list is the one the browser asked for; it may carry a port.
          HostString host = new HostString(forwardedHost.Split(',')[0].Trim());
          ub.Host = host.Host;
          if (host.Port.HasValue)
          {
            ub.Port = host.Port.Value;
          }
        }
        if (forwardedProto != null)
        {
          if (ub.Scheme == "http" && ub.Port == 80 && forwardedProto == "https")
          {
            ub.Port = 443;
          }
          ub.Scheme = forwardedProto;
        }
        uri = ub.Uri;
      }

      if (includeVirtualDirectory)
      {
        // The authority keeps any non-default port, and the application path ends with exactly one
        // slash.
        return uri.GetLeftPart(UriPartial.Authority) + evrilix.Reporting.Web.Extensions.GetApplicationPath(context.Request).TrimEnd('/') + "/";
      }
      else
      {
        return $"{uri.Scheme}://{uri.Host}" + (uri.Port == 80 || uri.Port == 443 ? String.Empty : ":" + uri.Port) + "/";
      }
    }

    /// <summary>
    /// Built lazily on first use. It accepts only hyphenated 8-4-4-4-12 hex groups, in either case,
    /// with no braces.
    /// </summary>
    private static Regex ValidGuid
    {
      get
      {
        if (_validGuid == null)
        {
          _validGuid = new Regex("^[a-f0-9]{8}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{4}-[a-f0-9]{12}$", RegexOptions.IgnoreCase);
        }
        return _validGuid;
      }
    }
    static Regex _validGuid;

    public static bool IsValidGuid(string guid)
    {
      // Null and empty strings are rejected before the regex runs.
      if (string.IsNullOrEmpty(guid))
      {
        return false;
      }
      return ValidGuid.IsMatch(guid);
    }

    public static string PathCombine(params string[] paths)
    {
      // GetFullPath resolves ".." segments and roots a relative result at the current directory. A
      // later rooted segment makes Path.Combine discard the earlier ones.
      return Path.GetFullPath(Path.Combine(paths));
    }
  }
}
