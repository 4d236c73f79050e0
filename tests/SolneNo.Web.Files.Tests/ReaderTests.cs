using System.Text;
using Microsoft.Extensions.DependencyInjection;
using SolneNo.Web.Files.Reader;
using Xunit;

namespace SolneNo.Web.Files.Tests
{
    public class ReaderTests : TestApp
    {
        private IFileReaderService CreateReader()
        {
            return Build(s => s.AddFileReader("Test", r => r.MiddlePart = "/"))
                .GetRequiredService<IFileReaderFactory>().Create("Test");
        }

        [Fact]
        public void GetFileStream_ReadsStoredFile_NullWhenMissing()
        {
            File.WriteAllText(Path.Combine(_root, "a.txt"), "hello");
            var reader = CreateReader();

            using (var stream = reader.GetFileStream("a.txt"))
            {
                Assert.Equal("hello", new StreamReader(stream!).ReadToEnd());
            }
            Assert.Null(reader.GetFileStream("missing.txt"));
        }

        [Fact]
        public async Task StreamFile_WritesContentAsAttachmentWithEncodedLabel()
        {
            File.WriteAllText(Path.Combine(_root, "a.txt"), "hello");
            var reader = CreateReader();
            var labelled = NewContext();
            var unlabelled = NewContext();

            await reader.StreamFile(labelled.Response, "a.txt", "My file ä.txt");
            await reader.StreamFile(unlabelled.Response, "a.txt", null);

            Assert.Equal("hello", Encoding.UTF8.GetString(Body(labelled)));
            Assert.Equal("application/octet-stream", labelled.Response.ContentType);
            Assert.Equal("attachment; filename=\"My file %c3%a4.txt\"", labelled.Response.Headers.ContentDisposition.ToString());
            Assert.Equal("attachment; filename=\"a.txt\"", unlabelled.Response.Headers.ContentDisposition.ToString());
        }

        [Fact]
        public async Task StreamFile_MissingFileGives404AndNoBody()
        {
            var context = NewContext();

            await CreateReader().StreamFile(context.Response, "missing.txt", "label");

            Assert.Equal(404, context.Response.StatusCode);
            Assert.Empty(Body(context));
        }
    }
}
