namespace CustomTools.Extensions.Core.Action
{
    /// <summary>
    /// Raises an event or callback only when something is subscribed.
    /// </summary>
    public static class ActionExtensions
    {
        public static void SafeInvoke(this System.Action action)
        {
            if (action != null)
                action();
        }

        public static void SafeInvoke<T>(this System.Action<T> action, T value)
        {
            if (action != null)
                action(value);
        }
    }
}
