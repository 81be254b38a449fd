/*
 * Opens the house, wife, five-beauty, ranking and share screens from the main view and checks
 * their texts, masks and Spine animations. Open saves progress at level 5 before starting, so
 * which houses are owned and what is shown first follow that level. Texts reads every child Text
 * under a path in child order, and local helpers list the animation names playing on Spine tracks.
 * House taps start timed animations, so the tests wait about 3.2 seconds before the next tap.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class HouseWifeBoardTests : GameTest
{
    /// <summary>
    /// Sixteen heroine names; a wife card's title must be one of them, and a card whose Spine
    /// starting animation is n shows Heroines[n - 1].
    /// </summary>
    static readonly string[] Heroines = { "花木兰", "芙蓉", "貂蝉", "上官婉", "褒姒", "妲己", "甄宓", "蔡琰", "王昭君", "杨贵妃", "小乔", "武则天", "祝英台", "穆桂英", "何仙姑", "西施" };

    void Open(string button)
    {
        SaveProgress(5);
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/" + button);
    }

    static string[] Texts(string path)
    {
        Transform parent = EngineHost.Find(path).transform;
        // Expects every child under the path to carry a Text.
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }

    [Fact]
    public void AnOwnedHouseShowsItsLevelsFiguresAndAnimationALockedOneIsNotOwned()
    {
        Open("HouseBtn");
        string houses = "Canvas/HouseView/Content/HouseContent/";
        // At level 5, house 5 is open and house 6 is still masked.
        Xunit.Assert.False(Active(houses + "5/Mask"));
        Xunit.Assert.True(Active(houses + "6/Mask"));
        Xunit.Assert.Equal("Lv.5", Texts("Canvas/HouseView/Plank/TextCount")[0]);

        Tap(houses + "3");
        EngineHost.RunSeconds(3.2f);
        // Next to the level 1 row in the following test, the level 3 row reads 300 instead of 100
        // per minute, 0.6% instead of 0.2%, 9000 instead of 1000 and a count of 3 instead of 1.
        Xunit.Assert.Equal(new[] { "Lv.3", "茅草屋3号", "300/分钟", "0.6%", "9000", "押运车*3" }, Texts("Canvas/HouseView/Plank/TextCount"));
        SkeletonGraphic people = EngineHost.Find("Canvas/HouseView/House/People").GetComponent<SkeletonGraphic>();
        // Collects the names on tracks 0 to 49 that are playing something, so an animation left on
        // any other track would show up too.
        string[] Playing() => Enumerable.Range(0, 50).Select(people.AnimationState.GetCurrent).Where(e => e != null).Select(e => e.Animation.Name).ToArray();
        Xunit.Assert.Equal(new[] { "3_1" }, Playing());
        Xunit.Assert.Equal("3", EngineHost.Find("Canvas/HouseView/HouseImage").GetComponent<UnityEngine.UI.Image>().sprite.name);

        Tap(houses + "7");
        // House 7 is above level 5: only the not-owned toast is logged, and the panel still shows
        // house 3.
        Assert(Logged("未拥有"), "locked house toast");
        Xunit.Assert.Equal("Lv.3", Texts("Canvas/HouseView/Plank/TextCount")[0]);
        // The locked branch gives the buttons back at once.
        Tap(houses + "5");

        // Coming back shows the player's own level again, not the house clicked before.
        EngineHost.RunSeconds(3.2f);
        Tap(houses + "3");
        EngineHost.RunSeconds(3.2f);
        Tap("Canvas/HouseView/Top/Return");
        Tap("Canvas/MainView/Buttons/HouseBtn");
        // Reopening shows the level 5 animation even though house 3 was the last one tapped.
        Xunit.Assert.Equal(new[] { "5_1" }, Playing());
    }

    [Fact]
    public void ANewPlayerOpensTheHouseScreenAtLevelOne()
    {
        StartGame();
        EnterMainView();
        Tap("Canvas/SignView/BG/Return");
        Tap("Canvas/MainView/Buttons/HouseBtn");
        // A new player must open the screen without a logged exception, see level 1's row, and
        // find house 2 masked.
        Xunit.Assert.False(Logged("[exception]"));
        Xunit.Assert.Equal(new[] { "Lv.1", "茅草屋1号", "100/分钟", "0.2%", "1000", "押运车*1" }, Texts("Canvas/HouseView/Plank/TextCount"));
        Xunit.Assert.True(Active("Canvas/HouseView/Content/HouseContent/2/Mask"));
    }

    [Fact]
    public void AWifeCardRevealsThreeHeroinesAndRecordsTheClickedOneOnEachVisit()
    {
        Open("WiveBtn");
        // The seed fixes which heroines are drawn; tapping Wive2 reveals three cards with the
        // flower only on card 2.
        UnityEngine.Random.InitState(2);
        Tap("Canvas/WiveView/Wife/Wive2");
        for (int card = 1; card <= 3; card++)
        {
            string path = "Canvas/WiveView/WifeCotent/Card" + card;
            Assert(Active(path), "card " + card);
            Xunit.Assert.Contains(TextOf(path + "/Icon/Title"), Heroines);
            Xunit.Assert.Equal(card == 2, Active(path + "/Flower"));
        }
        // The clicked card's starting animation is the 1-based heroine number, which is stored as
        // WifeNumberIndex and matches the card's title.
        int chosen = int.Parse(EngineHost.Find("Canvas/WiveView/WifeCotent/Card2/Spine").GetComponent<SkeletonGraphic>().startingAnimation);
        Xunit.Assert.Equal(chosen, MyConstData.WifeNumberIndex);
        Xunit.Assert.Equal(Heroines[chosen - 1], TextOf("Canvas/WiveView/WifeCotent/Card2/Icon/Title"));
        Xunit.Assert.False(Active("Canvas/WiveView/Wife/Wive1"));
        Tap("Canvas/WiveView/Enter");
        Assert(Active("Canvas/MainView") && !Active("Canvas/WiveView"), "back to the main view");

        // A second visit: each card plays only the heroine it draws now, whatever it drew before.
        UnityEngine.Random.InitState(3);
        Tap("Canvas/MainView/Buttons/WiveBtn");
        Tap("Canvas/WiveView/Wife/Wive1");
        for (int card = 1; card <= 3; card++)
        {
            SkeletonGraphic spine = EngineHost.Find("Canvas/WiveView/WifeCotent/Card" + card + "/Spine").GetComponent<SkeletonGraphic>();
            // Tracks 0 to 15 of each card must hold exactly its starting animation, so nothing
            // drawn on the first visit may keep playing.
            Xunit.Assert.Equal(new[] { spine.startingAnimation }, Enumerable.Range(0, 16).Select(spine.AnimationState.GetCurrent).Where(e => e != null).Select(e => e.Animation.Name));
        }
    }

    [Fact]
    public void FiveAwardAddsOneToTheDrawnBeauty()
    {
        Open("FiveBeautyBtn");
        Tap("Canvas/FiveBeauty/AwardBtn");
        // IndexOf gives -1 when the shown text is none of the five beauties, which the next
        // assertion rejects.
        int drawn = System.Array.IndexOf(new[] { "人文美", "心灵美", "人性美", "仪容美", "自然美" }, TextOf("Canvas/FiveBeauty/FiveAward/FiveCount"));
        Assert(drawn >= 0, "a beauty is drawn");
        Tap("Canvas/FiveBeauty/FiveAward/EnterBtn");
        Xunit.Assert.False(Active("Canvas/FiveBeauty/FiveAward"));
        // Only the drawn beauty's counter reads 1; the other four stay 0.
        Xunit.Assert.Equal(Enumerable.Range(0, 5).Select(i => i == drawn ? "1" : "0"), Texts("Canvas/FiveBeauty/Counts"));
    }

    [Fact]
    public void TheRankingListsSixPlayersWithTheirRemainingCarsAndPages()
    {
        Open("RankingBtn");
        string rows = "Canvas/RankingView/PersonData/Row";
        // Reads one column from rows 1 to 6, skipping inactive rows, so a short last page gives a
        // shorter array.
        string[] Column(string name) => Enumerable.Range(1, 6).Where(r => Active(rows + r)).Select(r => TextOf(rows + r + "/" + name)).ToArray();
        Xunit.Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, Column("Rank"));
        // A row has a medal only if its Rank/Image is both active and enabled; the first three
        // ranks have one.
        bool[] Medals() => Enumerable.Range(1, 6).Select(r => Active(rows + r + "/Rank/Image") && EngineHost.Find(rows + r + "/Rank/Image").GetComponent<UnityEngine.UI.Image>().enabled).ToArray();
        Xunit.Assert.Equal(new[] { true, true, true, false, false, false }, Medals());
        Xunit.Assert.Equal(new[] { "刘洋4", "陈杰5", "杨静6", "赵磊7", "黄敏8", "周强9" }, Column("Name"));
        // Each row shows its own player's remaining cars.
        string[] firstPage = { "98", "256", "70", "238", "980", "416" };
        Xunit.Assert.Equal(firstPage, Column("Coin"));

        // Right moves six ranks on; Left goes back, and the first page's car counts must read the
        // same again.
        Tap("Canvas/RankingView/Right");
        Xunit.Assert.Equal(new[] { "7", "8", "9", "10", "11", "12" }, Column("Rank"));
        Xunit.Assert.Equal("吴霞10", TextOf(rows + "1/Name"));
        Xunit.Assert.DoesNotContain(true, Medals());
        Tap("Canvas/RankingView/Left");
        Xunit.Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, Column("Rank"));
        Xunit.Assert.Equal(firstPage, Column("Coin"));

        // The last page holds ranks 49 and 50 only, and Right stops there.
        for (int page = 0; page < 9; page++)
        {
            Tap("Canvas/RankingView/Right");
        }
        Xunit.Assert.Equal(new[] { "49", "50" }, Column("Rank"));
    }

    [Fact]
    public void TheShareBoardShowsTodaysEarningsAndThePlayersWhoseHourHasPassed()
    {
        SaveProgress(5);
        StartGame();
        EnterMainView();
        // The day and hour are set after the main view opens but before the tap, so the share
        // board reads them when it opens.
        MyConstData.CurrentTimeAcross = "2026-12-15";
        MyConstData.CurrentHour = "18";
        Tap("Canvas/MainView/Buttons/ShareCoinBtn");
        Xunit.Assert.Equal("￥0.76元", TextOf("Canvas/ShareCoinView/YestEaringRigbo"));
        Xunit.Assert.Equal("39826元", TextOf("Canvas/ShareCoinView/YestEarning"));
        Xunit.Assert.Equal("566717元", TextOf("Canvas/ShareCoinView/HostoryEarn"));
        // 10:23 has passed; 18:13 shows only from hour 19.
        Xunit.Assert.Equal(1, EngineHost.Find("Canvas/ShareCoinView/Content").transform.childCount);
        Xunit.Assert.Equal("李娜3", TextOf("Canvas/ShareCoinView/Content/PeopleData(Clone)/Name"));
        Xunit.Assert.Equal("100776", TextOf("Canvas/ShareCoinView/SeverZongshu"));
        Xunit.Assert.Equal("69", TextOf("Canvas/ShareCoinView/CurrentStayOutput"));
    }
}
