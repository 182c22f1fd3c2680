namespace CustomTools.Extensions.Core
{
    /// <summary>
    /// Null tests that also see a destroyed Unity object as null.
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object obj)
        {
            var unityObject = obj as UnityEngine.Object;
            return unityObject is null ? obj == null : unityObject == null;
        }

        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}
