/*
 * Keeps a static registry of named API configurations, together with a shared token callback,
 * logger and event aggregator, and builds Refit clients from them. CreateService wraps a
 * configuration in the authenticated handler and CreateUnAuthenticatedService wraps it in one that
 * sends no token. Either handler is wrapped in a logging handler when the configuration asks for
 * it, then placed in an HttpClient whose base address is the configuration's Url. The setters and
 * AddConfiguration have to run before a service is created, because each handler captures the
 * current token callback, aggregator and logger when it is built.
 */
using Prism.Events;
using Refit;
using Ixdalin.Mobile.Sdk.Core.Logging;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixdalin.Mobile.Sdk.Core.Api
{
    public static class RestServiceFactory
    {
        /// <summary>
        /// Used by every authenticated client created after it is set; if it is still null, the
        /// authenticated handler's constructor throws.
        /// </summary>
        private static Func<Task<string>> _getToken;
        private static ILogger _logger;
        private static IEventAggregator _eventAggregator;
        /// <summary>
        /// Keys compare exactly. The stored ApiConfiguration objects are passed to the handlers
        /// themselves, so later changes to them reach clients that already exist.
        /// </summary>
        private static readonly Dictionary<string, ApiConfiguration> Configurations =
            new Dictionary<string, ApiConfiguration>();

        public static void AddConfiguration(string configurationName, ApiConfiguration configuration)
        {
            // A whitespace-only name is rejected the same way as null. Adding an existing name
            // replaces its configuration without warning.
            if (string.IsNullOrWhiteSpace(configurationName))
            {
                throw new ArgumentNullException(nameof(configurationName));
            }

            Configurations[configurationName] = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public static ApiConfiguration GetConfiguration(string configurationName)
        {
            // Returns null for an unknown name instead of throwing; a null name makes the
            // dictionary throw.
            Configurations.TryGetValue(configurationName, out var selectedConfiguration);
            return selectedConfiguration;
        }

        public static void ChangeLanguage(string language)
        {
            // The names are copied into a list first, so the loop iterates the copy while it
            // assigns back into the dictionary.
            var configurationNames = GetApiConfigurationNames();

            foreach (var configurationName in configurationNames)
            {
                var configuration = Configurations[configurationName];
                // Every configuration gets the new language and the one-shot no-cache flag. Of the
                // two handlers, only the unauthenticated one reads and clears that flag, and it
                // sends the no-cache headers on its next request.
                configuration.Language = language;
                configuration.AddOneTimeNoCacheHeaders = true;
                Configurations[configurationName] = configuration;
            }
        }

        public static void RemoveConfiguration(string configurationName)
        {
            // An unknown name is ignored.
            if (Configurations.ContainsKey(configurationName))
            {
                Configurations.Remove(configurationName);
            }
        }

        public static void SetTokenCallback(Func<Task<string>> getToken)
        {
            _getToken = getToken;
        }

        public static void SetLogger(ILogger logger)
        {
            _logger = logger;
        }

        public static void SetEventAggregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public static T CreateService<T>(string configurationName, RefitSettings refitSettings = null) where T : class
        {
            if (!Configurations.ContainsKey(configurationName))
            {
                throw new ArgumentException("Incorrect API configuration: " + configurationName);
            }

            var selectedConfiguration = Configurations[configurationName];
            // The handler holds this configuration object by reference, so ChangeLanguage also
            // changes clients created earlier.
            var handler = new AuthenticatedHttpClientHandler(selectedConfiguration, _getToken, _eventAggregator);

            HttpMessageHandler innerHandler = handler;
            // The logging handler wraps the one that adds headers, so its request trace is written
            // before the language, key, version and token headers are added.
            if (selectedConfiguration.EnableLogging)
            {
                innerHandler = new HttpLoggingHandler(_logger, handler);
            }

            // Url must be an absolute URI or the Uri constructor throws. Each call builds a new
            // HttpClient and a new handler chain.
            var client = new HttpClient(innerHandler) { BaseAddress = new Uri(selectedConfiguration.Url) };
            return refitSettings != null ?
                RestService.For<T>(client, refitSettings) :
                RestService.For<T>(client);
        }

        /// <summary>
        /// Works like CreateService but sends no token and publishes no 401 event. Its handler is
        /// the one that honours AddOneTimeNoCacheHeaders.
        /// </summary>
        public static T CreateUnAuthenticatedService<T>(string configurationName, RefitSettings refitSettings = null) where T : class
        {
            if (!Configurations.ContainsKey(configurationName))
            {
                throw new ArgumentException("Incorrect API configuration: " + configurationName);
            }

            var selectedConfiguration = Configurations[configurationName];
            var handler = new UnAuthenticatedHttpClientHandler(selectedConfiguration);

            HttpMessageHandler innerHandler = handler;
            if (selectedConfiguration.EnableLogging)
            {
                innerHandler = new HttpLoggingHandler(_logger, handler);
            }

            var client = new HttpClient(innerHandler) { BaseAddress = new Uri(selectedConfiguration.Url) };
            return refitSettings != null ?
                RestService.For<T>(client, refitSettings) :
                RestService.For<T>(client);
        }

        private static List<string> GetApiConfigurationNames()
        {
            var configurationNames = new List<string>();

            foreach (var configuration in Configurations)
            {
                configurationNames.Add(configuration.Key);
            }

            return configurationNames;
        }
    }
}
