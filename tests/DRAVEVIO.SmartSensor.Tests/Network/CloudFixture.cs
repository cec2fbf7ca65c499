using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CloudService;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Network
{
    /// <summary>
    /// Starts the blob storage emulator (azurite, see the README) and the stand-in cloud server on
    /// free 127.0.0.1 ports, points the app's API URL and storage connection string at them, and
    /// wires the app's client as DependencyManager does: one ApiInvoker over the session store and
    /// the localization, with the logger, localization and connectivity manager that the client's
    /// classes take from DependencyService.
    /// </summary>
    public class CloudFixture : IAsyncLifetime
    {
        public const string UserName = "demo@example.com";
        public const string Password = "demo1234";
        public const string DeviceUid = "test-device";

        public WebApplication Server { get; private set; }
        public CloudState State => Server.Services.GetRequiredService<CloudState>();
        public TestSessionStore Session { get; } = new TestSessionStore();
        public TestConnectivity Connectivity { get; } = new TestConnectivity();
        public IApiInvoker Invoker { get; private set; }

        /// <summary>
        /// The emulator's own well-known account, the one its documentation gives.
        /// </summary>
        private const string StorageAccount = "AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        private Process _storage;

        public async Task InitializeAsync()
        {
            // The shell ends the emulator when its input closes, which it does when the tests end,
            // however they end.
            _storage = Process.Start(new ProcessStartInfo("sh", new[] { "-c", "command -v azurite-blob >/dev/null || exit 1; azurite-blob --silent --inMemoryPersistence --disableTelemetry --blobHost 127.0.0.1 --blobPort 0 & read _; kill $!" })
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            string line;
            while ((line = await _storage.StandardOutput.ReadLineAsync().WaitAsync(TimeSpan.FromMinutes(1))) != null && !line.Contains(" listens on "))
            {
            }
            if (line == null)
            {
                throw new InvalidOperationException("azurite-blob did not start: install it with npm (see the README).");
            }
            var blobEndpoint = line.Substring(line.IndexOf("http://", StringComparison.Ordinal)).Trim();
            Environment.SetEnvironmentVariable("DRAVEVIO_STORAGE_CONNECTION_STRING", $"DefaultEndpointsProtocol=http;{StorageAccount};BlobEndpoint={blobEndpoint}/devstoreaccount1;");

            Forms.Init();
            DependencyService.RegisterSingleton<ILogger>(new TestLogger());
            DependencyService.RegisterSingleton<ILocalization>(new TestLocalization());
            DependencyService.RegisterSingleton<IConnectivityManager>(Connectivity);

            Server = Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await Server.StartAsync();
            Environment.SetEnvironmentVariable("DRAVEVIO_API_URL", Server.Urls.First());

            Invoker = new ApiInvoker(Session, DependencyService.Get<ILocalization>());
            // The app's one HTTP client is built by the first call, with the session store of the
            // invoker made last before it: this one, so every call carries this store's token.
            await InvokeAsync(AuthApi.GetUTCTime());
        }

        public async Task DisposeAsync()
        {
            await Server.StopAsync();
            _storage.StandardInput.Close();
            await _storage.WaitForExitAsync();
        }

        /// <summary>
        /// Signs in as LoginUseCase does: the session goes to the session store on success.
        /// </summary>
        public async Task<ApiError> LoginAsync(string password = Password)
        {
            ApiError failure = null;
            await Invoker.InvokeAsync(AuthApi.Login(new DeviceLoginRequest { Username = UserName, Password = password, DeviceUid = DeviceUid })
                .OnSucces(response =>
                {
                    Session.EmailAddress = UserName;
                    Session.DeviceUid = DeviceUid;
                    Session.AuthSession = response;
                })
                .OnFailure(error => failure = error));
            return failure;
        }

        /// <summary>
        /// Runs a call and returns its result and the error its failure handler got, if any.
        /// </summary>
        public async Task<(T Result, ApiError Error)> InvokeAsync<T>(IApiCall<T> call)
        {
            ApiError failure = null;
            var result = await Invoker.InvokeAsync(call.OnFailure(error => failure = error));
            return (result, failure);
        }
    }

    [CollectionDefinition("Cloud")]
    public class CloudCollection : ICollectionFixture<CloudFixture>
    {
    }

    public class TestSessionStore : ISessionStore
    {
        private LoginResponse _authSession;

        public LoginResponse AuthSession
        {
            get => _authSession;
            set
            {
                _authSession = value;
                OnSessionChanged?.Invoke(value);
            }
        }

        public string EmailAddress { get; set; }
        public string DeviceUid { get; set; }
        public void ClearSession() => _authSession = null;
        public event SessionChangeEventHandler OnSessionChanged;
    }

    public class TestConnectivity : IConnectivityManager
    {
        public bool IsOnline { get; set; } = true;
        public bool IsNetworkAvailable() => IsOnline;
        public void SetNetworkAvailableListener(NetworkAvailableEventHandler callback) { }
    }

    public class TestLocalization : ILocalization
    {
        public string GetString(string key) => key;
        public string GetUserAgreementText() => null;
        public void ChangeLanguage(string languageCode) { }
    }

    public class TestLogger : ILogger
    {
        public void Log(string message, LogLevel logLevel = LogLevel.Debug, string callerClass = "", string callerMethod = "")
        {
        }

        public void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, string callerClass = "", string callerMethod = "")
        {
        }

        public Task SaveLogsAsync() => Task.CompletedTask;
        public Task<byte[]> GetZippedLogFileContentAsync() => Task.FromResult(new byte[0]);
        public Task<string> GetProtectedZippedLogFilePathAsync() => Task.FromResult<string>(null);
    }

    public class TestChangeLogListener : IChangeLogListener
    {
        public List<ChangeLog> ChangeLogs { get; } = new List<ChangeLog>();
        public void OnChangeLog(ChangeLog changeLog) => ChangeLogs.Add(changeLog);
    }
}
