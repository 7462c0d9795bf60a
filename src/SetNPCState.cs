/// <summary>
/// Behavior tree action that writes its configured state onto the shared enemy and succeeds in the
/// same tick.
/// </summary>
public class SetNPCState : BehaviorDesigner.Runtime.Tasks.Action
{
  public SharedEnemyBase enemy;
  public EnemyBase.ENEMY_STATE state;

  public SetNPCState()
    : base()
  {
  }

  public override void OnStart()
  {
  }

  public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
  {
    this.enemy.Value.state = this.state;
    return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
  }
}
