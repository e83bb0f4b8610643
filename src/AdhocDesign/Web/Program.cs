using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;

namespace evrilix.Reporting.AdhocDesign.Web
{
  /// <summary>
  /// Starts the web host of the Ad-hoc Web Designer.
  /// </summary>
  public class Program
  {
    public static void Main(string[] args)
    {
      CreateHostBuilder(args).Build().Run();
    }

    /// <summary>
    /// The host that Main runs; the tests start the same one.
    /// </summary>
    public static IHostBuilder CreateHostBuilder(string[] args)
    {
      return Host.CreateDefaultBuilder(args)
        .ConfigureWebHostDefaults(webBuilder => webBuilder.UseStartup<Startup>());
    }
  }
}
