/*
 * Behavior Designer condition that succeeds when the shared enemy's current state equals
 * checkState, and fails otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;

public class CheckNPCState : Conditional {

	public SharedEnemyBase enemy;
    public EnemyBase.ENEMY_STATE checkState;
    public CheckNPCState() {}

    public override TaskStatus OnUpdate() {
		// Compared each update, so the result follows state changes between ticks.
		if (enemy.Value.state == checkState) {
			return TaskStatus.Success;
		}
		return TaskStatus.Failure;
    }
}
