using System;
using System.Text;

namespace Common
{
	/// <summary>
	/// Base64 of a text's UTF-8 bytes.
	/// </summary>
	public static class Base64
	{
		public static string EncodeBase64(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}
	}
}
