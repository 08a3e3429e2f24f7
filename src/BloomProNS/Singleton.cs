/*
 * Lazily creates one T per closed generic type with T's parameterless constructor the first time
 * Instance is read, then returns that same object.
 */
namespace BloomProNS
{
    /// <summary>
    /// simple singleton Pattern
    /// </summary>
    public abstract class Singleton<T> where T : class, new()
    {
        private static T instance = null;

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

        protected Singleton()
        {
        }
    }
}
