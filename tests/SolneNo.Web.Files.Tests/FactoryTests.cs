using Microsoft.Extensions.DependencyInjection;
using SolneNo.Web.Files.Archiver;
using SolneNo.Web.Files.Reader;
using SolneNo.Web.Files.Writer;
using Xunit;

namespace SolneNo.Web.Files.Tests
{
    public class FactoryTests : TestApp
    {
        [Fact]
        public void Create_AppliesNamedConfiguration_DefaultAppliesNone_UnknownNameThrows()
        {
            var services = Build(s => s
                .AddFileWriter("Uploads", w => w.MiddlePart = "/uploads/")
                .AddFileWriter("Private", w => w.UseWebRootPath = false)
                .AddFileReader("Uploads", r => r.MiddlePart = "/uploads/")
                .AddArchiver("Uploads", a => a.MiddlePart = "/uploads/"));
            var writers = services.GetRequiredService<IFileWriterFactory>();
            var readers = services.GetRequiredService<IFileReaderFactory>();
            var archivers = services.GetRequiredService<IArchiverFactory>();

            Assert.Equal("/uploads/", writers.Create("Uploads").MiddlePart);
            Assert.False(writers.Create("Private").UseWebRootPath);
            Assert.Equal("/uploads/", readers.Create("Uploads").MiddlePart);
            Assert.Equal("/uploads/", archivers.Create("Uploads").MiddlePart);

            Assert.Null(writers.Create().MiddlePart);
            Assert.Null(readers.Create().MiddlePart);
            Assert.Null(archivers.Create().MiddlePart);

            Assert.Equal("File writer configuration with name \"Other\" not registered!", Assert.Throws<Exception>(() => writers.Create("Other")).Message);
            Assert.Equal("File reader configuration with name \"Other\" not registered!", Assert.Throws<Exception>(() => readers.Create("Other")).Message);
            Assert.Equal("Archiver configuration with name \"Other\" not registered!", Assert.Throws<Exception>(() => archivers.Create("Other")).Message);
        }
    }
}
