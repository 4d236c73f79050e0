/*
 * Builds a ZIP archive of the given files directly into an HTTP response as a download. The base
 * folder comes from UseWebRootPath, MiddlePart and DefaultPath, which the factory's configuration
 * lambda sets before CreateAndStreamZipArchive is called. Each item's relative path from
 * GetArchivePath is appended to that folder, and each existing file is copied into an entry named
 * by GetArchiveLabel plus the source file's extension.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using System.IO.Compression;
using SolneNo.Web.Files;
using System.Collections.Generic;

namespace SolneNo.Web.Files.Archiver
{
    /// <summary>
    /// <inheritdoc cref="IArchiverService"/>
    /// </summary>
    public sealed class ArchiverService : IArchiverService
    {
        private readonly IWebHostEnvironment _hostEnvironment;
        private readonly ILogger _logger;
        private readonly string _name;
        public string? MiddlePart { get; set; }
        public string DefaultPath { get; set; } = "/";
        public bool UseWebRootPath { get; set; } = true;

        /// <summary>
        /// <inheritdoc cref="IArchiverService"/>
        /// </summary>
        /// <param name="hostEnvironment">Passed by dependency injection.</param>
        /// <param name="loggerFactory">Passed by dependency injection.</param>
        /// <param name="name">Logger name. Identifies the service if called.</param>
        //Only public so it can be instantiated by the factory
        public ArchiverService(IWebHostEnvironment hostEnvironment, ILoggerFactory loggerFactory, string name)
        {
            _name = name;
            _hostEnvironment = hostEnvironment;
            _logger = loggerFactory.CreateLogger("ArchiverService [" + _name + "]");
        }

        /// <summary>
        /// <inheritdoc cref="IArchiverService.CreateAndStreamZipArchive(HttpResponse, IEnumerable{IArchiverCompatible}, string)"/>
        /// </summary>
        public async Task CreateAndStreamZipArchive(HttpResponse response, IEnumerable<IArchiverCompatible> files, string name)
        {
            string folderPath;

            // Paths are joined by plain string concatenation with no separator, so MiddlePart and
            // the relative paths must carry their own slashes: WebRootPath "/app/wwwroot",
            // MiddlePart "/docs/" and "a.pdf" give "/app/wwwroot/docs/a.pdf"; a null MiddlePart
            // adds nothing.
            if (UseWebRootPath)
            {
                folderPath = _hostEnvironment.WebRootPath + MiddlePart;
            }
            else
            {
                // Outside the web root, a set MiddlePart replaces DefaultPath entirely rather than
                // being appended to it.
                folderPath = MiddlePart ?? DefaultPath;
            }

            response.ContentType = "application/octet-stream";
            // "Q1 Report" becomes "Q1 Report.zip", then each space-separated piece is URL-encoded
            // and the pieces are rejoined with literal spaces instead of '+'.
            string escapedFilenameForAspNetCoreDotNetBug = (name + ".zip").EncodeUTF8WithSpaces();
            // Headers are set before the archive writes its first byte, because they cannot change
            // once the response body has started.
            response.Headers.Append("Content-Disposition", "attachment; filename=\"" + escapedFilenameForAspNetCoreDotNetBug + "\"");

            // Disposing the archive at the end of this block writes the ZIP central directory into
            // the response.
            using (ZipArchive archive = new ZipArchive(response.BodyWriter.AsStream(), ZipArchiveMode.Create))
            {
                foreach (var file in files)
                {
                    string fileName = file.GetArchivePath();
                    string completePath = folderPath + fileName;

                    // Missing files are skipped without logging, so a list whose files are all
                    // missing still yields an empty archive.
                    if (File.Exists(completePath))
                    {
                        string extension = Path.GetExtension(fileName);
                        var label = file.GetArchiveLabel();

                        // The entry name pairs the label with the source extension, e.g. label
                        // "Invoice" and path "/docs/x.pdf" give "Invoice.pdf".
                        var zipArchiveEntry = archive.CreateEntry(label + extension);
                        using (Stream entryStream = zipArchiveEntry.Open())
                        {
                            using (FileStream fileStream = File.OpenRead(completePath))
                            {
                                await fileStream.CopyToAsync(entryStream);
                            }
                        }
                    }
                }
            }
        }
    }
}
