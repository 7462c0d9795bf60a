/*
 * Drives the first-run settings screen. It mirrors the saved language and difficulty into two
 * dropdowns, writes selections back into the save data, and on submit shows the fade, moves the
 * game to character select and saves. The language dropdown is hidden, and its three indices map
 * to three fixed language IDs in both directions.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GameInitSettingSystem : MonoBehaviour
{
  [Inject]
  private GameSystem gamesystem;
  public Button submitButton;
  public Dropdown langToggle;
  public Dropdown difficultyToggle;
  public Text enemyInfoText;  

  private void Start()
  {
    this.langToggle.gameObject.SetActive(false);
    if (DeadBreathSaveCore.Instance.data.langID == 10)
      this.langToggle.value = 0;
    else if (DeadBreathSaveCore.Instance.data.langID == 22)
      this.langToggle.value = 1;
    else if (DeadBreathSaveCore.Instance.data.langID == 28)
      this.langToggle.value = 2;
    // Uses the saved integer directly as the index, so the dropdown order has to match the
    // difficulty values.
    this.difficultyToggle.value = DeadBreathSaveCore.Instance.data.difficulty;
    this.UpdateInfoText(this.difficultyToggle.value);
    // These two subscriptions are disposed with the GameSystem's object, not this one's.
    this.langToggle.OnSelectAsObservable().Subscribe(x =>
    {
      if (this.langToggle.value == 0)
        DeadBreathSaveCore.Instance.data.langID = 10;
      else if (this.langToggle.value == 1)
        DeadBreathSaveCore.Instance.data.langID = 22;
      else if (this.langToggle.value == 2)
          DeadBreathSaveCore.Instance.data.langID = 28;
    }).AddTo(this.gamesystem);
    this.difficultyToggle.OnSelectAsObservable().Subscribe(x =>
    {
      DeadBreathSaveCore.Instance.data.difficulty = this.difficultyToggle.value;
      this.UpdateInfoText(this.difficultyToggle.value);
    }).AddTo(this.gamesystem);
    this.submitButton.OnClickAsObservable().Subscribe(x =>
    {
      this.gamesystem.fade.alpha = 1f;
      this.gamesystem.state = GameSystem.GAME_STATE.CHARA_SELECT;
      DeadBreathSaveCore.Instance.Save();
    }).AddTo(this.gameObject);
  }

  private void UpdateInfoText(int val)
  {
    this.enemyInfoText.text = "难度信息\n";
    if (val == (int) GameSystem.DIFFICULTY.EASY)
      this.enemyInfoText.text += string.Format("敌人速度: {0}\n敌人力量: {1}\n", "慢", "小");
    else if (val == (int) GameSystem.DIFFICULTY.NOMAL)
      this.enemyInfoText.text += string.Format("敌人速度: {0}\n敌人力量: {1}\n", "正常", "正常");
    else
      this.enemyInfoText.text += string.Format("敌人速度: {0}\n敌人力量: {1}\n", "快", "大");
  }
}
