using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace SolneNo.Web.Files.Tests
{
    /// <summary>
    /// Builds the services the way an app does, over a fresh temp folder that serves as content and web root.
    /// </summary>
    public abstract class TestApp : IDisposable
    {
        protected readonly string _root = Directory.CreateTempSubdirectory("solneno-files-").FullName;

        protected IServiceProvider Build(Action<IServiceCollection> register)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = _root, WebRootPath = _root });
            register(builder.Services);
            return builder.Build().Services;
        }

        /// <summary>
        /// A request's stand-in whose response body can be read back.
        /// </summary>
        protected static DefaultHttpContext NewContext()
        {
            var context = new DefaultHttpContext();
            context.Response.Body = new MemoryStream();
            return context;
        }

        protected static byte[] Body(HttpContext context) => ((MemoryStream)context.Response.Body).ToArray();

        public void Dispose() => Directory.Delete(_root, true);
    }
}
