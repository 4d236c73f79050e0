using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace SolneNo.Web.Files.Writer
{
    /// <summary>
    /// <inheritdoc cref="IFileWriterFactory"/>
    /// </summary>
    public static class FileWriterFactoryDependencyInjectionExtensions
    {
        /// <summary>
        /// Registers a new custom configuration. Applied to the file writer service if "Create" is called with the given name.
        /// </summary>
        /// <param name="services">DI container</param>
        /// <param name="name">Identifier for the configuration lambda to register</param>
        /// <param name="configureWriter">Configuration lambda</param>
        /// <returns>DI container</returns>
        /// <exception cref="ArgumentNullException"><paramref name="services"/>, <paramref name="name"/> or <paramref name="configureWriter"/> is <see langword="null"/></exception>
        public static IServiceCollection AddFileWriter(this IServiceCollection services, string name, Action<IFileWriterService> configureWriter)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));
            ArgumentNullException.ThrowIfNull(name, nameof(name));
            ArgumentNullException.ThrowIfNull(configureWriter, nameof(configureWriter));

            // Guarantees the manager singleton is registered before the lookup below. Repeated
            // calls leave the first registration untouched.
            services.AddFileWriter();

            // The lambda is attached only when the manager is registered as an instance. Type or
            // factory registrations have no ImplementationInstance, so the lambda is then skipped.
            var existingService = services.FirstOrDefault(x => x.ServiceType == typeof(FileWriterConfigurationManager));
            if (existingService?.ImplementationInstance is FileWriterConfigurationManager existingManager)
            {
                // A repeated name keeps the lambda registered first. This one is ignored without
                // error.
                existingManager.TryAdd(name, configureWriter);
            }
            

            return services;
        }

        /// <summary>
        /// Adds the default service configuration to the services collection.
        /// </summary>
        /// <param name="services">DI container</param>
        /// <returns>DI container</returns>
        /// <exception cref="ArgumentNullException"><paramref name="services"/> is <see langword="null"/></exception>
        public static IServiceCollection AddFileWriter(this IServiceCollection services)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));

            var configManager = new FileWriterConfigurationManager();
            
            // The manager created above is kept only if none is registered yet. Otherwise this new
            // instance is discarded.
            services.TryAddSingleton(configManager);
            services.TryAddSingleton<IFileWriterFactory, FileWriterFactory>();

            return services;
        }
    }
}
