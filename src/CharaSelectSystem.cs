/*
 * Runs the character-select screen. It registers itself with GameSystem, chooses the bottom prompt
 * from how many players are alive, and forwards a pick to GameSystem.Ready. A click is accepted
 * only once until UpdateScene re-enables clicks. UpdateScene also puts every character marked dead
 * by SetDeadPlayer into its dead pose and hides its button.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CharaSelectSystem : MonoBehaviour
{
  [Inject]
  private GameSystem gamesystem;
  public List<CharaData> playerList;
  public bool buttonEnabled;
  public Text bottomText;

  private void Start()
  {
    gamesystem.charaSelect = this;
    this.buttonEnabled = true;
    this.bottomText.text = TextManager.Instance.GetText(54);
    // Re-picks the prompt whenever the saved language ID changes, so the text follows a language
    // switch.
    this.ObserveEveryValueChanged(x => DeadBreathSaveCore.Instance.data.langID).Subscribe(x =>
    {
      if (this.gamesystem.AliveCount() == 1)
        this.bottomText.text = TextManager.Instance.GetText(55);
      else if (this.gamesystem.AliveCount() == 2)
        this.bottomText.text = TextManager.Instance.GetText(56);
      else
        this.bottomText.text = TextManager.Instance.GetText(54);
    }).AddTo(this.gameObject);
  }

  public void GameStart(int playerID)
  {
    Debug.Log(string.Concat(this.buttonEnabled, "=", playerID));
    // Ignores further clicks after a pick until UpdateScene sets the flag back.
    if (!this.buttonEnabled)
      return;
    this.gamesystem.Ready(playerID);
    this.buttonEnabled = false;
  }

  public void SetDeadPlayer(int id)
  {
    // Unknown IDs are ignored.
    CharaData charaData = this.playerList.Where(x => x.charaID == id).FirstOrDefault();
    if (charaData == null)
      return;
    charaData.isDead = true;
  }

  public void UpdateScene()
  {
    this.buttonEnabled = true;
    Debug.Log("残り人数:" + this.gamesystem.AliveCount());
    if (this.gamesystem.AliveCount() == 1)
      this.bottomText.text = TextManager.Instance.GetText(55);
    else if (this.gamesystem.AliveCount() == 2)
      this.bottomText.text = TextManager.Instance.GetText(56);
    else
      this.bottomText.text = TextManager.Instance.GetText(54);
    this.playerList.ForEach(x =>
    {
      if (!x.isDead)
        return;
      x.anim.CrossFade("Dead", 0.0f);
      x.selectButton.interactable = false;
      x.nameplate.text = string.Empty;
      x.selectButton.gameObject.SetActive(false);
    });
  }

  public bool IsAllDead()
  {
    // An empty list counts as all dead.
    bool allDead = true;
    this.playerList.ForEach(x =>
    {
      if (x.isDead)
        return;
      allDead = false;
    });
    return allDead;
  }
}
