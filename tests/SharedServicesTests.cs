// The game's shared services as their callers use them (FWHttpController, FWNetworkManager and
// NetWorkTool are not in the build yet).
using Xunit;

[Collection("Engine")]
public class SharedServicesTests
{
    [Fact]
    public void DynamicConfigureReadsTheShippedSettingsPointingAtThisMachine()
    {
        DynamicConfigure settings = DynamicConfigure.Instance;

        Assert.Equal("http://127.0.0.1:18080/", settings.GetServerHost());
        Assert.Equal("127.0.0.1", settings.GetServerGateHost());
        Assert.Equal(18090, settings.GetServerGatePort());
        Assert.Equal("LOCAL", settings.ENVIRONMENT.ToString());
    }
}
