/*
 * Both builders create objects through Add, which makes an object with one component beside its
 * Transform, at the root unless a parent is given. Only the move stick, the flashlight and each
 * Body get parents. Each new object joins the engine's list at once, so FindObjectsOfType sees it
 * before any frame runs. BuildGame fills the fields the game scripts read. It then injects
 * GameSystem and GameSystemManager into every MonoBehaviour active at that moment, whichever
 * builder made it.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The engine's part: builds the loading scene and the game scene (TitleScene) as their scene files
/// would hold them, and injects the game scene before its first frame.
/// </summary>
public static class SceneBuilder
{
  public static InitScene BuildLoading()
  {
    InitScene init = Add<InitScene>("InitScene");
    init.loadCanvas = Add<CanvasGroup>("LoadCanvas");
    init.loadCanvas.alpha = 0;
    init.loadGaze = Add<Slider>("LoadGaze");
    DeadBreathSaveCore saveCore = Add<DeadBreathSaveCore>("DeadBreathSaveCore");
    // TextManager.GetText reads this data's langID, so it must be set before any text is asked
    // for.
    saveCore.savemanager = new SaveDataManager();
    saveCore.data = new DeadBreathSaveData();
    Add<TextManager>("TextManager");
    return init;
  }

  public static GameSystem BuildGame()
  {
    GameSystem system = Add<GameSystem>("GameSystem");
    system.state = GameSystem.GAME_STATE.INIT_SETTING;
    system.breathSystem = system.gameObject.AddComponent<BreathSystem>();
    system.gameObject.AddComponent<HeartSystem>();
    system.fade = Add<CanvasGroup>("Fade");
    // Fades and canvases start hidden, since a new CanvasGroup has alpha 1.
    system.fade.alpha = 0;
    system.clearCanvas = Add<CanvasGroup>("ClearCanvas");
    system.clearCanvas.alpha = 0;
    system.gameoverCanvas = Add<CanvasGroup>("GameoverCanvas");
    system.gameoverCanvas.alpha = 0;
    system.titleText = Add<Text>("TitleText");
    system.titleText.gameObject.AddComponent<CanvasGroup>();
    system.titleInfoText = Add<Text>("TitleInfoText");
    system.survivedValueText = Add<Text>("SurvivedValueText");
    system.mainLight = Add<Light>("MainLight");
    system.startPoint = new GameObject("StartPoint").transform;
    system.enemyInitPoint = new GameObject("EnemyInitPoint").transform;
    // The enemy starts 20 units along z from StartPoint, which stays at the origin.
    system.enemyInitPoint.position = new Vector3(0, 0, 20);

    GameSystemManager manager = Add<GameSystemManager>("GameSystemManager");
    manager.player = new GameObject("Player").transform;
    manager.inputManager = Add<InputManager>("InputManager");
    manager.inputManager.controls = new GameObject("Controls");
    // Because the stick sits under Controls, it reads 0 once InputManager.SetEnabled(false) hides
    // them. Scripts find the stick by this name.
    Add<UltimateJoystick>("MoveStick", manager.inputManager.controls.transform).joystickName = "MoveStick";
    manager.playerVCM = Add<PlayerWeapons>("PlayerWeapons");
    // The flashlight hangs under Player and is the one weapon that RemoveWeapons destroys.
    manager.playerVCM.weapons.Add(Add<Light>("Flashlight", manager.player).gameObject);

    CharaSelectSystem charaSelect = Add<CharaSelectSystem>("CharaSelectSystem");
    system.charaSelect = charaSelect;
    charaSelect.bottomText = Add<Text>("BottomText");
    charaSelect.playerList = new List<CharaData>();
    foreach (int id in new[] { 1, 2, 3 })
    {
      // Ids 1 to 3 index the names as id - 1, so id 2 gives Mia.
      CharaData chara = new CharaData { charaID = id, nameEn = new[] { "Ken", "Mia", "Leo" }[id - 1] };
      chara.anim = Add<Animator>(chara.nameEn);
      chara.chara = chara.anim.gameObject;
      new GameObject("Body").transform.parent = chara.chara.transform;
      chara.nameplate = Add<Text>("Nameplate");
      chara.nameplate.text = chara.nameEn;
      chara.selectButton = Add<Button>("SelectButton");
      // id is the foreach variable, so each listener keeps its own value, and Mia's button calls
      // GameStart(2).
      chara.selectButton.onClick.AddListener(() => charaSelect.GameStart(id));
      charaSelect.playerList.Add(chara);
    }

    GameInitSettingSystem settings = Add<GameInitSettingSystem>("GameInitSettingSystem");
    settings.submitButton = Add<Button>("SubmitButton");
    settings.langToggle = Add<Dropdown>("LangToggle");
    settings.difficultyToggle = Add<Dropdown>("DifficultyToggle");
    settings.enemyInfoText = Add<Text>("EnemyInfoText");

    EnemyBase enemy = Add<EnemyBase>("Enemy");
    enemy.transform.position = system.enemyInitPoint.position;
    enemy.anim = enemy.gameObject.AddComponent<Animator>();
    enemy.bt = enemy.gameObject.AddComponent<BehaviorTree>();
    enemy.agent = enemy.gameObject.AddComponent<NavMeshAgent>();
    // The damage target is a separate root object named Door, which EnemyTrigger destroys when its
    // durability reaches 0.
    enemy.damageObject = Add<EnemyTrigger>("Door");
    system.enemy = enemy;
    Add<DifficultyEvenDeleteObject>("Barricade");

    DiContainer container = new DiContainer();
    container.BindInstance(system);
    container.BindInstance(manager);
    // FindObjectsOfType skips inactive objects, so only objects active now are injected. This
    // happens before the first frame's Start.
    foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
      container.Inject(behaviour);
    return system;
  }

  private static T Add<T>(string name, Transform parent = null) where T : Component, new()
  {
    GameObject gameObject = new GameObject(name);
    gameObject.transform.parent = parent;
    return gameObject.AddComponent<T>();
  }
}
