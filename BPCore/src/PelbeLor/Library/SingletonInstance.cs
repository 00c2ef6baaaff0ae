namespace PelbeLor.Library
{
    /// <summary>
    /// Second name for TMonoSingleton&lt;T&gt;.Instance.
    /// </summary>
    public static class SingletonInstance<T> where T : TMonoSingleton<T>
    {
        public static T Instance
        {
            get { return TMonoSingleton<T>.Instance; }
        }
    }
}
