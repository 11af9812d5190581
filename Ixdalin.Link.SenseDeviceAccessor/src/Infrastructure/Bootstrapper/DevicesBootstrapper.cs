/*
 * Registers the device accessors and token service with dependency injection, then pushes settings
 * into the static RestServiceFactory. SetUpDeviceManagerServices has to run during service
 * registration before either SetDeviceManagerConfiguration overload, because both read the
 * SenseDeviceServiceSettings options it binds, and the application overload also resolves the
 * ITokenService it registers. Each overload builds two API configurations, stored under the Data
 * and Mylio keys, that share the key, version and language and differ only in URL suffix. It then
 * hands the factory a token callback and a logger.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Ixdalin.Link.SenseDeviceAccessor.Contracts.Abstractions;
using Ixdalin.Link.SenseDeviceAccessor.Infrastructure.Configurations;
using Ixdalin.Link.SenseDeviceAccessor.Infrastructure.TokenService;
using Ixdalin.Link.SenseDeviceAccessor.Service;
using Ixdalin.Mobile.Sdk.Core.Api;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.IotData.Services;

namespace Ixdalin.Link.SenseDeviceAccessor.Infrastructure.Bootstrapper;

public static class DevicesBootstrapper
{
    /// <summary>
    /// Registers the device manager configuration.
    /// </summary>
    /// <param name="services">The services.</param>
    /// <param name="configuration">The configuration.</param>
    public static void SetUpDeviceManagerServices(this IServiceCollection services,
        IConfiguration configuration)
    {
        // BlazorTokenService depends on IHttpContextAccessor to read the current user's claims, so
        // the accessor must be registered here.
        services.AddHttpContextAccessor();
        services.AddScoped<IDeviceService, DeviceService>();
        // Transient, so every resolution builds a new token service and a new accessor instance.
        services.AddTransient<ITokenService, BlazorTokenService>();
        services.AddTransient<IMyLioAccessor, MyLioAccessor>();
        services.AddTransient<ILocalDeviceAccessor, LocalDeviceAccessor>();
        // One TraceLogger is shared by the whole application, and the configuration methods hand
        // that same instance to RestServiceFactory.
        services.AddSingleton<ILogger, TraceLogger>();
        // Binds the section by property name; both configuration methods read the result through
        // IOptions.
        services.Configure<SenseDeviceServiceSettings>(configuration.GetSection("SenseDeviceServiceSettings"));
        
    }


    /// <summary>
    /// Sets the device manager configurations.
    /// </summary>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="tokenService">The token service.</param>
    public static void SetDeviceManagerConfiguration(this IServiceProvider serviceProvider,
        ITokenService tokenService)
    {
        // Requires the options registered by SetUpDeviceManagerServices; without them setting is
        // null and the property reads below throw NullReferenceException.
        var setting = serviceProvider.GetService<IOptions<SenseDeviceServiceSettings>>()?.Value;

        // The URL is the configured base, a slash, then the Data constant, which is also the key
        // the configuration is registered under.
        var apiConfiguration = new ApiConfiguration
        {
            Url = $"{setting.ApiConfigurationUrl}/{ApiConfigurationConstants.Data}",
            Key = setting.ApiConfigurationKey,
            Version = setting.ApiConfigurationVersion,
            Language = setting.ApiConfigurationLanguage
        };
        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Data, apiConfiguration);
        
        // Only the URL suffix and the registration key differ from the Data configuration.
        var apiConfigurationForMyLio = new ApiConfiguration
        {
            Url = $"{setting.ApiConfigurationUrl}/{ApiConfigurationConstants.Mylio}",
            Key = setting.ApiConfigurationKey,
            Version = setting.ApiConfigurationVersion,
            Language = setting.ApiConfigurationLanguage
        };
        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Mylio, apiConfigurationForMyLio);
        // Passes the method itself rather than a token, so no token is read at this point.
        RestServiceFactory.SetTokenCallback(tokenService.GetToken);
        // Resolved from the provider passed in; it is null if ILogger was not registered.
        RestServiceFactory.SetLogger(serviceProvider.GetService<ILogger>());
    }


    /// <summary>
    /// Sets the device manager configurations.
    /// </summary>
    /// <param name="app">The application.</param>
    public static void SetDeviceManagerConfiguration(this IApplicationBuilder app)
    {
        // Services are resolved from a new scope that is disposed when the method returns, yet the
        // token service bound below outlives it as the factory's callback target.
        using var scope = app.ApplicationServices.GetRequiredService<IServiceScopeFactory>().CreateScope();
        var setting = scope.ServiceProvider.GetService<IOptions<SenseDeviceServiceSettings>>()?.Value;
        // This is null if ITokenService is not registered, and the callback setup below then
        // throws.
        var tokenService = scope.ServiceProvider.GetService<ITokenService>();
        // Built exactly as in the IServiceProvider overload.
        var apiConfiguration = new ApiConfiguration
        {
            Url = $"{setting.ApiConfigurationUrl}/{ApiConfigurationConstants.Data}",
            Key = setting.ApiConfigurationKey,
            Version = setting.ApiConfigurationVersion,
            Language = setting.ApiConfigurationLanguage
        };
        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Data, apiConfiguration);
        
        var apiConfigurationForMyLio = new ApiConfiguration
        {
            Url = $"{setting.ApiConfigurationUrl}/{ApiConfigurationConstants.Mylio}",
            Key = setting.ApiConfigurationKey,
            Version = setting.ApiConfigurationVersion,
            Language = setting.ApiConfigurationLanguage
        };
        RestServiceFactory.AddConfiguration(ApiConfigurationConstants.Mylio, apiConfigurationForMyLio);
        
        RestServiceFactory.SetTokenCallback(tokenService.GetToken);
        RestServiceFactory.SetLogger(scope.ServiceProvider.GetService<ILogger>());
    }
}
