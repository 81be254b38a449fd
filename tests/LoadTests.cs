/*
 * Starts the game on saved progress and checks what the first screens show: the saved level and
 * coins, the offline award, the sign-in screen on a first start or a new day, and progress written
 * on pause that the next start reads back.
 */
using System;
using UnityEngine;
using Xunit;

public class LoadTests : GameTest
{
    [Fact]
    public void TheMainViewShowsTheSavedProgress()
    {
        SaveProgress(3, ("UserCoin", 4321));
        StartGame();
        EnterMainView();
        Xunit.Assert.Equal("Lv.3", TextOf("Canvas/MainView/Top/Level"));
        Xunit.Assert.Equal("4321", TextOf("Canvas/MainView/Top/Coin"));
    }

    [Fact]
    public void AfterMoreThanTenMinutesAwayTheOfflineCoinsAreOfferedAndClaimed()
    {
        SaveProgress(3, ("UserCoin", 1000));
        PlayerPrefs.SetString("LastTime", DateTime.Now.AddMinutes(-15).ToBinary().ToString());
        StartGame();
        EnterMainView();
        Assert(Active("Canvas/MainView/Offline"), "offline award");
        // 15 minutes away with 1000 coins offers 12495, and claiming brings the total to 1000 +
        // 12495 = 13495.
        Xunit.Assert.Equal("12495", TextOf("Canvas/MainView/Offline/CoinText"));
        Assert(EngineHost.Click("Canvas/MainView/Offline/ShouxiaRed"), "claim");
        Xunit.Assert.Equal(13495, MyConstData.UserCoin);
        Xunit.Assert.False(Active("Canvas/MainView/Offline"));
    }

    [Fact]
    public void TheFirstStartOpensTheSignInScreen()
    {
        StartGame();
        EnterMainView();
        Assert(Active("Canvas/SignView"), "sign-in screen");
        Xunit.Assert.Equal(1, MyConstData.PlayGameIndexNumber);
        Xunit.Assert.Equal(10, MyConstData.DrawNumber);
    }

    [Fact]
    public void ANewDayOpensTheSignInScreenAndResetsTheDaysCounters()
    {
        SaveProgress(3, ("RockNumber", 3), ("RedRainNumber", 2), ("FreeGetCoinNumber", 4), ("GrandShareNumber", 5), ("DrawNumber", 1), ("AccumuTimeIndex", 4));
        // Setting TimeNumberUpperIndex to yesterday in yyyy/MM/dd form is what makes this start
        // count as a new day.
        PlayerPrefs.SetString("TimeNumberUpperIndex", DateTime.Now.AddDays(-1).ToString("yyyy'/'MM'/'dd"));
        StartGame();
        EnterMainView();
        Assert(Active("Canvas/SignView"), "sign-in screen");
        // The four daily counters return to 0 and DrawNumber goes from 1 back to 10, while
        // AccumuTimeIndex goes from 4 to 5.
        Xunit.Assert.Equal(0, MyConstData.RockNumber + MyConstData.RedRainNumber + MyConstData.FreeGetCoinNumber + MyConstData.GrandShareNumber);
        Xunit.Assert.Equal(10, MyConstData.DrawNumber);
        Xunit.Assert.Equal(2, MyConstData.PlayGameIndexNumber);
        Xunit.Assert.Equal(5, MyConstData.AccumuTimeIndex);
    }

    [Fact]
    public void PauseSavesTheProgressThatTheNextStartReads()
    {
        SaveProgress(3, ("UserCoin", 100));
        StartGame();
        EnterMainView();
        Global.GetAddCoin(500);
        MyConstData.SignNumberIndex = 2;
        // Pausing writes the 100 + 500 = 600 coins and SignNumberIndex 2; after Restart both are
        // read back, and the sign-in screen stays closed on the same day.
        EngineHost.Pause(true);
        Restart();
        EnterMainView();
        Xunit.Assert.Equal("600", TextOf("Canvas/MainView/Top/Coin"));
        Xunit.Assert.Equal(2, MyConstData.SignNumberIndex);
        Xunit.Assert.False(Active("Canvas/SignView"));
    }
}
