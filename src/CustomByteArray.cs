using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// バイト列の共通処理.
/// </summary>
public static class CustomByteArray
{
	/// <summary>
	/// GZip を展開して UTF8 の文字列にする (CustomString.Compress の逆).
	/// </summary>
	public static string UnCompress(byte[] bytes)
	{
		using (var src = new MemoryStream(bytes))
		using (var gz = new GZipStream(src, CompressionMode.Decompress))
		using (var dst = new MemoryStream()) {
			gz.CopyTo(dst);
			return Encoding.UTF8.GetString(dst.ToArray());
		}
	}
}
