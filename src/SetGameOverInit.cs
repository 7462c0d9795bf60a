/// <summary>
/// Behavior tree action that hands the enemy's object to GameSystem.GameOverInit and reports
/// success on its first update.
/// </summary>
public class SetGameOverInit : BehaviorDesigner.Runtime.Tasks.Action
{
  public SharedEnemyBase enemy;

  public SetGameOverInit()
    : base()
  {
  }

  public override void OnStart()
  {
  }

  public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
  {
    this.enemy.Value.gamesystem.GameOverInit(this.enemy.Value.gameObject);
    return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
  }
}
