using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Http;

namespace SolneNo.Web.Files.Writer
{
#pragma warning disable MA0048 //File name must match type name
    /// <summary>
    /// Writer service that can create individual files.
    /// No validation is applied, inputs should be restricted by e.g. the UI.
    /// </summary>
    public interface IFileWriterService
    {
        /// <summary>
        /// Middle part of the generated path, 
        /// between the folder path (either <see cref="IFileWriterService.DefaultPath"/> or <see cref="Microsoft.AspNetCore.Hosting.IWebHostEnvironment.WebRootPath"/>) and the file name.
        /// The final path can look like this: "Application/wwwroot/MiddlePart/path/to/my/file"/"Application/root/DefaultPath/path/to/my/file"
        /// </summary>
        string? MiddlePart { get; set; }

        /// <summary>
        /// Root path for file writing if <see cref="IFileWriterService.UseWebRootPath"/> is set to false.
        /// The final path can look like this: "DefaultPath/path/to/my/file".
        /// </summary>
        string DefaultPath { get; set; }

        /// <summary>
        /// If the "wwwroot" directory should be used for file writing. The generated path then looks like: "Application/wwwroot/MiddlePart/path/to/my/file".
        /// </summary>
        bool UseWebRootPath { get; set; }

        /// <summary>
        /// Creates a new file and returns its generated file name.
        /// </summary>
        /// <param name="file">File data from <see cref="IFormFile"/></param>
        /// <returns>Name of the newly created file, or <see langword="null"/> if it could not be created</returns>
        Task<string?> CreateFileAsync(IFormFile file);

        /// <summary>
        /// Creates a new file and returns its generated file name.
        /// </summary>
        /// <param name="file">File data from <see cref="IBrowserFile"/></param>
        /// <returns>Name of the newly created file, or <see langword="null"/> if it could not be created</returns>
        Task<string?> CreateFileAsync(IBrowserFile file, long maxAllowedSize = 512_000);

        /// <summary>
        /// Creates a new file and returns its generated file name.
        /// </summary>
        /// <param name="steam">File data from a <see cref="Stream"/></param>
        /// <returns>Name of the newly created file, or <see langword="null"/> if it could not be created</returns>
        Task<string?> CreateFileAsync(Stream steam, string name);

        /// <summary>
        /// Creates a new file and returns its generated file name.
        /// </summary>
        /// <param name="bytes">File data from a <see cref="byte"/> array</param>
        /// <returns>Name of the newly created file, or <see langword="null"/> if it could not be created</returns>
        Task<string?> CreateFileAsync(byte[] bytes, string name);

        /// <summary>
        /// Creates the complete path for a given filename.
        /// </summary>
        string GetPath(string fileName);

        /// <summary>
        /// Deletes the targeted file.
        /// </summary>
        void DeleteFile(string? fileName);
    }
#pragma warning restore
}
