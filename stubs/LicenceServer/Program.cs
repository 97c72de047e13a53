// Stand-in for the licence server, which can't be had here: a SignalR hub at /licence that always
// refuses. Not a licence server; it grants nothing.
using LordeTec;
using Microsoft.AspNetCore.SignalR;

LicenceServer.Build(args).Run();

public class LicenceHub : Hub
{
    public Task OnValidationRequest(RegistrationData data)
    {
        Console.WriteLine($"Validation request: {data.companyName}, {data.productName}, {data.hardwareId}");
        return Clients.Caller.SendAsync("OnValidationResponse", false);
    }
}

public static class LicenceServer
{
    // Listens where --urls says.
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddSignalR();
        var app = builder.Build();
        app.MapHub<LicenceHub>("/licence");
        return app;
    }
}
