using System;
using SDDLib;
using Xunit;

public class SDDLibTests
{
    [Fact]
    public void SettingsReadTheWidgetsDefaultsOnAnEmptyKey()
    {
        var reg = new RegistryWrapper("SDDLib test");
        Assert.Equal(200, reg.XPos);
        Assert.Equal(200, reg.YPos);
        Assert.True(reg.ShowWidget);
        Assert.False(reg.IsLocked);
        Assert.True(reg.AutoComplete);
        Assert.Equal("http://example.com", reg.URL);
        Assert.Equal("", reg.User);
        Assert.Equal("", reg.Pass);
        Assert.Equal(80, reg.RemotePort);
    }

    [Fact]
    public void CheckCredentialsTellsOkWrongPasswordAndNetworkError()
    {
        using (var server = new SdServer())
        {
            Assert.Equal(HUMResult.OK, new HTTPUserManagement(server.Url).CheckCredentials("ola", "hemmelig"));
            Assert.Equal(HUMResult.WrongPassword, new HTTPUserManagement(server.Url).CheckCredentials("ola", "feil"));
        }
        Assert.Equal(HUMResult.NetworkError, new HTTPUserManagement("http://127.0.0.1:" + SdServer.FreePort() + "/").CheckCredentials("ola", "hemmelig"));
    }

    [Fact]
    public void OpenQueryUrlHandsTheWholeAddressToTheDefaultBrowser()
    {
        using (var browser = new RecordingBrowser())
        {
            new Defaultbrowser().OpenQueryUrl("ola", "hemmelig", "http://127.0.0.1", 8081, "skriver feil");
            Assert.Equal("http://ola:hemmelig@127.0.0.1:8081/?q=skriver%20feil", browser.Address());
        }
        Assert.Throws<InvalidOperationException>(() => new Defaultbrowser().OpenQueryUrl("ola", "hemmelig", "http://127.0.0.1", 8081, "skriver"));
    }
}
