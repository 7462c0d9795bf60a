/*
 * Tracks the player's oxygen and hyperpnea each frame and plays breathing sounds. StopBreath and
 * StartBreath switch between holding and breathing. While held, oxygen drains, faster when the
 * move stick is off center. While breathing, oxygen refills and GameSystem updates its last listen
 * point every frame. Starting a breath soon after the previous start adds hyperpnea, and reaching
 * its maximum empties oxygen at once.
 */
using DarkTonic.MasterAudio;
using System;
using UniRx;
using UnityEngine;
using UniRx.Triggers;
using Zenject;

public class BreathSystem : MonoBehaviour
{
  /// <summary>
  /// Set only by Start and StartBreath, so hyperpnea timing measures the gap between successive
  /// breath starts.
  /// </summary>
  public System.DateTime lastBreathTime;
  public float maxOxygen = 100f;
  public float nowOxygen = 100f;
  public float roughBreathing = 1f;
  public float moveStateBreathing = 1f;
  public float gainRate = 1f;
  public float recoverRate = 0.1f;
  public float nowHyperpnea = 0.0f;
  public float maxHyperpnea = 100f;
  public float hyperpneaAddValue = 10f;
  public float hyperpneaGainValue = 1f;
  public float hyperpneaCheckMilliseconds = 500f;
  private bool isStopBreath = false;
  private float breathamount;

  [Inject]
  private GameSystem gamesystem;

  public bool stopBreath => this.isStopBreath;

  private void Start()
  {
    this.lastBreathTime = DateTime.Now;
    this.UpdateAsObservable().Subscribe(x =>
    {
        if (nowHyperpnea > 0.0)
            nowHyperpnea -= hyperpneaGainValue * Time.deltaTime;
        if (isStopBreath)
        {
            if (isMove())
                moveStateBreathing = 1f;
            else
                moveStateBreathing = 0.4f;
            // With default values the drain is 1 per second while moving and 0.4 while still, so a
            // full 100 lasts 100 or 250 seconds.
            nowOxygen -= gainRate * roughBreathing * moveStateBreathing * Time.deltaTime;
        }
        else
        {
            // Refill is 0.1 per second by default, so going from empty to full takes about 1000
            // seconds.
            if (nowOxygen < maxOxygen)
                nowOxygen += recoverRate * Time.deltaTime;
            else
                nowOxygen = maxOxygen;
            gamesystem.LastListenPointUpdate();
        }
        // Oxygen as a fraction of the maximum: 50 of 100 gives 0.5.
        breathamount = nowOxygen / maxOxygen * 1f;
    }).AddTo(this.gameObject);
  }

  public void StopBreath()
  {
    this.isStopBreath = true;
    this.StopBreathSE();
  }

  public void StartBreath(bool high = false)
  {
    this.isStopBreath = false;
    this.StartBreathSE(high);
    TimeSpan timeSpan = new TimeSpan(System.DateTime.Now.Ticks - this.lastBreathTime.Ticks);
    this.lastBreathTime = DateTime.Now;
    // With defaults, a restart under 500 ms adds 10, so about ten quick restarts reach 100, zero
    // the oxygen and blur the camera.
    if (timeSpan.TotalMilliseconds < hyperpneaCheckMilliseconds)
    {
        nowHyperpnea += hyperpneaAddValue;
        if (nowHyperpnea >= maxHyperpnea)
        {
            nowHyperpnea = 0.0f;
            nowOxygen = 0.0f;
            CameraPlay.Blur(2f);
        }
    }
  }

  public void Reset()
  {
    this.nowHyperpnea = 0.0f;
    this.nowOxygen = this.maxOxygen;
  }

  public bool isMove()
  {
    return UltimateJoystick.GetHorizontalAxis("MoveStick") != 0 || UltimateJoystick.GetVerticalAxis("MoveStick") != 0;
  }

  public void StartBreathSE(bool high = false)
  {
    if (high)
        MasterAudio.PlaySound3DFollowTransform("breathHigh", this.gamesystem.gm.player, 1f);
    else
        MasterAudio.PlaySound3DFollowTransform("breathNomal", this.gamesystem.gm.player, 1f);
  }

  public void StopBreathSE()
  {
    MasterAudio.StopAllOfSound("breathNomal");
    MasterAudio.PlaySound3DFollowTransform("breathStop", this.gamesystem.gm.player, 1f);
  }

  public float amount => this.breathamount;
}
