namespace elbeRo.Singleton
{
    /// <summary>
    /// Plain (non-Unity) singleton, created on first access of Instance.
    /// </summary>
    public abstract class AbstractSingleton<T> : ISingleton where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
