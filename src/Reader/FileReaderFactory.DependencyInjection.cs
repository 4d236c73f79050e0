using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace SolneNo.Web.Files.Reader
{
    /// <summary>
    /// <inheritdoc cref="IFileReaderFactory"/>
    /// </summary>
    public static class FileReaderFactoryDependencyInjectionExtensions
    {
        /// <summary>
        /// Registers a new custom configuration. Applied to the file reader service if "Create" is called with the given name.
        /// </summary>
        /// <param name="services">DI container</param>
        /// <param name="name">Identifier for the configuration lambda to register</param>
        /// <param name="configureReader">Configuration lambda</param>
        /// <returns>DI container</returns>
        /// <exception cref="ArgumentNullException"><paramref name="services"/>, <paramref name="name"/> or <paramref name="configureReader"/> is <see langword="null"/></exception>
        public static IServiceCollection AddFileReader(this IServiceCollection services, string name, Action<IFileReaderService> configureReader)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));
            ArgumentNullException.ThrowIfNull(name, nameof(name));
            ArgumentNullException.ThrowIfNull(configureReader, nameof(configureReader));

            // Ensures the manager singleton exists before it is searched for below. On repeated
            // calls TryAddSingleton keeps the first registration.
            services.AddFileReader();

            // The lambda can only be attached when the manager was registered as an instance. A
            // type or factory registration leaves ImplementationInstance null, and the lambda is
            // skipped.
            var existingService = services.FirstOrDefault(x => x.ServiceType == typeof(FileReaderConfigurationManager));
            if (existingService?.ImplementationInstance is FileReaderConfigurationManager existingManager)
            {
                // A duplicate name keeps the earlier lambda and ignores this one.
                existingManager.TryAdd(name, configureReader);
            }

            return services;
        }

        /// <summary>
        /// Adds the default service configuration to the services collection.
        /// </summary>
        /// <param name="services">DI container</param>
        /// <returns>DI container</returns>
        /// <exception cref="ArgumentNullException"><paramref name="services"/> is <see langword="null"/></exception>
        public static IServiceCollection AddFileReader(this IServiceCollection services)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));

            var configManager = new FileReaderConfigurationManager();
            
            // The manager created above is used only if none is registered yet. Otherwise it is
            // thrown away.
            services.TryAddSingleton(configManager);
            services.TryAddSingleton<IFileReaderFactory, FileReaderFactory>();

            return services;
        }
    }
}
