using LordeTec;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Tests;

/// <summary>
/// Starts the licence server stand-in on a free loopback port for each test.
/// </summary>
public class ServerTests : IAsyncLifetime
{
    protected WebApplication server;
    protected string url;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port, so test servers never clash.
        server = LicenceServer.Build(["--urls", "http://127.0.0.1:0"]);
        await server.StartAsync();
        // Urls is read after StartAsync because only then does it hold the bound port instead of
        // 0.
        url = server.Urls.First() + "/licence";
    }

    public async Task DisposeAsync() => await server.DisposeAsync();
}

public class ClientTests : ServerTests
{
    [Fact]
    public async Task ServerAnswersTheValidationRequest()
    {
        var client = new LicenceValidationClient();
        var answer = new TaskCompletionSource<bool>();
        client.OnValdidationResponse += answer.SetResult;
        await client.StartAsync(url, "Company", "Product");
        await client.SendValidationData();
        Assert.False(await answer.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        await client.StopAsync();
    }

    [Fact]
    public async Task StopClosesAndLaterSendsAreDropped()
    {
        var client = new LicenceValidationClient();
        var closed = new TaskCompletionSource<string>();
        var answered = false;
        client.OnConnectionClosed += closed.SetResult;
        client.OnValdidationResponse += _ => answered = true;
        await client.StartAsync(url, "Company", "Product");
        await client.StopAsync();
        Assert.Null(await closed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        await client.SendValidationData();
        await Task.Delay(500);
        Assert.False(answered);
    }

    [Fact]
    public async Task StartThrowsWhereNothingListens()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        // The port comes from a listener that is bound and then released, so nothing listens there
        // when the client connects.
        var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        await Assert.ThrowsAnyAsync<Exception>(() =>
            new LicenceValidationClient().StartAsync($"http://127.0.0.1:{port}/licence", "Company", "Product"));
    }
}
