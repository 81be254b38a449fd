/// <summary>
/// The game's shared state, read and written by every screen. Load restores most of it from
/// PlayerPrefs and saves it again on pause.
/// </summary>
public static class MyConstData
{
    //服务器地址(账号服、游戏服与网页后台)
    public static string Service_post = "127.0.0.1";
    //消息编号
    public static ushort Seq;
    /// <summary>
    /// Token, Cookie and the other reference fields start null, and WifeStatus has no array, until
    /// some code assigns them. Value fields start at zero or false.
    /// </summary>
    public static string Token;
    public static string Cookie;
    public static bool IsAndroidDebug;
    public static int LoginNumber;

    //玩家资料
    public static int UserId;
    public static int Notice;
    /// <summary>
    /// MainView copies UserName, Level, UserCoin and RmbStr to its texts every frame, so writing
    /// any of them here is enough to update the main screen.
    /// </summary>
    public static string UserName;
    /// <summary>
    /// Shown as "Lv." followed by the number, so it reads Lv.0 until set.
    /// </summary>
    public static int Level;
    public static int UserCoin;
    /// <summary>
    /// Cash is kept twice, as the number Rmb and the text RmbStr. The main screen shows only
    /// RmbStr, so changing Rmb alone does not reach it.
    /// </summary>
    public static float Rmb;
    /// <summary>
    /// Starts as "0", so the main screen reads 0元 before any cash is known.
    /// </summary>
    public static string RmbStr = "0";
    public static int LookVideoIndex;

    //服务器时间
    public static string ServerTime;
    public static string CurrentHour;
    public static string CurrentTime;
    public static string CurrentTimeAcross;
    public static string TimeNumberUpperIndex;

    //进度与每日计数
    public static int PlayGameIndexNumber;
    public static int AccumuTimeIndex;
    public static int SignNumberIndex;
    public static int TimeAddIndexCoinSave;
    public static int BalloaIndexNumber;
    public static int LevelNumberWife;
    public static int WifeNumberIndex;
    public static int[] WifeStatus;
    public static int FreeGetCoinNumber;
    public static int RedRainNumber;
    public static float RedRainNumberIndex;
    public static float StayRedNumberIndex;
    public static int RockNumber;
    public static int RedLevelNumber;
    public static int LeveRedNumber;
    public static int LevelRedOnclickBtnNumber;
    public static int GrandShareNumber;
    public static int GrandGetRedNumber;
    public static int GrandLevelNumber;
    public static int DepositSignNumber;
    public static int GetPhoneSignNumber;
    public static int PhoneDrawNumber;
    public static int OffLineTime;
    public static float SharemoneyProgerss;
    public static int PersonShareTask;
    public static int PersonRedTask;
    public static int PersonLevelTask;
    //挂机每次增加的金币
    public static int LevelGetCoinNumber = 100;

    //五美
    public static int FiveGetDebris;
    public static int FiveBeautyPeople;
    public static int FiveBeautyHeart;
    public static int FiveBeautySex;
    public static int FiveBeautyAllow;
    public static int FiveBeautyNature;

    //奖励弹窗: RedandCoin 0 金币, 1 红包
    public static int RedandCoin;
    public static int TaskShakeCoin;
    public static float DrawRedAward;
    public static int DrawCoinIndexRed;
    public static int AndroidAwardNumberMoney;
    public static int AwarHouseDiffrence;
    public static int GetRedRainLoadSign;
    public static float RedRainAddCoin;
    public static bool StayRedEnterBtn;
    public static bool PlayShareRed;
    public static bool TaskStareNumber;

    //转盘
    public static int DrawNumber;
    public static int CurrentDrawIndexNumber;
    public static int Draw10Times;
    public static int DrawDete;
    public static int DrawDeteAward;
    public static bool MonitorIsDrawAward;

    //视频广告: WatchVideo 记录本次视频的来源, 回调置对应标记
    public static int WatchVideo;
    public static bool DrawBoolNumber;
    public static bool PhoneNumberVideo;
    public static bool BuyHouseVideo;
    public static bool MainStayVideoAward;
    public static bool FiveVideoAward;
    public static bool SignVideo;
    public static bool MainVideoAward;
    public static bool SignVideoAward;
    public static bool SignStayVideoAward;

    //邀请
    public static int InviteMasterInform;
    public static string InviteId;
}
