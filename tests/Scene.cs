using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from an empty engine with no save, through the example's scene builder.
/// </summary>
public static class Scene
{
  public static void Clear()
  {
    SceneManager.LoadScene("Empty");
    DOTween.KillAll();
    PlayerPrefs.DeleteAll();
    MasterAudio.playing.Clear();
    MasterAudio.volumes.Clear();
  }

  public static GameSystem Game(int difficulty = 1)
  {
    Clear();
    SceneBuilder.BuildLoading();
    DeadBreathSaveCore.Instance.data.difficulty = difficulty;
    GameSystem game = SceneBuilder.BuildGame();
    Engine.Run(0.02f);
    return game;
  }

  /// <summary>
  /// Submits the settings, then picks the character and runs until PLAY.
  /// </summary>
  public static GameSystem Play(GameSystem game, int charaID = 1)
  {
    if (game.state == GameSystem.GAME_STATE.INIT_SETTING)
    {
      Object.FindObjectOfType<GameInitSettingSystem>().submitButton.Click();
      Engine.Run(1);
    }
    game.charaSelect.playerList[charaID - 1].selectButton.Click();
    Engine.Run(3.5f);
    return game;
  }

  public static GameSystem Playing(int difficulty = 1) => Play(Game(difficulty));

  public static void Catch(GameSystem game) => new SetGameOverInit { enemy = game.enemy }.OnUpdate();
}
