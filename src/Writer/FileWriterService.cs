/*
 * Stores uploaded content under generated unique names in a configurable folder, and deletes such
 * files again. Every CreateFileAsync overload wraps its input in a stream and hands it to the
 * Stream overload. That overload keeps only the extension of the given name, picks a GUID file
 * name not yet on disk, and returns that relative name, or null on failure. The returned name is
 * what GetPath and DeleteFile expect, since both resolve it against the same folder settings.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace SolneNo.Web.Files.Writer
{
    /// <summary>
    /// <inheritdoc cref="IFileWriterService"/>
    /// </summary>
    public sealed class FileWriterService : IFileWriterService
    {
        private readonly IWebHostEnvironment _hostEnvironment;
        private readonly ILogger _logger;
        private readonly string _name;
        public string? MiddlePart { get; set; }
        public string DefaultPath { get; set; } = "/";
        public bool UseWebRootPath { get; set; } = true;

        /// <summary>
        /// <inheritdoc cref="IFileWriterService"/>
        /// </summary>
        /// <param name="hostEnvironment">Passed by dependency injection.</param>
        /// <param name="loggerFactory">Passed by dependency injection.</param>
        /// <param name="name">Logger name. Identifies the service if called.</param>
        //Only public so it can be instantiated by the factory
        public FileWriterService(IWebHostEnvironment hostEnvironment, ILoggerFactory loggerFactory, string name)
        {
            _name = name;
            _hostEnvironment = hostEnvironment;
            _logger = loggerFactory.CreateLogger("FileWriterService [" + _name + "]");
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterService.GetPath(string)"/>
        /// </summary>
        public string GetPath(string fileName)
        {
            string folderPath;
            // Paths are joined without separators, so MiddlePart must end with a slash:
            // WebRootPath "/app/wwwroot", MiddlePart "/uploads/" and "x.pdf" give
            // "/app/wwwroot/uploads/x.pdf".
            if (UseWebRootPath)
            {
                folderPath = _hostEnvironment.WebRootPath + MiddlePart;
            }
            else
            {
                folderPath = MiddlePart ?? DefaultPath;
            }

            return folderPath + fileName;
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterService.CreateFileAsync(IFormFile)"/>
        /// </summary>
        public async Task<string?> CreateFileAsync(IFormFile file)
        {
            // The wrapper owns the stream it opens and disposes it once the Stream overload has
            // finished copying.
            using var stream = file.OpenReadStream();
            return await CreateFileAsync(stream, file.FileName);
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterService.CreateFileAsync(IBrowserFile, long)"/>
        /// </summary>
        /// <param name="maxAllowedSize">Restricts the maximum accepted bytes. By default this is set to 512,000 bytes.</param>
        public async Task<string?> CreateFileAsync(IBrowserFile file, long maxAllowedSize = 512_000)
        {
            // The size limit is handed to OpenReadStream; the default is 512,000 bytes.
            using var stream = file.OpenReadStream(maxAllowedSize);
            return await CreateFileAsync(stream, file.Name);
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterService.CreateFileAsync(byte[], string)"/>
        /// </summary>
        public async Task<string?> CreateFileAsync(byte[] bytes, string name)
        {
            using var stream = new MemoryStream(bytes);
            return await CreateFileAsync(stream, name);
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterService.CreateFileAsync(Stream, string)"/>
        /// </summary>
        public async Task<string?> CreateFileAsync(Stream steam, string name)
        {
            // Only the extension of the supplied name is kept: "photo.JPG" yields ".JPG" and a
            // result like "<guid>.JPG", while "README" yields just the GUID string.
            var extension = Path.GetExtension(name);
            Guid guid;
            string completePath;

            // New GUIDs are drawn until the resulting path is free, so an existing file is not
            // reused.
            do
            {
                guid = Guid.NewGuid();

                completePath = GetPath($"{guid}{extension}");
            }
            while (File.Exists(completePath));

            // The using declaration closes the file when the try block exits, so on failure the
            // partial file is already closed when DeleteFile removes it.
            try
            {
                using FileStream createStream = new FileStream(completePath, FileMode.OpenOrCreate);
                await steam.CopyToAsync(createStream);
            }
            catch (Exception e)
            {
                _logger.LogError($"Error creating file({completePath}): {e}");
                // DeleteFile takes the relative name and resolves the full path itself.
                DeleteFile($"{guid}{extension}");
                return null;
            }

            // The relative generated name is returned, not the full path.
            return $"{guid}{extension}";
        }

        /// <summary>
        /// <inheritdoc cref="IFileWriterService.DeleteFile(string)"/>
        /// </summary>
        public void DeleteFile(string? fileName)
        {
            // Null names and missing files are ignored, and delete errors are only logged, so
            // failure is not reported to the caller.
            if (fileName == null)
                return;

            var completePath = GetPath(fileName);

            if (!File.Exists(completePath))
                return;

            try
            {
                File.Delete(completePath);
            }
            catch (Exception e)
            {
                _logger.LogError($"Error deleing file({fileName}): {e}");
            }
        }
    }
}
