/*
 * Configures the ASP.NET Core host that serves the Ad-hoc Designer. ConfigureServices registers
 * cookie policy, response caching, MVC, the HTTP context accessor and the designer services.
 * Configure then builds the request pipeline. Along the way it passes the container's IMemoryCache
 * and IHttpContextAccessor to static holders, which code outside dependency injection can read.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Mvc;
using evrilix.Reporting.AdhocDesign.SessionHandling;
using evrilix.Reporting.AdhocDesign.Web.Infrastructure;

namespace evrilix.Reporting.AdhocDesign.Web
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services)
        {
            services.Configure<CookiePolicyOptions>(options =>
            {
                // This lambda determines whether user consent for non-essential cookies is needed for a given request.
                options.CheckConsentNeeded = context => true;
                // A minimum of None makes the cookie policy middleware leave each cookie's own
                // SameSite value alone instead of raising it.
                options.MinimumSameSitePolicy = SameSiteMode.None;
            });

            services.AddResponseCaching();
            services.AddMvc();
            services.AddHttpContextAccessor();
            services.AddAdhocDesigner();
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Home/Error");
                app.UseHsts();
            }
            // This runs after the container is built, because it resolves these services from
            // app.ApplicationServices. MemoryCache.Default stays null until this call.
            MemoryCache.Configure(app.ApplicationServices.GetRequiredService<Microsoft.Extensions.Caching.Memory.IMemoryCache>());
            System.Web.HttpContext.Configure(app.ApplicationServices.GetRequiredService<IHttpContextAccessor>());

            app.UseHttpsRedirection();
            app.UseStaticFiles();
            app.UseCookiePolicy();
            app.UseResponseCaching();
            // UseAdhocDesigner sits between UseRouting and UseEndpoints, so the designer's routes
            // are in place when endpoints are matched.
            app.UseRouting();
            app.UseAdhocDesigner();
            app.UseEndpoints(endpoints => endpoints.MapControllerRoute("Default", "{controller=Home}/{action=Index}/{id?}"));
        }
    }
}
