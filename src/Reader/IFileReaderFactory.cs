namespace SolneNo.Web.Files.Reader
{
#pragma warning disable MA0048 //File name must match type name
    /// <summary>
    /// Factory class for instancing a (configured state) reader service.
    /// Need to be registered as singelton!
    /// </summary>
    public interface IFileReaderFactory
    {
        /// <summary>
        /// Only supplies the optional argument. It must match the implementation's "Default", or a
        /// call without a name reaches Find and throws.
        /// </summary>
        private const string _defaultName = "Default";

        /// <summary>
        /// Factory method, recreates a service instance with the configuration of the given name.
        /// </summary>
        /// <param name="name">Optionally resolves the configuration from the registered ones. "Default"</param>
        /// <returns>File reader instance</returns>
        IFileReaderService Create(string name = _defaultName);
    }
}
#pragma warning restore
