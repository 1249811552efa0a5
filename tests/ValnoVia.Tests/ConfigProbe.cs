using System.Configuration;
using Xunit;
using Xunit.Abstractions;

public class ConfigProbe
{
    private readonly ITestOutputHelper output;
    public ConfigProbe(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Probe()
    {
        output.WriteLine("setting=" + ConfigurationManager.AppSettings["CryptKey"] + " cwd=" + System.IO.Directory.GetCurrentDirectory() + " base=" + System.AppDomain.CurrentDomain.BaseDirectory + " cfg=" + System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
        Assert.Equal("test-key", ConfigurationManager.AppSettings["CryptKey"]);
    }
}
