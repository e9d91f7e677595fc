using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// 文字列の共通処理: 書式, 判定, NGUI の色付け, サーバとの暗号化と圧縮.
/// </summary>
public static class CustomString
{
	/// <summary>
	/// string.Format の短縮.
	/// </summary>
	public static string Formats(this string format, params object[] args)
	{
		return string.Format(format, args);
	}

	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	public static bool IsNullOrWhiteSpece(this string text)
	{
		return string.IsNullOrWhiteSpace(text);
	}

	/// <summary>
	/// 改行を取り除く.
	/// </summary>
	public static string RemoveNewLine(this string text)
	{
		if (text == null) return text;
		return text.Replace("\r", string.Empty).Replace("\n", string.Empty);
	}

	/// <summary>
	/// 行数 (空文字は0行).
	/// </summary>
	public static int LineNum(this string text)
	{
		if (string.IsNullOrEmpty(text)) return 0;
		return text.Split('\n').Length;
	}

	/// <summary>
	/// サロゲートペアの文字 (絵文字など) を取り除く.
	/// </summary>
	public static string DeleteSurrogate(this string text)
	{
		if (text == null) return text;
		var sb = new StringBuilder(text.Length);
		foreach (char c in text) {
			if (!char.IsSurrogate(c)) sb.Append(c);
		}
		return sb.ToString();
	}

	public static string ToYellow(this string text)
	{
		return "[ffff00]" + text + "[-]";
	}

	public static string ToRed(this string text)
	{
		return "[ff0000]" + text + "[-]";
	}

	public static string ToItalic(this string text)
	{
		return "[i]" + text + "[/i]";
	}

	static readonly Regex BBCode = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

	/// <summary>
	/// NGUI の BBCode ([ff0000], [-], [b] など) を取り除く.
	/// </summary>
	public static string RemoveBBCode(this string text)
	{
		if (text == null) return text;
		return BBCode.Replace(text, string.Empty);
	}

	/// <summary>
	/// UTF8 にして GZip 圧縮する.
	/// </summary>
	public static byte[] Compress(this string text)
	{
		byte[] src = Encoding.UTF8.GetBytes(text);
		using (var ms = new MemoryStream()) {
			using (var gz = new GZipStream(ms, CompressionMode.Compress)) {
				gz.Write(src, 0, src.Length);
			}
			return ms.ToArray();
		}
	}

	/// <summary>
	/// サーバへ送る文字列, ファイル名の暗号化 (AESCryption).
	/// </summary>
	public static string EncryptString(this string text)
	{
		return AESCryption.Encrypt(text);
	}

	/// <summary>
	/// サーバからの文字列の復号. uncompress のときは復号した Base64 を GZip 展開する.
	/// </summary>
	public static string DecryptString(this string text, bool uncompress = true)
	{
		string plain = AESCryption.Decrypt(text);
		if (!uncompress) return plain;
		return CustomByteArray.UnCompress(Convert.FromBase64String(plain));
	}
}
