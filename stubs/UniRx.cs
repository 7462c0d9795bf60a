// Stand-in for UniRx and UniRx.Triggers (not served by any registry): the operators that the game's
// scripts call, handed on to System.Reactive. Delay, ThrottleFrame and ObserveEveryValueChanged run on
// the frames of the stand-in engine, never on a thread or the wall clock.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
  public struct Unit
  {
  }

  public interface IConnectableObservable<T> : IObservable<T>
  {
    IDisposable Connect();
  }

  // Advanced by the engine at the end of each frame.
  internal static class FrameClock
  {
    internal static readonly HistoricalScheduler Scheduler = new HistoricalScheduler();
    internal static readonly Subject<Unit> Frames = new Subject<Unit>();

    internal static void Tick(float deltaTime)
    {
      Scheduler.AdvanceBy(TimeSpan.FromSeconds(deltaTime));
      Frames.OnNext(default);
    }
  }

  public static class Observable
  {
    public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

    public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);

    public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, FrameClock.Scheduler);

    public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new Connectable<T>(Rx.Publish(source));

    // Gives the latest value once no other has come for frameCount frames.
    public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount) => Rx.Create<T>(observer =>
    {
      T latest = default;
      int left = 0;
      IDisposable frames = FrameClock.Frames.Subscribe(_ =>
      {
        if (left > 0 && --left == 0)
          observer.OnNext(latest);
      });
      return new CompositeDisposable(frames, source.Subscribe(x =>
      {
        latest = x;
        left = frameCount;
      }));
    });

    // Gives the current value on subscribe, then the value of each frame in which it changed.
    public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
      where TSource : class => Rx.Create<TProperty>(observer =>
    {
      TProperty value = propertySelector(source);
      observer.OnNext(value);
      // Unlike UniRx, the stream never completes when its source is a destroyed Unity object; it
      // runs until unsubscribed.
      return FrameClock.Frames.Subscribe(_ =>
      {
        TProperty next = propertySelector(source);
        if (EqualityComparer<TProperty>.Default.Equals(value, next))
          return;
        value = next;
        observer.OnNext(next);
      });
    });

    public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation) => Rx.Create<AsyncOperation>(observer =>
    {
      Action<AsyncOperation> done = x =>
      {
        observer.OnNext(x);
        observer.OnCompleted();
      };
      if (asyncOperation.isDone)
        done(asyncOperation);
      else
        asyncOperation.completed += done;
      return () => asyncOperation.completed -= done;
    });
  }

  public static class UnityUIComponentExtensions
  {
    public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(observer =>
    {
      Action click = () => observer.OnNext(default);
      button.onClick.AddListener(click);
      return () => button.onClick.RemoveListener(click);
    });
  }

  public static class ObservableExtensions
  {
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => System.ObservableExtensions.Subscribe(source, onNext);
  }

  public static class DisposableExtensions
  {
    // The subscription ends when the object is destroyed.
    public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
    {
      // A null object throws here, while UniRx disposes the subscription at once.
      gameObject.disposables.Add(disposable);
      return disposable;
    }

    public static T AddTo<T>(this T disposable, Component component) where T : IDisposable => disposable.AddTo(component.gameObject);
  }

  internal class Connectable<T> : IConnectableObservable<T>
  {
    private readonly System.Reactive.Subjects.IConnectableObservable<T> inner;

    internal Connectable(System.Reactive.Subjects.IConnectableObservable<T> inner) => this.inner = inner;

    public IDisposable Connect() => this.inner.Connect();

    public IDisposable Subscribe(IObserver<T> observer) => this.inner.Subscribe(observer);
  }
}

namespace UniRx.Triggers
{
  public class ObservableUpdateTrigger : MonoBehaviour
  {
    /// <summary>
    /// This subject never completes, whereas a UniRx trigger completes its stream when the object
    /// is destroyed. Here a destroyed or inactive object just stops getting Update.
    /// </summary>
    internal readonly Subject<Unit> update = new Subject<Unit>();

    private void Update() => this.update.OnNext(default);
  }

  public class ObservableSelectTrigger : MonoBehaviour, ISelectHandler
  {
    internal readonly Subject<BaseEventData> select = new Subject<BaseEventData>();

    public void OnSelect(BaseEventData eventData) => this.select.OnNext(eventData);
  }

  public static class ObservableTriggerExtensions
  {
    // Every Update of the component's object while it is active.
    public static IObservable<Unit> UpdateAsObservable(this Component component) => Trigger<ObservableUpdateTrigger>(component).update;

    public static IObservable<BaseEventData> OnSelectAsObservable(this UIBehaviour component) => Trigger<ObservableSelectTrigger>(component).select;

    private static T Trigger<T>(Component component) where T : Component, new() => component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
  }
}
