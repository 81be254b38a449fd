namespace MoleMole
{
    /// <summary>
    /// One lazily created instance per type, reached as Singleton&lt;T&gt;.Instance or T.Instance.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
