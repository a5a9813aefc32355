// Stand-in for the Unity engine: the components, assets and inspector attributes that the game's
// scripts use. Nothing is drawn or heard: each keeps what it was told. It is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>Every clip played with PlayOneShot, oldest first.</summary>
        public List<AudioClip> PlayedOneShots { get; private set; } = new List<AudioClip>();

        /// <summary>
        /// In this stub isPlaying turns true on Play and never false again; in Unity it drops when
        /// the clip ends or Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;

        public void PlayOneShot(AudioClip clip) => PlayedOneShots.Add(clip);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public string LastTrigger { get; private set; }

        public string LastPlayed { get; private set; }

        public void SetTrigger(string name) => LastTrigger = name;

        public void SetBool(string name, bool value) => _bools[name] = value;

        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;

        public void Play(string stateName, int layer, float normalizedTime) => LastPlayed = stateName;
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : PropertyAttribute
    {
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        /// <summary>
        /// Only names set earlier are found here. Unity's mixer also reports an exposed parameter's
        /// default value.
        /// </summary>
        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
