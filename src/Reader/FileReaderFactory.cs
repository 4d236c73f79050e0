using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Hosting;

namespace SolneNo.Web.Files.Reader
{
    /// <summary>
    /// <inheritdoc cref="IFileReaderFactory"/>
    /// </summary>
    //Only registered as singelton
    public sealed class FileReaderFactory : IFileReaderFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IWebHostEnvironment _hostEnvironment;
        private readonly FileReaderConfigurationManager _configManager;

        private const string _defaultName = "Default";

        public FileReaderFactory(ILoggerFactory loggerFactory, IWebHostEnvironment hostEnvironment, FileReaderConfigurationManager configManager)
        {
            _loggerFactory = loggerFactory;
            _hostEnvironment = hostEnvironment;
            _configManager = configManager;
        }

        /// <summary>
        /// <inheritdoc cref="IFileReaderFactory"/>
        /// </summary>
        /// <param name="name">Optionally resolves the configuration from the registered ones. "Default"</param>
        /// <returns>File reader instance</returns>
        public IFileReaderService Create(string name = _defaultName)
        {
            // Each call returns a fresh instance, so per-request changes to its properties stay
            // local. The name also goes into the logger category.
            var service = new FileReaderService(_hostEnvironment, _loggerFactory, name);
            
            //Don't resolve config?
            if (name == _defaultName) return service;

            // Throws for any name other than "Default" that was never registered. The lambda
            // mutates the new instance.
            _configManager.Find(name)(service);

            return service;
        }
    }
}
