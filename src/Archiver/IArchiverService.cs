using Microsoft.AspNetCore.Http;

namespace SolneNo.Web.Files.Archiver
{
#pragma warning disable MA0048 //File name must match type name
    /// <summary>
    /// Archiver service that zips files inside an archive and streams it as a download.
    /// </summary>
    public interface IArchiverService
    {
        /// <summary>
        /// Middle part of the generated path, 
        /// between the folder path (either <see cref="IArchiverService.DefaultPath"/> or <see cref="Microsoft.AspNetCore.Hosting.IWebHostEnvironment.WebRootPath"/>) and the file name.
        /// The final path can look like this: "Application/wwwroot/MiddlePart/path/to/my/file"/"Application/root/DefaultPath/path/to/my/file"
        /// </summary>
        string? MiddlePart { get; set; }

        /// <summary>
        /// Root path for file reading if <see cref="IArchiverService.UseWebRootPath"/> is set to false.
        /// The final path can look like this: "DefaultPath/path/to/my/file".
        /// </summary>
        string DefaultPath { get; set; }

        /// <summary>
        /// If the "wwwroot" directory should be used for file reading. The generated path then looks like: "Application/wwwroot/MiddlePart/path/to/my/file".
        /// </summary>
        bool UseWebRootPath { get; set; }

        /// <summary>
        /// Reads the full file list, zips the contents in an archive, and streams the zip archive in the response.
        /// Files that do not exist are skipped.
        /// </summary>
        Task CreateAndStreamZipArchive(HttpResponse response, IEnumerable<IArchiverCompatible> files, string name);
    }
#pragma warning restore
}
