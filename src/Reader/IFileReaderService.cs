using Microsoft.AspNetCore.Http;

namespace SolneNo.Web.Files.Reader
{
#pragma warning disable MA0048 //File name must match type name
    /// <summary>
    /// Reader service that can serve individual files.
    /// Basic security checks are applied, like a file exists. 
    /// Artificial traversal or unexpected file names are not.
    /// </summary>
    public interface IFileReaderService
    {
        /// <summary>
        /// Middle part of the generated path, 
        /// between the folder path (either <see cref="IFileReaderService.DefaultPath"/> or <see cref="Microsoft.AspNetCore.Hosting.IWebHostEnvironment.WebRootPath"/>) and the file name.
        /// The final path can look like this: "Application/wwwroot/MiddlePart/path/to/my/file"/"Application/root/DefaultPath/path/to/my/file"
        /// </summary>
        string? MiddlePart { get; set; }

        /// <summary>
        /// Root path for file reading if <see cref="IFileReaderService.UseWebRootPath"/> is set to false.
        /// The final path can look like this: "DefaultPath/path/to/my/file".
        /// </summary>
        string DefaultPath { get; set; }

        /// <summary>
        /// If the "wwwroot" directory should be used for file reading. The generated path then looks like: "Application/wwwroot/MiddlePart/path/to/my/file".
        /// </summary>
        bool UseWebRootPath { get; set; }

        /// <summary>
        /// Creates the complete path for a given filename.
        /// </summary>
        string GetPath(string fileName);

        /// <summary>
        /// Returns a <see cref="FileStream"/> for the given file name.
        /// </summary>
        /// <param name="fileName">name of the file</param>
        /// <returns><see cref="FileStream"/> if file exits, otherwise <see langword="null"/></returns>
        FileStream? GetFileStream(string fileName);

        /// <summary>
        /// Streams a file with the download heading. Does not throw an error if the file does not exist, the response status is set to 404 instead.
        /// </summary>
        /// <param name="response">Response the file is streamed into</param>
        /// <param name="path">Relative or absolute file path to the file</param>
        /// <param name="label">Label that should be passed to the http response, if not set use the <paramref name="path"/>.</param>
        Task StreamFile(HttpResponse response, string path, string? label);
    }
#pragma warning restore
}
