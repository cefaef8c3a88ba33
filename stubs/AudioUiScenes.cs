// Stand-in for the Unity engine's sound, particles, UI and scene loading, not the engine itself:
// written for this project from what src/ calls. Sound and particles are devices: a source keeps
// whether it plays and prints a line naming each sound it starts; a particle system keeps whether
// it is stopped.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("♪ " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("♪ " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isStopped { get; private set; } = true;

        public void Play()
        {
            isStopped = false;
        }

        public void Stop()
        {
            isStopped = true;
        }
    }

    public struct Rect
    {
        public float width;
    }

    public class RectTransform
    {
        public enum Axis { Horizontal }

        public Rect rect;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            rect.width = size;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class Image : Component
    {
        public RectTransform rectTransform { get; } = new RectTransform();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's scene builders, by build index.
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static int current { get; private set; }

        // Destroys every object of the running scene, then builds the scene of that index.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            current = sceneBuildIndex;
            builders[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.EventSystems
{
}
