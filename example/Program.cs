/*
 * The objects looked up once below are reused by every command, so each must be active when it is
 * looked up. A command that fails to parse prints the usage line instead of the status line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host: runs the loading scene until the title scene is loaded, builds the game scene, then plays it
// from commands on standard input, one a line, printing one status line after each.
SceneBuilder.BuildLoading();
// Each pass runs five frames of 0.02 s, the ceiling of 0.1 / 0.02 less a small margin. The loop
// ends only when a scene load records TitleScene.
while (SceneManager.lastLoaded != "TitleScene")
  Engine.Run(0.1f);
GameSystem game = SceneBuilder.BuildGame();
// One frame, so Start runs on the built behaviours before the lookups below and before the first
// command.
Engine.Run(0.02f);
GameInitSettingSystem settings = UnityEngine.Object.FindObjectOfType<GameInitSettingSystem>();
UltimateJoystick stick = UnityEngine.Object.FindObjectOfType<UltimateJoystick>();
EnemyBase enemy = game.enemy;
string line;
while ((line = Console.ReadLine()) != null)
{
  // Empty entries are dropped, so blank lines and runs of spaces are skipped.
  string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
  if (words.Length == 0)
    continue;
  try
  {
    Run(words);
  }
  catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
  {
    // Reached on a bad number, a missing argument, an unknown enemy state (Enum.Parse throws
    // ArgumentException) or an unknown command.
    Console.WriteLine("usage: wait S | difficulty N | submit | pick ID | hold | breathe | stick X Y | enemy X Z | npc STATE | check STATE | catch | hit | goal");
    continue;
  }
  // bgm reads 1 until the game first sets that group's volume. Invariant culture keeps a dot in
  // every decimal.
  Console.WriteLine(string.Create(CultureInfo.InvariantCulture,
    $"state={game.state} oxygen={game.breathSystem.nowOxygen:F1} hyperpnea={game.breathSystem.nowHyperpnea:F1} enemy={enemy.state} {enemy.transform.position} " +
    $"title=\"{game.titleText.text}\" info=\"{game.titleInfoText.text}\" bottom=\"{game.charaSelect.bottomText.text}\" survived=\"{game.survivedValueText.text}\" fade={game.fade.alpha:F2} " +
    $"sounds=[{string.Join(",", MasterAudio.playing)}] bgm={MasterAudio.volumes.GetValueOrDefault("bgm", 1f):F2} scene={SceneManager.lastLoaded}"));
}

void Run(string[] words)
{
  // Arguments are parsed only when a case needs them, so extra words are ignored.
  float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
  EnemyBase.ENEMY_STATE State() => Enum.Parse<EnemyBase.ENEMY_STATE>(words[1], true);
  switch (words[0])
  {
    case "wait":
      Engine.Run(Number(1));
      break;
    case "difficulty":
      // The cast truncates, so 1.9 gives 1. Select then sends OnSelect to the dropdown's select
      // handlers.
      settings.difficultyToggle.value = (int) Number(1);
      settings.difficultyToggle.Select();
      break;
    case "submit":
      settings.submitButton.Click();
      break;
    case "pick":
      game.charaSelect.playerList.FirstOrDefault(x => x.charaID == (int) Number(1))?.selectButton.Click();
      break;
    case "hold":
      game.breathSystem.StopBreath();
      break;
    case "breathe":
      game.breathSystem.StartBreath();
      break;
    case "stick":
      stick.horizontalAxis = Number(1);
      stick.verticalAxis = Number(2);
      break;
    case "enemy":
      enemy.agent.Warp(new Vector3(Number(1), 0, Number(2)));
      break;
    case "npc":
      // Each task is built fresh, given the enemy, and ticked once with OnUpdate rather than
      // through a running tree.
      new SetNPCState { enemy = enemy, state = State() }.OnUpdate();
      break;
    case "check":
      Console.WriteLine("check " + new CheckNPCState { enemy = enemy, checkState = State() }.OnUpdate());
      break;
    case "catch":
      new SetGameOverInit { enemy = enemy }.OnUpdate();
      break;
    case "hit":
      enemy.DamageObjectSend();
      break;
    case "goal":
      game.GameClear();
      break;
    default:
      throw new ArgumentException(words[0]);
  }
}
