/*
 * Drives the game's scenes through a frame-stepping engine and checks each stage of a round:
 * loading, settings, character selection, breathing, enemy behaviour, death, and game end or
 * clear. Each test begins from the Scene helpers, which clear the engine and save and rebuild the
 * scene. Engine.Run advances time, so every assertion rests on the seconds run up to that point.
 * Enemy behaviour-tree tasks are called directly through OnUpdate to force or read an enemy state
 * without waiting for the tree.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using STATE = GameSystem.GAME_STATE;
using ENEMY = EnemyBase.ENEMY_STATE;

public class GameSceneTests
{
  [Fact]
  public void LoadingFadesInLoadsTheTitleSceneAndFadesOut()
  {
    Scene.Clear();
    InitScene init = SceneBuilder.BuildLoading();
    Engine.Run(1.5f);
    // After 1.5 s the canvas is part-way through its fade, and the title scene is not loaded yet;
    // "Empty" was loaded by Scene.Clear.
    Assert.InRange(init.loadCanvas.alpha, 0.3f, 0.7f);
    Assert.Equal("Empty", SceneManager.lastLoaded);
    Engine.Run(1);
    // By 2.5 s the title scene is loaded, the gauge is full and the canvas still blocks input; by
    // 4 s it has faded out and lets input through.
    Assert.Equal("TitleScene", SceneManager.lastLoaded);
    Assert.Equal(1, init.loadGaze.value);
    Assert.True(init.loadCanvas.blocksRaycasts);
    Engine.Run(1.5f);
    Assert.Equal(0, init.loadCanvas.alpha);
    Assert.False(init.loadCanvas.blocksRaycasts);
  }

  [Fact]
  public void SettingsChooseTheDifficultyAndSubmitSavesAndOpensCharacterSelect()
  {
    GameSystem game = Scene.Game();
    GameInitSettingSystem settings = UnityEngine.Object.FindObjectOfType<GameInitSettingSystem>();
    // Before any choice the info text shows the default difficulty's wording.
    Assert.Contains("正常", settings.enemyInfoText.text);
    settings.difficultyToggle.value = 2;
    settings.difficultyToggle.Select();
    Assert.Equal(2, DeadBreathSaveCore.Instance.data.difficulty);
    Assert.Contains("快", settings.enemyInfoText.text);
    // Choosing a difficulty changes only the in-memory data; nothing reaches PlayerPrefs until
    // submit.
    Assert.False(PlayerPrefs.HasKey(nameof(DeadBreathSaveData)));
    settings.submitButton.Click();
    Assert.Equal(STATE.CHARA_SELECT, game.state);
    // Submitting moves to character select behind a full fade that has cleared one second later.
    Assert.Equal(1, game.fade.alpha);
    Assert.Equal(2, new SaveDataManager().Load<DeadBreathSaveData>(null).difficulty);
    Engine.Run(1);
    Assert.Equal(0, game.fade.alpha);
    Assert.Equal(TextManager.Instance.GetText(54), game.charaSelect.bottomText.text);
  }

  [Fact]
  public void APickLeadsThroughReadyToPlayAndASecondClickIsIgnored()
  {
    GameSystem game = Scene.Game();
    UnityEngine.Object.FindObjectOfType<GameInitSettingSystem>().submitButton.Click();
    Engine.Run(1);
    game.charaSelect.playerList[1].selectButton.Click();
    // The second click picks another character, but the first pick, Mia, is the one that plays.
    game.charaSelect.playerList[2].selectButton.Click();
    Engine.Run(0.6f);
    Assert.Equal(STATE.READY, game.state);
    Assert.Equal("Mia", game.titleText.text);
    Assert.Equal(TextManager.Instance.GetText(37), game.titleInfoText.text);
    // READY is reached by 0.6 s and PLAY by 3.2 s in total, when the title text is cleared and the
    // bgm and breathing sounds start.
    Engine.Run(2.6f);
    Assert.Equal(STATE.PLAY, game.state);
    Assert.Equal("Mia", game.currentPlayer.nameEn);
    Assert.Equal(string.Empty, game.titleText.text);
    Assert.Contains("bgm", MasterAudio.playing);
    Assert.Contains("breathNomal", MasterAudio.playing);
  }

  [Fact]
  public void HoldingDrainsOxygenFasterWhileMovingAndBreathingRefillsItToTheMax()
  {
    BreathSystem breath = Scene.Playing().breathSystem;
    UltimateJoystick stick = UnityEngine.Object.FindObjectOfType<UltimateJoystick>();
    // Holding the breath while pushing the stick forward: 10 s takes oxygen to 90, 10 s standing
    // still takes off only 4 more, and 10 s of breathing brings back 1.
    breath.StopBreath();
    stick.verticalAxis = 1;
    Engine.Run(10);
    Assert.Equal(90f, breath.nowOxygen, 0.1f);
    stick.verticalAxis = 0;
    Engine.Run(10);
    Assert.Equal(86f, breath.nowOxygen, 0.1f);
    breath.StartBreath();
    Engine.Run(10);
    Assert.Equal(87f, breath.nowOxygen, 0.1f);
    // Breathing refill stops at 100 and does not go past it.
    breath.nowOxygen = 99.95f;
    Engine.Run(1);
    Assert.Equal(100f, breath.nowOxygen);
  }

  [Fact]
  public void QuickResumesAddHyperpneaUntilTheMaxEmptiesOxygen()
  {
    BreathSystem breath = Scene.Playing().breathSystem;
    // With the last breath a second ago, the first resume adds no hyperpnea; each of the nine
    // quick resumes that follow adds 10, giving 90 with oxygen still full.
    breath.lastBreathTime = DateTime.Now.AddSeconds(-1);
    breath.StartBreath();
    Assert.Equal(0f, breath.nowHyperpnea);
    for (int i = 0; i < 9; i++)
      breath.StartBreath();
    Assert.Equal(90f, breath.nowHyperpnea);
    Assert.Equal(100f, breath.nowOxygen);
    // The resume that would reach the maximum empties both hyperpnea and oxygen.
    breath.StartBreath();
    Assert.Equal(0f, breath.nowHyperpnea);
    Assert.Equal(0f, breath.nowOxygen);
  }

  [Theory]
  [InlineData(0, 1f, 10)]
  [InlineData(1, 1.8f, 20)]
  [InlineData(2, 3f, 999)]
  public void TheEnemysSpeedAndAttackFollowTheDifficulty(int difficulty, float speed, int attack)
  {
    EnemyBase enemy = Scene.Game(difficulty).enemy;
    // Difficulty 0 gives walk speed 1 and attack 10, 1 gives 1.8 and 20, and 2 gives 3 and 999.
    Assert.Equal(speed, enemy.bt.variables["speedWalk"]);
    Assert.Equal(attack, enemy.attack);
  }

  [Fact]
  public void TheEnemyNoticesABreathingPlayerInPlayOnlyFromACalmState()
  {
    GameSystem game = Scene.Game();
    EnemyBase enemy = game.enemy;
    Engine.Run(0.1f);
    Assert.Equal(ENEMY.IDLE, enemy.state);
    game.breathSystem.StopBreath();
    // The breath is held when play begins, so the enemy stays idle.
    Scene.Play(game);
    Assert.Equal(ENEMY.IDLE, enemy.state);
    new SetNPCState { enemy = enemy, state = ENEMY.ATTACK }.OnUpdate();
    // Breathing while the enemy attacks does not change its state.
    game.breathSystem.StartBreath();
    Engine.Run(0.1f);
    Assert.Equal(ENEMY.ATTACK, enemy.state);
    // From LOST, a breathing player is noticed within 0.1 s.
    new SetNPCState { enemy = enemy, state = ENEMY.LOST }.OnUpdate();
    Engine.Run(0.1f);
    Assert.Equal(BehaviorDesigner.Runtime.Tasks.TaskStatus.Success, new CheckNPCState { enemy = enemy, checkState = ENEMY.NOTICE }.OnUpdate());
    Assert.Equal(BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure, new CheckNPCState { enemy = enemy, checkState = ENEMY.LOST }.OnUpdate());
  }

  [Fact]
  public void TheEnemysDamageBreaksTheObject()
  {
    EnemyBase enemy = Scene.Game().enemy;
    EnemyTrigger door = enemy.damageObject;
    // Four hits leave the object at durability 20 and still present; the fifth destroys it, which
    // Unity's == reports as null.
    for (int i = 0; i < 4; i++)
      enemy.DamageObjectSend();
    Assert.Equal(20, door.durability);
    Assert.False(door == null);
    enemy.DamageObjectSend();
    Assert.True(door == null);
    // A hit after the object is gone must not throw.
    enemy.DamageObjectSend();
  }

  [Fact]
  public void ANearEnemyBringsFearTheHeartAndALouderBgm()
  {
    GameSystem game = Scene.Playing();
    HeartSystem heart = game.GetComponent<HeartSystem>();
    // At distance 2 the breathing takes the fear rate, the heart sound plays and the bgm is at
    // 0.64.
    game.enemy.agent.Warp(new Vector3(0, 0, 2));
    Engine.Run(0.2f);
    Assert.Equal(heart.fearRate, game.breathSystem.roughBreathing);
    Assert.Contains("heart", MasterAudio.playing);
    Assert.Equal(0.64f, MasterAudio.volumes["bgm"], 0.001f);
    // At 6 the breathing goes back to the normal rate, the heart stops and the bgm falls to 0.32;
    // at 12 the bgm is silent.
    game.enemy.agent.Warp(new Vector3(0, 0, 6));
    Engine.Run(0.2f);
    Assert.Equal(heart.nomalRate, game.breathSystem.roughBreathing);
    Assert.DoesNotContain("heart", MasterAudio.playing);
    Assert.Equal(0.32f, MasterAudio.volumes["bgm"], 0.001f);
    game.enemy.agent.Warp(new Vector3(0, 0, 12));
    Engine.Run(0.1f);
    Assert.Equal(0f, MasterAudio.volumes["bgm"]);
  }

  [Fact]
  public void ACatchKillsTheCharacterAndTheNextSelectHidesIt()
  {
    GameSystem game = Scene.Playing();
    GameObject weapon = game.gm.playerVCM.weapons[0];
    UnityEngine.Object.FindObjectOfType<UltimateJoystick>().verticalAxis = 1;
    game.gm.player.position = new Vector3(1, 0, 5);
    game.enemy.agent.Warp(new Vector3(1, 0, 7));
    // A catch zeroes the held stick, destroys the weapon, marks the first character dead and sets
    // the enemy to NOTICE, then ATTACK 0.7 s later.
    Scene.Catch(game);
    Assert.Equal(STATE.GAMEOVER, game.state);
    Assert.Equal(0, UltimateJoystick.GetVerticalAxis("MoveStick"));
    Assert.True(weapon == null);
    Assert.Empty(game.gm.playerVCM.weapons);
    Assert.True(game.charaSelect.playerList[0].isDead);
    Assert.Equal(ENEMY.NOTICE, game.enemy.state);
    Engine.Run(0.7f);
    Assert.Equal(ENEMY.ATTACK, game.enemy.state);
    Engine.Run(2.7f);
    Assert.Equal(STATE.CHARA_SELECT, game.state);
    Animator body = UnityEngine.Object.FindObjectsOfType<Animator>().Single(x => x.currentState == "Dead");
    Assert.Equal(new Vector3(1, 0, 5), body.transform.position);
    // The body and each of its direct children are moved to layer 17.
    Assert.All(new[] { body.transform }.Concat(body.transform.Cast<Transform>()), x => Assert.Equal(17, x.gameObject.layer));
    // After 3.6 s more, the dead character's button and nameplate are hidden, the enemy is back at
    // its start point and the bottom text changes.
    Engine.Run(3.6f);
    CharaData dead = game.charaSelect.playerList[0];
    Assert.False(dead.selectButton.gameObject.activeSelf);
    Assert.Equal(string.Empty, dead.nameplate.text);
    Assert.Equal(game.enemyInitPoint.position, game.enemy.transform.position);
    Assert.Equal(TextManager.Instance.GetText(55), game.charaSelect.bottomText.text);
    // Clicking the hidden button of a dead character leaves the game in character select.
    dead.selectButton.Click();
    Engine.Run(1);
    Assert.Equal(STATE.CHARA_SELECT, game.state);
  }

  [Fact]
  public void OnHardTheEnemyStaysWhereItCaughtThePlayer()
  {
    GameSystem game = Scene.Playing(2);
    game.enemy.agent.Warp(new Vector3(1, 0, 7));
    Scene.Catch(game);
    Engine.Run(7);
    Assert.Equal(STATE.CHARA_SELECT, game.state);
    // On difficulty 2 the enemy is not sent back to its start point after a catch.
    Assert.Equal(new Vector3(1, 0, 7), game.enemy.transform.position);
  }

  [Fact]
  public void WhenAllAreDeadTheGameEndsInTheTitleScene()
  {
    GameSystem game = Scene.Playing();
    // With characters 2 and 3 already dead, catching the first leaves no one alive.
    game.charaSelect.SetDeadPlayer(2);
    game.charaSelect.SetDeadPlayer(3);
    Scene.Catch(game);
    Engine.Run(3);
    Assert.Equal(STATE.GAMEEND, game.state);
    // The game object is still alive 12 s after the catch and is destroyed when the title scene
    // loads a second later.
    Engine.Run(9);
    Assert.False(game == null);
    Engine.Run(1);
    Assert.Equal("TitleScene", SceneManager.lastLoaded);
    Assert.True(game == null);
  }

  [Theory]
  [InlineData(0, 50)]
  [InlineData(1, 51)]
  public void AClearShowsTheSurvivorsByDeathsThenTheTitleScene(int deaths, int textID)
  {
    GameSystem game = Scene.Playing();
    for (int i = 1; i <= deaths; i++)
    {
      // Each death is a catch, 7 s of waiting and a pick of the next character, so the survivor
      // count drops by one.
      Scene.Catch(game);
      Engine.Run(7);
      Scene.Play(game, i + 1);
    }
    game.GameClear();
    Assert.Equal(TextManager.Instance.GetText(textID), game.survivedValueText.text);
    Engine.Run(6.5f);
    Assert.Equal("TitleScene", SceneManager.lastLoaded);
    Assert.True(game == null);
  }

  [Theory]
  [InlineData(1, false)]
  [InlineData(2, true)]
  public void AnObjectIsRemovedOnItsDifficultyOnly(int difficulty, bool kept)
  {
    Scene.Game(difficulty);
    // The object is kept on difficulty 2 and removed on difficulty 1.
    Assert.Equal(kept, UnityEngine.Object.FindObjectOfType<DifficultyEvenDeleteObject>() != null);
  }
}
