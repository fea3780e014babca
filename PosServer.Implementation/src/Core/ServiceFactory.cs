using Get.Component.JsonRpc.Handler;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PosServer.Data.Interfaces.Handlers;
using PosServer.Data.Interfaces.Helpers;
using PosServer.Data.Interfaces.Services;
using PosServer.FileManager;
using PosServer.FileManager.Interfaces;
using PosServer.Implementation.Handlers;
using PosServer.Implementation.Helpers;
using PosServer.Implementation.Services;
using PosServer.Implementation.Timers;
using PosServer.Implementation.WS.Methods;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PosServer.Implementation.Core
{
    public static class ServiceFactory
    {
        private static IServiceProvider _serviceProvider;

        /// <summary>
        /// Builds the container, then starts every registered hosted service without waiting for
        /// any of them to finish starting.
        /// </summary>
        public static void Initialize()
        {
            var services = new ServiceCollection();
            // Writes the log and database paths to the console before any service exists, so they
            // show up even if a later registration fails.
            Console.WriteLine(CoreData.LogsFullName);
            Console.WriteLine(CoreData.DbFullName);

            // Register services and other dependencies
            services.AddSingleton<ILogService, LogService>();
            services.AddSingleton<IUiService, UiService>();
            services.AddSingleton<IFileManagerService, FileManagerService>();
            // Repository and websocket handler are transient, so every resolve returns a new
            // instance; everything else is shared for the process.
            services.AddTransient<IRepositoryService, RepositoryService>();
            services.AddSingleton<IPrinterService, PrinterService>();
            services.AddSingleton<IMainHandler, MainHandler>();
            services.AddSingleton<IMainHelper, MainHelper>();
            services.AddSingleton<IMenuHelper, MenuHelper>();
            services.AddSingleton<IServerConnectionHelper, ServerConnectionHelper>();
            services.AddSingleton<IServerConnectionService, ServerConnectionService>();
            services.AddSingleton<IServerNotificationsHandler, SignalRHandler>();
            services.AddTransient<IWebSocketHandler, WebsocketHandler>();
            services.AddSingleton<IOperatingSystemHelper, OperatingSystemHelper>();
            services.AddSingleton<IDictionariesUpdateService, CatalogsUpdateService>();
            services.AddSingleton<IDownloadService, DownloadService>();
            // The handler is built here and registered as a ready instance, so the container never
            // creates it and only TerminalRpc is passed as an RPC method type.
            services.AddSingleton<JsonRpcHandler>(new JsonRpcHandler(new List<Type>() { typeof(TerminalRpc) }));
            // Hosted services are only collected here; without the StartHostedServices call below
            // none of them would run, since no host starts them.
            services.AddHostedService<CatalogsUpdateTimer>();
            services.AddHostedService<SignalRService>();
            services.AddHostedService<ResendDocumentsTimer>();

            // The provider is stored before the services start, so a hosted service that calls
            // ResolveService while starting finds the container set.
            _serviceProvider = services.BuildServiceProvider();
            // Start the hosted services
            StartHostedServices(_serviceProvider, CancellationToken.None);
        }

        private static void StartHostedServices(IServiceProvider serviceProvider, CancellationToken token)
        {
            // Start each hosted service in the background
            foreach (var service in serviceProvider.GetServices<IHostedService>())
            {
                // Each StartAsync runs on the thread pool and is not awaited, so start order is not
                // fixed; an exception from a start is logged.
                Task.Run(() => service.StartAsync(token), token).ContinueWith(start =>
                    serviceProvider.GetService<ILogService>()?.Error(start.Exception), TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        /// <summary>
        /// Initializes the service provider.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public static void Initialize(IServiceProvider serviceProvider)
        {
            // Replaces any provider set earlier and starts no hosted services; the caller owns
            // that provider's lifetime.
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Gets an instance of the specified service type.
        /// </summary>
        /// <typeparam name="T">The type of service.</typeparam>
        /// <returns>An instance of the specified service type.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown when the DI container has not been initialized.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when the service is not registered.</exception>
        public static T ResolveService<T>()
        {
            if (_serviceProvider == null)
            {
                throw new InvalidOperationException("DI container has not been initialized. Call ServiceFactory.Initialize before using it.");
            }

            // GetService returns null for an unregistered type, and that null is turned into the
            // exception below.
            var service = _serviceProvider.GetService<T>();
            return service ?? throw new InvalidOperationException($"Service {typeof(T).Name} not registered");
        }

        /// <summary>
        /// Disposes the service provider.
        /// </summary>
        public static void Dispose()
        {
            // After this call the field still holds the disposed provider, so ResolveService no
            // longer throws the "not initialized" error.
            if (_serviceProvider is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
