/*
 * Connects to a SignalR hub and sends a licence validation request that pairs company and product
 * names with a device fingerprint built from MAC addresses, machine name, user name and OS
 * version. StartAsync must finish first, because it creates the connection, routes hub and
 * connection events to the public events, and starts the connection. SendValidationData and
 * StopAsync both use that connection. Server replies on "OnValidationResponse" are raised through
 * OnValdidationResponse.
 */
using DeviceId;
using DeviceId.Components;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;

namespace LordeTec
{
    public class LicenceValidationClient
    {
        private string _companyName;
        private string _productName;
        private string _hardwareId;

        private HubConnection _connection;

        public event Action<bool> OnValdidationResponse;
        public event Action<string> OnConnectionClosed;
        public event Action OnReconnected;

        public async Task StartAsync(string URL, string companyName, string productName)
        {
            _connection = new HubConnectionBuilder()
               .WithUrl(URL)
               .Build();

            _companyName = companyName;
            _productName = productName;

            _hardwareId = new DeviceIdBuilder()
                  .AddMacAddress(excludeWireless: false)
                  .AddMachineName()
                  .AddUserName()
                  .AddOsVersion()
                  .ToString();

            _connection.On<bool>("OnValidationResponse", (response)=>
            {
                OnValdidationResponse?.Invoke(response);
            });

            _connection.Closed += (exception) =>
            {
                // Message is null when the connection closed without an exception, such as after
                // StopAsync.
                OnConnectionClosed?.Invoke(exception?.Message);
                return Task.CompletedTask;
            };

            _connection.Reconnected += (id) =>
            {
                OnReconnected?.Invoke();
                return Task.CompletedTask;
            };

            await _connection.StartAsync();
        }

        public async Task SendValidationData()
        {
            // When not connected, the method returns silently, so no request is sent and no
            // response event follows.
            if (_connection.State != HubConnectionState.Connected) return;

            var validData = new RegistrationData()
            {
                companyName = _companyName,
                productName = _productName,
                hardwareId = new DeviceIdBuilder()
                  .AddMacAddress(excludeWireless: false)
                  .AddMachineName()
                  .AddUserName()
                  .AddOsVersion()
                  .ToString()
            };

            await _connection.SendAsync("OnValidationRequest", validData);
        }


        public async Task StopAsync()
        {
            await _connection.StopAsync();
        }
    }
}
