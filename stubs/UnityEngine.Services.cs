// Stand-in for Unity's audio mixer, scene manager and Unity Analytics (which prints each event).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();
        public AudioMixerSnapshot current;

        public AudioMixer(params string[] snapshotNames)
        {
            snapshots.AddRange(snapshotNames.Select(n => new AudioMixerSnapshot { name = n, audioMixer = this }));
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            return snapshots.FirstOrDefault(s => s.name == name);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;

        public void TransitionTo(float timeToReach)
        {
            audioMixer.current = this;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>A load takes effect at the start of the next frame: the last scene's objects are
    /// destroyed, but those kept by DontDestroyOnLoad, and the host builds the new one.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.scene };
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male, Female, Unknown
    }

    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Console.WriteLine("Unity Analytics: " + customEventName);
        }

        public static void SetUserGender(Gender gender)
        {
            Console.WriteLine("Unity Analytics: gender " + gender);
        }
    }
}
