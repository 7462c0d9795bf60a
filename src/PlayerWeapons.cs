using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
  public List<GameObject> weapons = new List<GameObject>();

  public void RemoveWeapons()
  {
    this.weapons.ForEach((System.Action<GameObject>) (x => Object.Destroy((Object) x)));
    this.weapons.Clear();
  }
}
