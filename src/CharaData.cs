/*
 * Serializable inspector record that ties one selectable character's object, ID, UI widgets and
 * animator to its dead flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[Serializable]
public class CharaData
{
  public GameObject chara;
  public int charaID;
  public bool isDead;
  public Text nameplate;
  public Button selectButton;
  public Animator anim;
  public string nameEn = string.Empty;
}
