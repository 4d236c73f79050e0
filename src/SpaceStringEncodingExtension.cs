using System;
using System.Linq;
using System.Text;
using System.Web;

namespace SolneNo.Web.Files
{
    internal static class SpaceStringEncodingExtension
    {
        /// <summary>
        /// Workaround for https://github.com/dotnet/AspNetCore.Docs/issues/3605
        /// </summary>
        /// <param name="path">Path to encode</param>
        /// <returns>The UTF-8 url encoded path with its spaces kept.</returns>
        internal static string EncodeUTF8WithSpaces(this string path)
        {
            // UrlEncode turns spaces into "+", so splitting and rejoining on spaces keeps them
            // literal. For example, "a b&c" becomes "a b%26c".
            return string.Join(' ', path.Split(' ').Select(x =>
                                    {
                                        return HttpUtility.UrlEncode(x, Encoding.UTF8);
                                    }));
        }
    }
}
