// Stands in for the iBemsServices REST backend (api/, OpenAPIs/, dispApi/) on loopback, with an in-memory store seeded from data.json.
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace jalvoVan.Backend
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var app = Create(args);
            app.Start();
            Console.WriteLine($"Backend listening on {BaseAddress(app)}");
            app.WaitForShutdown();
        }

        // Port: appsettings.json "Port", then environment JALVOVAN_BACKEND_PORT, then --port N (0 = any free port).
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Configuration.AddEnvironmentVariables("JALVOVAN_BACKEND_").AddCommandLine(args);
            int port = builder.Configuration.GetValue("Port", 0);
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "data.json"), TimeSpan.FromMinutes(builder.Configuration.GetValue("TokenLifetimeMinutes", 60)));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                var path = context.Request.Path;
                if ((path.StartsWithSegments("/iBemsServices/api") || path.StartsWithSegments("/iBemsServices/dispApi"))
                    && !store.IsValidToken(context.Request.Headers.Authorization.ToString()))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await next();
            });
            Login.Map(app, store);
            Home.Map(app, store);
            App.Map(app, store);
            MapsAndFacility.Map(app, store);
            FoodAndEntertainment.Map(app, store);
            ParkAndRide.Map(app, store);
            ParkAndRide2.Map(app, store);
            Bulletin.Map(app, store);
            Groups.Map(app, store);
            Services.Map(app, store);
            PubNub.Map(app, store);
            return app;
        }

        public static string BaseAddress(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/') + "/";
    }
}
