/*
 * Declares path-based file and directory operations: create and test directories, test, delete,
 * size and open files for reading or writing, and read or write whole text files.
 */
using System.IO;

namespace Common.Interfaces
{
	public interface IFileSystemManager
	{
		DirectoryInfo CreateDirectory(string path);
		bool DirectoryExists(string path);
		void FileDelete(string path);
		bool FileExists(string path);
		long FileInfoLength(string fileName);
		Stream FileOpenRead(string path);
		Stream FileOpenWrite(string path);
		string FileReadAllText(string path);
		void FileWriteAllText(string path, string contents);
	}
}
