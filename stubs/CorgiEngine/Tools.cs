// Stand-in for the Corgi Engine (used as it is): MoreMountains.Tools singletons, fades, movement, extensions and the object pooler.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.Tools
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>();
                if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return _instance;
            }
        }

        protected virtual void Awake() { _instance = this as T; }
    }

    // The first one lives across scene loads; any later one destroys itself.
    public class PersistentSingleton<T> : Singleton<T> where T : Component
    {
        protected override void Awake()
        {
            if (_instance == null) _instance = this as T;
            if (_instance == this) DontDestroyOnLoad(gameObject);
            else Destroy(gameObject);
        }
    }

    // Fades run on unscaled time, so they go on while the game is paused.
    public static class MMFade
    {
        internal static IEnumerator Run(float duration, Action<float> step, bool unscaled = true)
        {
            for (float t = 0; t < duration; t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                step(t / duration);
                yield return null;
            }
            step(1);
        }

        static IEnumerator Fade(Color from, Color to, float duration, Action<Color> set) => Run(duration, k => set(Color.Lerp(from, to, k)));

        public static IEnumerator FadeImage(Image target, float duration, Color color) => Fade(target.color, color, duration, c => target.color = c);
        public static IEnumerator FadeText(Text target, float duration, Color color) => Fade(target.color, color, duration, c => target.color = c);
        public static IEnumerator FadeSprite(SpriteRenderer target, float duration, Color color) => Fade(target.color, color, duration, c => target.color = c);

        public static IEnumerator FadeCanvasGroup(CanvasGroup target, float duration, float targetAlpha)
        {
            float from = target.alpha;
            return Run(duration, k => target.alpha = Mathf.Lerp(from, targetAlpha, k));
        }
    }

    public static class MMAnimator
    {
        public static void UpdateAnimatorBool(Animator animator, string parameterName, bool value) => animator.SetBool(parameterName, value);
    }

    public static class MMMovement
    {
        // Moves in game time from one point to the other and ends exactly on the target.
        public static IEnumerator MoveFromTo(GameObject mover, Vector3 from, Vector3 to, float duration, float approximationDistance)
            => MMFade.Run(duration, k => mover.transform.position = Vector3.Lerp(from, to, k), false);
    }

    public static class MMExtensions
    {
        public static void SetAlpha(this Image image, float alpha)
        {
            Color c = image.color;
            c.a = alpha;
            image.color = c;
        }

        public static void SetAlpha(this CanvasGroup group, float alpha) => group.alpha = alpha;
    }

    public class SimpleObjectPooler : MonoBehaviour
    {
        public GameObject GameObjectToPool;
        protected List<GameObject> _pool = new List<GameObject>();

        // An inactive object of the pool, or a new inactive copy added to it.
        public virtual GameObject GetPooledGameObject()
        {
            GameObject free = _pool.Find(o => o && !o.activeInHierarchy);
            if (free) return free;
            free = Instantiate(GameObjectToPool);
            free.SetActive(false);
            _pool.Add(free);
            return free;
        }
    }
}
