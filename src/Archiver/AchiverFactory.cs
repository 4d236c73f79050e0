using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Hosting;

namespace SolneNo.Web.Files.Archiver
{
    /// <summary>
    /// <inheritdoc cref="IArchiverFactory"/>
    /// </summary>
    public sealed class AchiverFactory : IArchiverFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IWebHostEnvironment _hostEnvironment;
        private readonly ArchiverConfigurationManager _configManager;

        private const string _defaultName = "Default";

        public AchiverFactory(ILoggerFactory loggerFactory, IWebHostEnvironment hostEnvironment, ArchiverConfigurationManager configManager)
        {
            _loggerFactory = loggerFactory;
            _hostEnvironment = hostEnvironment;
            _configManager = configManager;
        }

        /// <summary>
        /// <inheritdoc cref="IArchiverFactory"/>
        /// </summary>
        /// <param name="name">Optionally resolves the configuration from the registered ones.
        /// "Default" applies no configuration, any other name that is not registered throws.</param>
        /// <returns>Archiver instance</returns>
        public IArchiverService Create(string name = _defaultName)
        {
            // A new service is built on every call, so settings changed on one instance never
            // reach another. The name also becomes part of its logger category.
            var service = new ArchiverService(_hostEnvironment, _loggerFactory, name);

            //Don't resolve config?
            if (name == _defaultName) return service;

            // Find throws for an unregistered name, so a misspelt name fails here instead of
            // returning an unconfigured service. The lambda changes the new instance in place.
            _configManager.Find(name)(service);

            return service;
        }
    }
}
