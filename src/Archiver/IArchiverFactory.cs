namespace SolneNo.Web.Files.Archiver
{
#pragma warning disable MA0048 //File name must match type name
    /// <summary>
    /// Factory class for instancing a (configured state) archiver service.
    /// Need to be registered as singelton!
    /// </summary>
    public interface IArchiverFactory
    {
        /// <summary>
        /// Supplies only the optional argument. It must equal the implementations' "Default",
        /// otherwise a call without a name goes to Find and throws.
        /// </summary>
        private const string _defaultName = "Default";

        /// <summary>
        /// Factory method, recreates a service instance with the configuration of the given name.
        /// </summary>
        /// <param name="name">Optionally resolves the configuration from the registered ones.
        /// "Default" applies no configuration, any other name that is not registered throws.</param>
        /// <returns>Archiver instance</returns>
        IArchiverService Create(string name = _defaultName);
    }
}
#pragma warning restore
