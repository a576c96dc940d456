// Stand-in for Unity's graphics, animation, audio, UI, physics-2D and event types. Nothing is drawn
// or heard: each keeps the state the scripts set and read. Animator and Animation advance with the
// frames over a 1-second placeholder clip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size of PNG data; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only the size is read and no pixels are kept, and JPG data gives false here, while
            // Unity's LoadImage also decodes JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, name = texture?.name ?? string.Empty };
    }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour { public Sprite sprite; }

    public class Camera : Behaviour { public float orthographicSize = 5f; }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour { public RenderMode renderMode; }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 720 × 1280 and can be written; in Unity they are read-only and report
        /// the real screen or window size.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public class ParticleSystem : Component
    {
        public MainModule main;
        public struct MainModule { public float duration; }
    }

    public class Animation : Behaviour
    {
        float left;
        public bool isPlaying => left > 0;
        public bool Play() { left = 1f; return true; }
        internal override void Tick(float dt) { if (left > 0) left -= dt; }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        int state;
        float time;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name) h = unchecked(h * 31 + c);
            return h;
        }

        public void Play(string stateName) => Play(StringToHash(stateName), 0, 0f);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state = stateNameHash;
            if (!float.IsNegativeInfinity(normalizedTime)) time = normalizedTime;
        }

        public void SetFloat(string name, float value) => floats[name] = value;
        /// <summary>
        /// A parameter that was never set reads as 1 here, so Tick keeps advancing; Unity gives 0
        /// for a parameter the controller lacks.
        /// </summary>
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 1f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { shortNameHash = state, normalizedTime = time };

        internal override void Tick(float dt) => time += dt * speed * GetFloat("Speed");
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// This stays true from Play until Stop, because clips here have no length; in Unity it
        /// turns false once a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// The body is empty, so nothing plays here, whereas Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
    }

    /// <summary>No simulation: a force only changes the velocity that the host may read.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void AddForce(Vector2 force) => velocity = velocity + force;
    }

    public partial class Behaviour
    {
        internal virtual void Tick(float dt) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public float lineSpacing = 1f;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Behaviour { public Texture texture; }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour { public string text = string.Empty; }
}

namespace TMPro
{
    // Stand-in for TextMeshPro's UI text.
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = string.Empty;
        public Color outlineColor = new Color(0, 0, 0, 1);
    }
}

namespace DG.Tweening
{
    // Stand-in for DOTween: local moves eased over the engine's frames.
    using UnityEngine;

    public enum Ease { OutQuad, OutBounce }

    public class Tweener
    {
        internal Ease ease = Ease.OutQuad;
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Move(target, duration, target.localPosition.x, endValue, (p, v) => { p.x = v; return p; });
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Move(target, duration, target.localPosition.y, endValue, (p, v) => { p.y = v; return p; });

        static Tweener Move(Transform target, float duration, float from, float to, Func<Vector3, float, Vector3> set)
        {
            var tween = new Tweener();
            float elapsed = 0;
            Action<float> step = null;
            step = dt =>
            {
                if (target == null) { Engine.RemoveTick(step); return; }
                elapsed = Math.Min(duration, elapsed + dt);
                float k = Tweener.Evaluate(tween.ease, duration <= 0 ? 1 : elapsed / duration);
                target.localPosition = set(target.localPosition, from + (to - from) * k);
                if (elapsed >= duration) Engine.RemoveTick(step);
            };
            Engine.AddTick(step);
            return tween;
        }
    }
}
