/*
 * Exercises the designer's web layer through the shared host: the start page's redirect, the
 * rendered page and its links, bad or unknown ids, forwarded headers, absolute URLs, tooltip
 * encoding and client files. All tests in the Host collection share one HostFixture, so state such
 * as debug mode carries over between tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using evrilix.Reporting.AdhocDesign.Web;
using evrilix.Reporting.AdhocDesign.Web.Views;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace AdhocDesign.Web.Tests
{
  /// <summary>
  /// Joins the Host collection so xUnit hands this class the one HostFixture instead of starting
  /// another host, since Setup may run only once per process.
  /// </summary>
  [Collection("Host")]
  public class DesignerTests
  {
    private readonly HostFixture _host;

    public DesignerTests(HostFixture host)
    {
      _host = host;
    }

    [Fact]
    public async Task StartPageRedirectsToTheDesignerPageWithItsSession()
    {
      string designerUrl = await _host.OpenDesignerAsync();
      // The id must be 36 lowercase hex digits and hyphens, the 8-4-4-4-12 form that Guid.ToString
      // gives: 32 digits plus 4 hyphens.
      Match url = Regex.Match(designerUrl, "^http://localhost/SelratecAdhocDesigner/Designer\\?sessionId=([0-9a-f-]{36})$");
      Assert.True(url.Success, designerUrl);

      HttpResponseMessage response = await _host.Client.GetAsync(designerUrl);
      string page = await response.Content.ReadAsStringAsync();

      Assert.Equal(HttpStatusCode.OK, response.StatusCode);
      Assert.True(response.Headers.CacheControl.NoCache && response.Headers.CacheControl.NoStore);
      Assert.Contains("sessionId: '" + url.Groups[1].Value + "'", page);
      Assert.Contains("operationsUrl: '/SelratecAdhocDesigner'", page);
      // Operations use a site-relative path, while client files get an absolute URL built from the
      // request's scheme and host.
      Assert.Contains("staticContentUrl: 'http://localhost/AdhocEmbeddedResource/'", page);
      Assert.Contains("class=\"lblDesignerLogo\"", page);
      MatchCollection links = Regex.Matches(page, "(?:href|src)=\"([^\"]+)\"");
      // Each href or src found is fetched below and must return 200; fixing the count at three
      // makes an added or dropped link fail too.
      Assert.Equal(3, links.Count);
      foreach (Match link in links)
      {
        Assert.Equal(HttpStatusCode.OK, (await _host.Client.GetAsync(link.Groups[1].Value)).StatusCode);
      }
    }

    [Fact]
    public async Task DesignerRefusesABadIdAndAnUnknownOne()
    {
      HttpResponseMessage bad = await _host.Client.GetAsync("/SelratecAdhocDesigner/Designer?sessionId=not-a-guid");
      HttpResponseMessage unknown = await _host.Client.GetAsync("/SelratecAdhocDesigner/Designer?sessionId=" + Guid.NewGuid());

      // The malformed id fails the Guid check and gives 400 before any lookup; the well-formed but
      // unregistered one passes it and gives 404, because GetSession is called with a null
      // default.
      Assert.Equal(HttpStatusCode.BadRequest, bad.StatusCode);
      Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
    }

    [Fact]
    public async Task ForwardedHostAndProtoChangeTheStaticFilesUrl()
    {
      HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, await _host.OpenDesignerAsync());
      request.Headers.Add("X-Forwarded-Host", "127.0.0.1");
      request.Headers.Add("X-Forwarded-Proto", "https");

      string page = await (await _host.Client.SendAsync(request)).Content.ReadAsStringAsync();

      // With both headers forwarded, the test expects their host and scheme to replace the
      // request's own.
      Assert.Contains("staticContentUrl: 'https://127.0.0.1/AdhocEmbeddedResource/'", page);

      // A new message is built because HttpClient refuses to send the same HttpRequestMessage
      // twice.
      request = new HttpRequestMessage(HttpMethod.Get, request.RequestUri);
      request.Headers.Add("X-Forwarded-Host", "localhost:8080, 127.0.0.1");
      page = await (await _host.Client.SendAsync(request)).Content.ReadAsStringAsync();

      // From a list of hosts the first, with its port, is expected; without a forwarded proto the
      // scheme stays http.
      Assert.Contains("staticContentUrl: 'http://localhost:8080/AdhocEmbeddedResource/'", page);
    }

    [Fact]
    public void AbsoluteUrlEndsWithOneSlashOnlyForADirectory()
    {
      DefaultHttpContext context = new DefaultHttpContext();
      context.Request.Scheme = "http";
      context.Request.Host = new HostString("localhost");
      context.Request.PathBase = "/MyApp";

      // The PathBase /MyApp follows the host; a path without an extension ends in exactly one
      // slash whether or not it had one, while a file name gets none.
      Assert.Equal("http://localhost/MyApp/Content/js/", WebHelper.GetAbsoluteUrl(context, "~/Content/js"));
      Assert.Equal("http://localhost/MyApp/Content/js/", WebHelper.GetAbsoluteUrl(context, "~/Content/js/"));
      Assert.Equal("http://localhost/MyApp/Content/Styles.css", WebHelper.GetAbsoluteUrl(context, "~/Content/Styles.css"));
    }

    [Fact]
    public void LinkButtonTooltipStaysInsideItsAttribute()
    {
      using IServiceScope scope = _host.Services.CreateScope();
      IHtmlHelper html = scope.ServiceProvider.GetRequiredService<IHtmlHelper>();

      string link = html.JqmLinkButton("Save", "#", tooltipText: "Don't <b>").ToString();

      // The apostrophe and angle brackets are encoded, so the tooltip can't close the
      // single-quoted title attribute or open a tag.
      Assert.Contains(" title='Don&#x27;t &lt;b&gt;'>Save</a>", link);
    }

    /// <summary>
    /// Debug mode can't be switched off in a process, so the embedded files are checked first.
    /// </summary>
    [Fact]
    public async Task ClientFilesAreEmbeddedUntilDebugModeServesThemFromDisk()
    {
      HttpResponseMessage css = await _host.Client.GetAsync("/AdhocEmbeddedResource/css/designer.css");
      Assert.Equal(HttpStatusCode.OK, css.StatusCode);
      Assert.Equal("text/css", css.Content.Headers.ContentType.MediaType);
      // A one-day MaxAge comes only from the embedded branch, which shows that debug mode is still
      // off.
      Assert.Equal(TimeSpan.FromDays(1), css.Headers.CacheControl.MaxAge);
      Assert.Contains(".lblDesignerLogo", await css.Content.ReadAsStringAsync());

      string contentRoot = _host.Services.GetRequiredService<IWebHostEnvironment>().ContentRootPath;
      string name = "debug-" + Guid.NewGuid() + ".txt";
      // The file goes where the debug branch looks, the Client folder beside the controller's
      // source, which this path expects under the content root; the Guid name keeps it from
      // matching an embedded file.
      string onDisk = Path.Combine(contentRoot, "AdhocDesign", "Web", "Client", name);
      File.WriteAllText(onDisk, "from the source tree");
      try
      {
        Assert.Equal(HttpStatusCode.NotFound, (await _host.Client.GetAsync("/AdhocEmbeddedResource/" + name)).StatusCode);

        AdhocWebDesigner.StartDebugMode();
        HttpResponseMessage fromDisk = await _host.Client.GetAsync("/AdhocEmbeddedResource/" + name);

        Assert.Equal(HttpStatusCode.OK, fromDisk.StatusCode);
        Assert.Equal("text/plain", fromDisk.Content.Headers.ContentType.MediaType);
        Assert.Equal("from the source tree", await fromDisk.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, (await _host.Client.GetAsync("/AdhocEmbeddedResource/missing.js")).StatusCode);
      }
      finally
      {
        File.Delete(onDisk);
      }
    }
  }
}
