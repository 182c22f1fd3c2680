// Stand-in for the Unity engine (not Unity's code): scene loading, analytics and the social platforms namespace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneBuildIndex;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are not Unity files here: a builder registered for each build index (stand-in only) creates the
    /// scene's objects, and loading destroys every root object that DontDestroyOnLoad did not keep.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        /// <summary>Stand-in only: the code that builds the scene of that build index.</summary>
        public static void RegisterScene(int sceneBuildIndex, Action build) => builders[sceneBuildIndex] = build;

        public static void LoadScene(int sceneBuildIndex)
        {
            pending.Add(new AsyncOperation { sceneBuildIndex = sceneBuildIndex });
            if (!Engine.InFrame)
                ActivatePending();
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            pending.Add(operation);
            return operation;
        }

        internal static void ActivatePending()
        {
            var operation = pending.FirstOrDefault(o => o.allowSceneActivation);
            if (operation == null)
                return;
            pending.Clear();
            Engine.LoadScene(builders[operation.sceneBuildIndex]);
            operation.isDone = true;
        }

        internal static void Reset() => pending.Clear();
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    /// <summary>Stand-in: an event is printed, not sent.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Stand-in: the game only imports this namespace.</summary>
    public interface ISocialPlatform { }
}
