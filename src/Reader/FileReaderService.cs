/*
 * Resolves file names against a configurable base folder, and either opens the file for reading or
 * streams it to an HTTP response as a download. GetPath builds the full path and is shared by
 * GetFileStream and StreamFile. The same UseWebRootPath, MiddlePart and DefaultPath settings,
 * which the factory applies after construction, therefore govern both.
 */
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using SolneNo.Web.Files;

namespace SolneNo.Web.Files.Reader
{
    /// <summary>
    /// <inheritdoc cref="IFileReaderService"/>
    /// </summary>
    public sealed class FileReaderService : IFileReaderService
    {
        private readonly IWebHostEnvironment _hostEnvironment;
        private readonly ILogger _logger;
        private readonly string _name;
        public string? MiddlePart { get; set; }
        public string DefaultPath { get; set; } = "/";
        public bool UseWebRootPath { get; set; } = true;

        /// <summary>
        /// <inheritdoc cref="IFileReaderService"/>
        /// </summary>
        /// <param name="hostEnvironment">Passed by dependency injection.</param>
        /// <param name="loggerFactory">Passed by dependency injection.</param>
        /// <param name="name">Logger name. Identifies the service if called.</param>
        //Only public so it can be instantiated by the factory
        public FileReaderService(IWebHostEnvironment hostEnvironment, ILoggerFactory loggerFactory, string name)
        {
            _name = name;
            _hostEnvironment = hostEnvironment;
            _logger = loggerFactory.CreateLogger("FileReaderService [" + _name + "]");
        }

        /// <summary>
        /// <inheritdoc cref="IFileReaderService.GetPath(string)"/>
        /// </summary>
        public string GetPath(string fileName)
        {
            string folderPath;
            // Plain concatenation: WebRootPath "/app/wwwroot" plus MiddlePart "/img/" plus
            // "logo.png" gives "/app/wwwroot/img/logo.png"; with UseWebRootPath false and
            // MiddlePart null, DefaultPath "/" gives "/logo.png".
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
        /// <inheritdoc cref="IFileReaderService.GetFileStream(string)"/>
        /// </summary>
        public FileStream? GetFileStream(string fileName)
        {
            // A null name, a missing file and a failed open all return null, and only the last two
            // are logged, so callers must check for null and dispose any stream they receive.
            if (fileName == null)
                return null;

            var completePath = GetPath(fileName);

            if (!File.Exists(completePath))
            {
                _logger.LogError("File not found! (" + completePath + ")");
                return null;
            }

            try
            {
                return File.OpenRead(completePath);
            }
            catch (Exception e)
            {
                _logger.LogError($"Error reading file({completePath}): {e}");
                return null;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IFileReaderService.StreamFile(HttpResponse, string, string)"/>
        /// </summary>
        public async Task StreamFile(HttpResponse response, string path, string? label)
        {
            // Without a label, the relative path itself becomes the download name, e.g. "docs/a
            // b.pdf" is sent as "docs%2fa b.pdf".
            label ??= path;

            var completePath = GetPath(path);

            if (!File.Exists(completePath))
            {
                // A missing file only sets 404 and returns, with no headers and no body.
                response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }

            response.ContentType = "application/octet-stream";
            string escapedFilenameForAspNetCoreDotNetBug = label.EncodeUTF8WithSpaces();
            response.Headers.Append("Content-Disposition", "attachment; filename=\"" + escapedFilenameForAspNetCoreDotNetBug + "\"");

            // Unlike GetFileStream, open and copy errors here are not caught and propagate to the
            // caller.
            using (FileStream fileStream = File.OpenRead(completePath))
            {
                await fileStream.CopyToAsync(response.BodyWriter.AsStream());
            }
        }
    }
}
