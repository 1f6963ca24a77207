/*
 * Stand-in for the game's server http://apps.example, on loopback. The game reaches it through the
 * standard http_proxy setting. POST action=activate is a licence check and always refuses;
 * POST action=check_version answers with the latest version, a setting; a GET is answered plainly.
 */
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class AppsServer
{
    public static WebApplication Start(string url, string latest)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.MapGet("/", () => "ok");
        app.MapPost("/", async (HttpRequest request) => (string)(await request.ReadFormAsync())["action"] switch
        {
            "activate" => Results.Json(new { status = false, error = 1 }),
            "check_version" => Results.Text("selvefen:::" + latest),
            _ => Results.BadRequest()
        });
        app.Urls.Add(url);
        app.StartAsync().Wait();
        return app;
    }

    public static void Main(string[] args)
    {
        var url = args.Length > 0 ? args[0] : "http://127.0.0.1:8765";
        var app = Start(url, args.Length > 1 ? args[1] : "1.1");
        System.Console.WriteLine("apps.example stand-in on " + app.Urls.First());
        app.WaitForShutdown();
    }
}
