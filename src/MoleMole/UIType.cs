/*
 * Each UIType stands for one view. Its constructor keeps the Resources path and cuts the view name
 * from it, and the static instances list every view. The class does not override equality, so
 * dictionary lookups such as UIManager's match by instance.
 */
namespace MoleMole
{
    /// <summary>
    /// One entry per view: Path is the prefab under Resources, Name its last segment.
    /// </summary>
    public class UIType
    {
        public string Path { get; private set; }

        public string Name { get; private set; }

        public UIType(string path)
        {
            Path = path;
            // For "View/MainView" LastIndexOf gives 4, so Name is "MainView". A path with no slash
            // gives -1 + 1 = 0, and Name is the whole path.
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// A second UIType made with the same path would be a separate dictionary key, so code uses
        /// these shared instances.
        /// </summary>
        public static readonly UIType LoadingView = new UIType("View/LoadingView");
        public static readonly UIType MainView = new UIType("View/MainView");
        public static readonly UIType SignView = new UIType("View/SignView");
        public static readonly UIType DrawView = new UIType("View/DrawView");
        public static readonly UIType HouseView = new UIType("View/HouseView");
        public static readonly UIType WiveView = new UIType("View/WiveView");
        public static readonly UIType FiveBeauty = new UIType("View/FiveBeauty");
        public static readonly UIType RankingView = new UIType("View/RankingView");
        public static readonly UIType PersonCenterView = new UIType("View/PersonCenterView");
        public static readonly UIType RedRainView = new UIType("View/RedRainView");
        public static readonly UIType PlayGameRed = new UIType("View/PlayGameRed");
        public static readonly UIType StrategyView = new UIType("View/StrategyView");
        public static readonly UIType InviteFriendVie = new UIType("View/InviteFriendVie");
        public static readonly UIType ShareCoinView = new UIType("View/ShareCoinView");
        public static readonly UIType WinPhoneView = new UIType("View/WinPhoneView");
    }
}
