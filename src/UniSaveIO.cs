/*
 * Checks whether a directory exists, passing path to Directory.Exists unchanged.
 */
using System.IO;

/// <summary>
/// セーブ先のファイル操作.
/// </summary>
public static class UniSaveIO
{
	public static bool DirectoryExists(string path)
	{
		return Directory.Exists(path);
	}
}
