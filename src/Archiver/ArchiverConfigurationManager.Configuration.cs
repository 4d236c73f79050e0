using System.Collections.Generic;

namespace SolneNo.Web.Files.Archiver
{
    /// <summary>
    /// Archiver configuration manager.
    /// To register coding-only-configuration that can be re-applied by the factory each request.
    /// Registers as singelton.
    /// </summary>
    public sealed class ArchiverConfigurationManager
    {
        /// <summary>
        /// Keys use the default case-sensitive ordinal comparison, so "Docs" and "docs" are
        /// separate names.
        /// </summary>
        private Dictionary<string, Action<IArchiverService>> ConfigurationDictionary = new Dictionary<string, Action<IArchiverService>>();

        /// <summary>
        /// Tries to add a new configuration under the given name.
        /// </summary>
        /// <param name="name">Name to associate the config with.</param>
        /// <param name="configuration">Configuration lambda.</param>
        public void TryAdd(string name, Action<IArchiverService> configuration)
        {
            // The first lambda registered for a name wins. A second one under the same name is
            // dropped without an exception.
            ConfigurationDictionary.TryAdd(name, configuration);
        }

        /// <summary>
        /// Returns the configuration registered under the given name.
        /// </summary>
        /// <param name="name">Name of the archiver setting that should be applied</param>
        /// <returns>Configuration lambda.</returns>
        /// <exception cref="Exception">No configuration is registered under <paramref name="name"/>.</exception>
        public Action<IArchiverService> Find(string name)
        {

            // A null name makes TryGetValue throw ArgumentNullException before this message is
            // built.
            if (!ConfigurationDictionary.TryGetValue(name, out var action))
            {
                throw new Exception("Archiver configuration with name \"" + name + "\" not registered!");
            }
            return action;
        }

    }
}
