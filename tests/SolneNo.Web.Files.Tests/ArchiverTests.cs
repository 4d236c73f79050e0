using System.IO.Compression;
using Microsoft.Extensions.DependencyInjection;
using SolneNo.Web.Files.Archiver;
using Xunit;

namespace SolneNo.Web.Files.Tests
{
    public class ArchiverTests : TestApp
    {
        /// <summary>
        /// The caller's part: a stored file as an app lists it.
        /// </summary>
        private sealed record StoredFile(string Path, string Label) : IArchiverCompatible
        {
            public string GetArchivePath() => Path;
            public string GetArchiveLabel() => Label;
        }

        [Fact]
        public async Task CreateAndStreamZipArchive_ZipsExistingFilesUnderTheirLabels_SkipsMissing()
        {
            File.WriteAllText(Path.Combine(_root, "1.txt"), "one");
            File.WriteAllText(Path.Combine(_root, "2.pdf"), "two");
            var archiver = Build(s => s.AddArchiver("Test", a => a.MiddlePart = "/"))
                .GetRequiredService<IArchiverFactory>().Create("Test");
            var context = NewContext();

            await archiver.CreateAndStreamZipArchive(context.Response,
                [new StoredFile("1.txt", "First"), new StoredFile("missing.txt", "Gone"), new StoredFile("2.pdf", "Second")], "files");

            Assert.Equal("attachment; filename=\"files.zip\"", context.Response.Headers.ContentDisposition.ToString());
            using var zip = new ZipArchive(new MemoryStream(Body(context)));
            Assert.Equal(new[] { "First.txt", "Second.pdf" }, zip.Entries.Select(e => e.FullName));
            Assert.Equal("one", new StreamReader(zip.GetEntry("First.txt")!.Open()).ReadToEnd());
            Assert.Equal("two", new StreamReader(zip.GetEntry("Second.pdf")!.Open()).ReadToEnd());
        }
    }
}
