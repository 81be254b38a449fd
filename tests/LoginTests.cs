using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void WithoutServerTheLoginFallsBackToTheMainViewAfterThreeSeconds()
    {
        SaveProgress();
        StartGame();
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login");
        EngineHost.RunSeconds(2.5f);
        Xunit.Assert.False(Active("Canvas/MainView"));
        EngineHost.RunSeconds(1f);
        Assert(Active("Canvas/MainView"), "main view");
        EngineHost.RunFrames(2);
        Xunit.Assert.Equal("大漠孤烟", TextOf("Canvas/MainView/Top/Name"));
        Xunit.Assert.Equal(1002368, MyConstData.Notice);
    }
}
