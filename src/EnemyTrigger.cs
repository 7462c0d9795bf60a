using UnityEngine;

/// <summary>
/// A breakable object: damage lowers its durability, and at 0 or below it is destroyed.
/// </summary>
public class EnemyTrigger : MonoBehaviour
{
  public int durability = 100;

  public void TakeDamage(int damage)
  {
    this.durability -= damage;
    if (this.durability > 0)
      return;
    Object.Destroy(this.gameObject);
  }
}
