/*
 * Enemy controller that registers with GameSystem, sets the behavior tree's walk speed and its own
 * attack damage from the saved difficulty, and keeps a state that the tree reads and writes. Each
 * frame during play, if the player is breathing and the enemy is idle, wandering or lost, it
 * switches to NOTICE, so breathing is what draws attention. The remaining methods let tree tasks
 * query the listen point, the player and the breath state, play footsteps and apply damage.
 */
using UnityEngine;
using UnityEngine.AI;
using DarkTonic.MasterAudio;
using Zenject;
using UniRx;
using UniRx.Triggers;
using BehaviorDesigner.Runtime;

public class EnemyBase : MonoBehaviour
{
  public Animator anim;
  public BehaviorTree bt;
  public EnemyBase.ENEMY_STATE state;
  public string footStepName = "enemyFootStep";
  public int attack = 30;
  [Inject]
  public GameSystem gamesystem; 
  public EnemyTrigger damageObject;
  public NavMeshAgent agent;  

  private void Start()
  {
    this.gamesystem.enemy = this;
    this.SetDifficulty();
    this.UpdateAsObservable().Where(x => this.gamesystem.state == GameSystem.GAME_STATE.PLAY).Where(x => !this.gamesystem.breathSystem.stopBreath).Where(x => this.HasMoveNoticeState()).Subscribe(x => this.state = EnemyBase.ENEMY_STATE.NOTICE).AddTo(this.gameObject);
  }

  private void SetDifficulty()
  {
    int difficulty = DeadBreathSaveCore.Instance.data.difficulty;
    if (difficulty == (int) GameSystem.DIFFICULTY.EASY)
    {
      this.bt.SetVariableValue("speedWalk", 1f);
      this.attack = 10;
    }
    else if (difficulty == (int) GameSystem.DIFFICULTY.NOMAL)
    {
      this.bt.SetVariableValue("speedWalk", 1.8f);
      this.attack = 20;
    }
    else
    {
      this.bt.SetVariableValue("speedWalk", 3f);
      this.attack = 999;
    }
  }

  private bool HasMoveNoticeState()
  {
    // Every other state, including NOTICE itself and ATTACK, blocks the switch.
    switch (this.state)
    {
      case EnemyBase.ENEMY_STATE.IDLE:
      case EnemyBase.ENEMY_STATE.WANDER:
      case EnemyBase.ENEMY_STATE.LOST:
        return true;
      default:
        return false;
    }
  }

  public GameObject GetLastListenPoint() => this.gamesystem.GetLastListenPoint();

  public GameObject GetPlayerObject() => this.gamesystem.gm.player.gameObject;

  public bool HasStopBreath() => this.gamesystem.breathSystem.stopBreath;

  public void EnemyFootStep() => MasterAudio.PlaySound3DAtTransform(this.footStepName, this.gameObject.transform);

  public void DamageObjectSend()
  {
    // Does nothing when no damage target is assigned.
    if (this.damageObject == null)
      return;
    this.damageObject.TakeDamage(this.attack);
  }

  public void TakeDamage() => this.state = EnemyBase.ENEMY_STATE.DAMAGE;

  public enum ENEMY_STATE
  {
    IDLE,
    WANDER,
    LOST,
    ATTACK,
    DAMAGE,
    TOUCHED,
    WAIT,
    NOTICE,
    SEEK,
    OBJECT_ATTACK,
    TUTORIAL,
  }
}
