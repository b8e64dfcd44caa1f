using System.IO;
using System.Linq;

namespace Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The first value that is neither null nor empty, or null when there is none.
        /// </summary>
        public static string Coalesce(this string[] values)
        {
            return values.FirstOrDefault(v => !string.IsNullOrEmpty(v));
        }

        /// <summary>
        /// Makes a name usable as a file name: characters a file name cannot hold become '_'.
        /// </summary>
        public static string NormalizePath(this string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
        }
    }
}
