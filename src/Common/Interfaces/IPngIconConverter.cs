/*
 * Declares converting the content of an input stream into an icon written to an output stream,
 * returning a bool.
 */
using System.IO;

namespace Common.Interfaces
{
	public interface IPngIconConverter
	{
		bool ConvertToIcon(Stream input, Stream output);
	}
}
