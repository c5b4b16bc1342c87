// Stand-in for the Unity engine's built-in components (Camera, Collider, Animation, ParticleSystem,
// AudioSource, AudioClip) and LayerMask: the members the game calls. Nothing is rendered or heard;
// each keeps the state that the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var go in EngineHost.Objects())
                {
                    var camera = go.GetComponent<Camera>();
                    if (go.activeInHierarchy && camera != null && camera.enabled)
                    {
                        list.Add(camera);
                    }
                }
                return list.ToArray();
            }
        }
    }

    public static class LayerMask
    {
        private static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            // Only the built-in layer names are known here, so any user-defined layer name gives
            // -1, unlike Unity, which also finds the layers named in the project's settings.
            return System.Array.IndexOf(builtInLayers, layerName);
        }
    }

    public class Collider : Behaviour
    {
    }

    public class Animation : Behaviour
    {
        public float time;

        public void Rewind()
        {
            time = 0f;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        /// <summary>
        /// Plays nothing and leaves isPlaying as it was, unlike Unity, which plays the given clip
        /// once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }
}
