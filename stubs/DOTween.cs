// Stand-in for DOTween (DG.Tweening): tweens start by themselves, a tween appended to a sequence plays
// inside it, and all run on the frame time that the stand-in engine hands on each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
  public class Tween
  {
    internal float duration;
    internal Action begin;
    internal Action<float> apply;
    protected Action complete;
    private float delay;
    private float elapsed;
    private bool started;

    internal Tween() => DOTween.active.Add(this);

    public Tween SetDelay(float delay)
    {
      this.delay = delay;
      return this;
    }

    public Tween OnComplete(Action action)
    {
      this.complete = action;
      return this;
    }

    public Tween Play() => this;

    // Advances the tween by deltaTime; true once it has completed.
    internal virtual bool Update(float deltaTime)
    {
      this.elapsed += deltaTime;
      if (this.elapsed < this.delay)
        return false;
      if (!this.started)
      {
        this.started = true;
        this.begin?.Invoke();
      }
      // Progress is linear in this stub, while DOTween eases with OutQuad by default.
      float t = this.duration <= 0 ? 1 : Math.Min(1, (this.elapsed - this.delay) / this.duration);
      this.apply(t);
      if (t < 1)
        return false;
      this.complete?.Invoke();
      return true;
    }
  }

  public class Sequence : Tween
  {
    private readonly List<Tween> tweens = new List<Tween>();
    private int current;

    internal Sequence()
    {
    }

    public Sequence Append(Tween tween)
    {
      DOTween.active.Remove(tween);
      this.tweens.Add(tween);
      return this;
    }

    internal override bool Update(float deltaTime)
    {
      // Time left over when a tween ends is dropped here rather than passed on to the next tween,
      // as DOTween would do. The sequence's own SetDelay is ignored.
      for (; this.current < this.tweens.Count; this.current++, deltaTime = 0)
      {
        if (!this.tweens[this.current].Update(deltaTime))
          return false;
      }
      this.complete?.Invoke();
      return true;
    }
  }

  public static class DOTween
  {
    internal static readonly List<Tween> active = new List<Tween>();

    public static Sequence Sequence() => new Sequence();

    public static void KillAll() => active.Clear();

    internal static void Update(float deltaTime)
    {
      foreach (Tween tween in active.ToList())
      {
        if (tween.Update(deltaTime))
          active.Remove(tween);
      }
    }
  }

  public static class ShortcutExtensions
  {
    // Moves alpha from its value when the tween starts.
    public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
    {
      float from = 0;
      return new Tween { duration = duration, begin = () => from = target.alpha, apply = t => target.alpha = from + (endValue - from) * t };
    }

    public static Tween DOLookAt(this Transform target, Vector3 towards, float duration)
    {
      Vector3 from = default, to = default;
      return new Tween
      {
        duration = duration,
        begin = () =>
        {
          from = target.eulerAngles;
          target.LookAt(towards);
          to = target.eulerAngles;
        },
        apply = t => target.eulerAngles = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t),
      };
    }
  }
}
