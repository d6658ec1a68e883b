/*
 * Singleton of a plain class: the one instance is created on first use.
 */
namespace elbeRo.Singleton
{
    public abstract class AbstractSingleton<T> : ISingleton where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get { return instance ?? (instance = new T()); }
        }
    }
}
