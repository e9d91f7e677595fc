using System;
using Xunit;

/// <summary>
/// The rules the client's core rests on: the reply checks that CommonController.CheckErrorForJson
/// makes (through JsonApiObject) and the reply encoding of CustomString.
/// </summary>
public class CoreRulesTests
{
    [Fact]
    public void EncryptionRoundTrips()
    {
        const string json = "{\"status\":1,\"name\":\"テスト\"}";
        string cipher = CustomString.EncryptString(json);
        Assert.Equal(cipher, CustomString.EncryptString(json));
        Assert.Equal(json, CustomString.DecryptString(cipher, false));

        // a compressed reply: AESCryption.Encrypt(Base64(GZip(UTF8(json))))
        string compressed = AESCryption.Encrypt(Convert.ToBase64String(CustomString.Compress(json)));
        Assert.Equal(json, CustomString.DecryptString(compressed));
        Assert.Equal(json, CustomByteArray.UnCompress(CustomString.Compress(json)));
    }

    [Fact]
    public void ReplyFieldsAreRead()
    {
        var error = new JsonApiObject("{\"status\":0,\"error_code\":2003,\"error_message\":\"\",\"maintenance\":0,\"reload\":0}");
        Assert.False(error.IsStatus);
        Assert.Equal(2003, error.ErrorCode);
        Assert.False(error.IsErrorMessage);

        var maintenance = new JsonApiObject("{\"status\":1,\"maintenance\":1,\"maintenance_title\":\"T\",\"maintenance_text\":\"M\",\"reload\":0}");
        Assert.True(maintenance.IsStatus);
        Assert.True(maintenance.IsMaintenance);
        Assert.Equal("T", maintenance.MaintenanceTitle);
        Assert.Equal("M", maintenance.MaintenanceText);
        Assert.False(maintenance.IsReload);

        var reload = new JsonApiObject("{\"status\":1,\"maintenance\":0,\"reload\":1}");
        Assert.True(reload.IsReload);

        var ok = new JsonApiObject("{\"status\":1,\"error_code\":0,\"error_message\":\"full\",\"maintenance\":0,\"reload\":0,\"user\":{\"id\":7,\"name\":\"a\"},\"ids\":[1,2]}");
        Assert.True(ok.IsStatus);
        Assert.False(ok.IsMaintenance);
        Assert.True(ok.IsErrorMessage);
        Assert.Equal("full", ok.ErrorMessage);
        Assert.Equal(7, new JsonObject(ok.GetObject("user")).GetInt("id"));
        Assert.Equal(new[] { 1, 2 }, ok.GetListToInt("ids").ToArray());

        // an empty reply (a failed request) and text that is not JSON are errors
        Assert.False(new JsonApiObject().IsStatus);
        Assert.False(new JsonApiObject("<html>502</html>").IsStatus);
    }
}
