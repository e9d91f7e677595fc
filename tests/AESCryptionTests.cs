/*
 * Checks that AESCryption.Encrypt changes the text, including its non-ASCII characters, and that
 * Decrypt restores it, and that text encrypted with two other 16-character arguments differs and
 * does not decrypt to the original with the defaults.
 */
using System.Security.Cryptography;
using Xunit;

public class AESCryptionTests
{
    [Fact]
    public void RoundTripAndWrongKey()
    {
        string cipher = AESCryption.Encrypt("{\"user_id\":1,\"name\":\"テスト\"}");
        Assert.NotEqual("{\"user_id\":1,\"name\":\"テスト\"}", cipher);
        Assert.Equal("{\"user_id\":1,\"name\":\"テスト\"}", AESCryption.Decrypt(cipher));

        string other = AESCryption.Encrypt("hello", "0123456789abcdef", "fedcba9876543210");
        Assert.NotEqual(AESCryption.Encrypt("hello"), other);
        string wrong;
        // Decrypting with other arguments may throw CryptographicException or return other text;
        // the test counts either as failing to recover the plaintext.
        try { wrong = AESCryption.Decrypt(other); }
        catch (CryptographicException) { wrong = null; }
        Assert.NotEqual("hello", wrong);
    }
}
