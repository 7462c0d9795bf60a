/*
 * Serializable settings and progress persisted by DeadBreathSaveCore; langID defaults to -1 and
 * both sliders to 0.5.
 */
using System;
using Sirenix.Serialization;
using UnityEngine;

[Serializable]
public class DeadBreathSaveData
{
  public int playCount;
  public bool isInitEnemyComplate;
  public int langID = -1;
  public float sensitivityValue = 0.5f;
  public float brightnessValue = 0.5f;
  public int difficulty = 1;
}
