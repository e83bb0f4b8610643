using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using evrilix.Reporting.AdhocDesign.Web;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace AdhocDesign.Web.Tests
{
  /// <summary>
  /// The program's own host, started once: Setup is process-wide and throws on a second call.
  /// </summary>
  public class HostFixture : WebApplicationFactory<Program>
  {
    public HostFixture()
    {
      Client = CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
    }

    public HttpClient Client { get; }

    /// <summary>
    /// Opens the start page and returns the designer URL that it redirects to.
    /// </summary>
    public async Task<string> OpenDesignerAsync()
    {
      HttpResponseMessage response = await Client.GetAsync("/");
      Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
      return response.Headers.Location.ToString();
    }
  }

  [CollectionDefinition("Host")]
  public class HostCollection : ICollectionFixture<HostFixture>
  {
  }
}
