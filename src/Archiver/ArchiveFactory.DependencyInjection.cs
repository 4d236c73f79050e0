using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace SolneNo.Web.Files.Archiver
{
    /// <summary>
    /// <inheritdoc cref="IArchiverFactory"/>
    /// </summary>
    public static class ArchiveFactoryDependencyInjectionExtensions
    {
        /// <summary>
        /// Registers a new custom configuration. Applied to the archiver service if "Create" is called with the given name.
        /// </summary>
        /// <param name="services">DI container</param>
        /// <param name="name">Identifier for the configuration lambda to register</param>
        /// <param name="configureArchiver">Configuration lambda</param>
        /// <returns>DI container</returns>
        /// <exception cref="ArgumentNullException"><paramref name="services"/>, <paramref name="name"/> or <paramref name="configureArchiver"/> is <see langword="null"/></exception>
        public static IServiceCollection AddArchiver(this IServiceCollection services, string name, Action<IArchiverService> configureArchiver)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));
            ArgumentNullException.ThrowIfNull(name, nameof(name));
            ArgumentNullException.ThrowIfNull(configureArchiver, nameof(configureArchiver));

            // Runs first so the manager singleton is in the collection before the lookup below. On
            // later calls TryAddSingleton keeps the first registration.
            services.AddArchiver();

            // The lambda is only stored when the manager was registered as an instance. A type or
            // factory registration has no ImplementationInstance, and the lambda is then skipped.
            var existingService = services.FirstOrDefault(x => x.ServiceType == typeof(ArchiverConfigurationManager));
            if (existingService?.ImplementationInstance is ArchiverConfigurationManager existingManager)
            {
                // A duplicate name keeps the first lambda. Later ones are ignored without error.
                existingManager.TryAdd(name, configureArchiver);
            }


            return services;
        }

        /// <summary>
        /// Adds the default service configuration to the services collection.
        /// </summary>
        /// <param name="services">DI container</param>
        /// <returns>DI container</returns>
        /// <exception cref="ArgumentNullException"><paramref name="services"/> is <see langword="null"/></exception>
        public static IServiceCollection AddArchiver(this IServiceCollection services)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));

            var configManager = new ArchiverConfigurationManager();

            // The instance above is always created. If a manager is already registered, it is
            // discarded here.
            services.TryAddSingleton(configManager);
            services.TryAddSingleton<IArchiverFactory, AchiverFactory>();

            return services;
        }
    }
}
