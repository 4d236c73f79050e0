using SolneNo.Web.Files.Archiver;
using SolneNo.Web.Files.Reader;
using SolneNo.Web.Files.Writer;

var builder = WebApplication.CreateBuilder(args);
builder.Services
    .AddFileWriter("Uploads", w => w.MiddlePart = "/uploads/")
    .AddFileReader("Uploads", r => r.MiddlePart = "/uploads/")
    .AddArchiver("Uploads", a => a.MiddlePart = "/uploads/");

var app = builder.Build();

app.MapPost("/files", (IFormFile file, IFileWriterFactory writers) => writers.Create("Uploads").CreateFileAsync(file))
    .DisableAntiforgery();

app.MapGet("/files/{name}", (string name, string? label, HttpResponse response, IFileReaderFactory readers) =>
    readers.Create("Uploads").StreamFile(response, name, label));

app.MapDelete("/files/{name}", (string name, IFileWriterFactory writers) => writers.Create("Uploads").DeleteFile(name));

app.MapGet("/zip", (string[] name, HttpResponse response, IArchiverFactory archivers) =>
    archivers.Create("Uploads").CreateAndStreamZipArchive(response, name.Select(n => new StoredFile(n)), "files"));

app.Run();

/// <summary>
/// A stored file as the archiver takes it: its stored name, labelled without the extension.
/// </summary>
record StoredFile(string Name) : IArchiverCompatible
{
    public string GetArchivePath() => Name;
    public string GetArchiveLabel() => Path.GetFileNameWithoutExtension(Name);
}
