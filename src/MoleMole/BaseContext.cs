namespace MoleMole
{
    /// <summary>
    /// One entry of the screen stack; it names the view it shows.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
