using System.Collections.Generic;

namespace SolneNo.Web.Files.Archiver
{
    /// <summary>
    /// Identifies an object that can used with the <see cref="IArchiverService.CreateAndStreamZipArchive(Microsoft.AspNetCore.Http.HttpResponse, IEnumerable{IArchiverCompatible}, string)"/> method.
    /// </summary>
    public interface IArchiverCompatible
    {
        /// <summary>
        /// Relative file path that can be passed to <see cref="IArchiverService.CreateAndStreamZipArchive(Microsoft.AspNetCore.Http.HttpResponse, IEnumerable{IArchiverCompatible}, string)"/>.
        /// </summary>
        /// <returns>Path of the file, relative to the archiver's folder path.</returns>
        string GetArchivePath();

        /// <summary>
        /// Label of the file in the archive. The file ending of the archive path is applied automatically, e.g. "CoolFile" becomes "CoolFile.pdf".
        /// If the method returns an empty string such file could be an issue.
        /// </summary>
        /// <returns>Label the file will have the exported archive.</returns>
        string GetArchiveLabel();
    }
}
