/*
 * Holds the player's weapon objects; RemoveWeapons destroys each and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
  public List<GameObject> weapons = new List<GameObject>();

  public void RemoveWeapons()
  {
    this.weapons.ForEach(x => Object.Destroy(x));
    this.weapons.Clear();
  }
}
