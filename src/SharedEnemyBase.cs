/// <summary>
/// Behavior Designer shared variable that holds an EnemyBase, can be built implicitly from one, and
/// prints as "null" when empty.
/// </summary>
[System.Serializable]
public class SharedEnemyBase : BehaviorDesigner.Runtime.SharedVariable<EnemyBase>
{

  public SharedEnemyBase()
    : base()
  {
  }

  public override string ToString()
  {
    return this.mValue != null ? this.mValue.ToString() : "null";
  }

  public static implicit operator SharedEnemyBase(EnemyBase value)
  {
    return new SharedEnemyBase() { mValue = value };
  }
}
