/*
 * Reads a server address, a company name and a product name from the game mode's string
 * properties. Starts a licence validation client with those values. Writes the client's replies
 * back into the game mode's "isValid" and "serverAvailable" booleans. OnExecuteStart must run
 * first, because it creates the client that OnExecuteSendValidationData and OnExecuteStop use. The
 * client is created only once, so later start calls skip creating and subscribing again.
 */
using System;

namespace UnrealCLR;

public class LicenceValidation : IScript
{
    LordeTec.LicenceValidationClient _client = null;


    string _url, _companyName, _productName;
    UnrealEngine.Framework.GameModeBase _mode;

    public void OnBeginPlay()
    {
    }
    public async void OnExecuteStart()
    {
        _mode = UnrealEngine.Framework.World.GetGameMode();
        if (_mode != null)
        {
            // Each GetString call fills the field passed by ref, and these three fields are later
            // handed to StartAsync.
            UnrealEngine.Framework.Assert.IsTrue(_mode.GetString("url", ref _url));
            UnrealEngine.Framework.Assert.IsTrue(_mode.GetString("companyName", ref _companyName));
            UnrealEngine.Framework.Assert.IsTrue(_mode.GetString("productName", ref _productName));
		}
		else 
			UnrealEngine.Framework.Debug.Log(UnrealEngine.Framework.LogLevel.Warning, "нет такого");
		if (_client == null)
		{
			_client = new LordeTec.LicenceValidationClient();

			#region subscribing
			_client.OnValdidationResponse += (bool resault) =>
			{
				// A reply that arrives after the game mode is no longer spawned is dropped and not
				// written to it.
				if (!_mode.IsSpawned)
					return;

				UnrealEngine.Framework.Debug.Log(UnrealEngine.Framework.LogLevel.Warning, $"Состояние лицензии: {resault}");
				UnrealEngine.Framework.Assert.IsTrue(_mode.SetBool("isValid", resault));
			};

			_client.OnConnectionClosed += (string exception) =>
			{
				UnrealEngine.Framework.Debug.Log(UnrealEngine.Framework.LogLevel.Error, exception);
				UnrealEngine.Framework.Assert.IsTrue(_mode.SetBool("serverAvailable", false));
				// A closed connection marks the server unavailable first, then stops the client.
				OnExecuteStop();
			};
			#endregion

			try
			{
				// Start failures are logged here rather than escaping the async void method.
				await _client.StartAsync(_url, _companyName, _productName);
            }
			catch (Exception ex) { UnrealEngine.Framework.Debug.Log(UnrealEngine.Framework.LogLevel.Error, ex.Message); }
        }
    }
    public async void OnExecuteSendValidationData()
    {
        await _client.SendValidationData();
    }
    public async void OnExecuteStop()
    {
        await _client.StopAsync();
    }

    public void OnEndPlay()
    {
    }

    public void OnTick(float deltaTime)
    {

    }
}
