using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Hosting;

namespace SolneNo.Web.Files.Writer
{
    /// <summary>
    /// <inheritdoc cref="IFileWriterFactory"/>
    /// </summary>
    //Only registered as singelton
    public sealed class FileWriterFactory : IFileWriterFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IWebHostEnvironment _hostEnvironment;
        private FileWriterConfigurationManager _configManager;

        private const string _defaultName = "Default";

        public FileWriterFactory(ILoggerFactory loggerFactory, IWebHostEnvironment hostEnvironment, FileWriterConfigurationManager configManager)
        {
            _loggerFactory = loggerFactory;
            _hostEnvironment = hostEnvironment;
            _configManager = configManager;
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterFactory"/>
        /// </summary>
        /// <param name="name">Optionally resolves the configuration from the registered ones.
        /// "Default" applies no configuration, any other name that is not registered throws.</param>
        /// <returns>File writer instance</returns>
        public IFileWriterService Create(string name = _defaultName)
        {
            // A new instance per call keeps property changes from one caller away from others. The
            // name becomes part of its logger category.
            var service = new FileWriterService(_hostEnvironment, _loggerFactory, name);

            //Don't resolve config?
            if (name == _defaultName) return service;

            // Throws for any unregistered name other than "Default". The lambda sets properties on
            // the new instance in place.
            _configManager.Find(name)(service);

            return service;
        }
    }
}
