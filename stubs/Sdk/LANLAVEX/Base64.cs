// Stand-in for the LANLAVEX channel SDK's Base64 helper (Common.Base64): UTF-8 text to Base64.
using System;
using System.Text;

namespace Common
{
    public static class Base64
    {
        public static string EncodeBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }
    }
}
