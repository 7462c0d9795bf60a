/*
 * Runs one round-based play session in which characters take turns surviving an enemy, driven by
 * changes to the public state field. Start polls that field every frame, shares the one stream
 * among several filtered subscriptions, and each subscription reacts to the state it watches,
 * sometimes after a fixed delay. Ready moves CHARA_SELECT to READY and then PLAY; GameOverInit
 * moves to GAMEOVER; GameOver chooses between CHARA_SELECT and GAMEEND. GameEnd and GameClear run
 * closing sequences that show an ad and reload TitleScene. A second component scales breathing and
 * plays a heartbeat when the enemy comes near.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DarkTonic.MasterAudio;
using DG.Tweening;
using Google2u;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UniRx;
using UniRx.Triggers;
using Zenject;
using System.Collections.Generic;

public class GameSystem : MonoBehaviour
    {
        public enum DIFFICULTY
        {
            EASY,
            NOMAL,
            HARD
        }

        public enum GAME_STATE
        {
            NONE,
            PAUSE,
            PLAY,
            CLEAR,
            GAMEOVER,
            EVENT,
            CHARA_SELECT,
            READY,
            INIT_SETTING,
            GAMEEND
        }

        /// <summary>
        /// Setting this field from any method is what moves the game on, because the subscriptions
        /// built in Start react to its new value.
        /// </summary>
        public GameSystem.GAME_STATE state;

        private Dictionary<string, object> analyticsData = new Dictionary<string, object>();

        private Transform lastListenPoint;

        private GameObject lastListenPointObject;

        public BreathSystem breathSystem;

        public EnemyBase enemy;

        public Transform enemyInitPoint;

        [Inject]
        public  GameSystemManager gm;

        public Transform startPoint;

        public CanvasGroup fade;

        public CanvasGroup clearCanvas;

        public CanvasGroup gameoverCanvas;

        public Text titleText;

	    public Text titleInfoText;
	    
	    public Text survivedValueText;

        /// <summary>
        /// Counts Ready calls in this session; it picks the intro texts, the re-select path and the
        /// clear texts, unlike the saved playCount that counts whole sessions.
        /// </summary>
        private int playCount;

        public CharaData currentPlayer;

        public CharaSelectSystem charaSelect;

        public Light mainLight;

        private void Start()
        {

            // A standalone object, so that the stored listen point stays where it was put instead
            // of moving with the player.
            lastListenPointObject = new GameObject();
            this.lastListenPointObject.name = "LastListenPoint";
            DeadBreathSaveCore.Instance.data.playCount++;// 加入游戏次数统计

            // Publish with Connect makes all subscriptions below share one per-frame observation
            // of state instead of each polling it separately.
            var observeState = this.ObserveEveryValueChanged(x => state).Publish();
            observeState.Connect();

            observeState
                .Where(x => x == GAME_STATE.PLAY)
                .Subscribe(x =>
                {
                    this.titleText.text = string.Empty;
                    this.titleInfoText.text = string.Empty;
                    gm.inputManager.SetEnabled(true);
                    MasterAudio.StopAllOfSound("bgm");
                    MasterAudio.PlaySound("bgm");
                    breathSystem.StartBreathSE();
                }).AddTo(this.gameObject);

            // On the first selection the screen fades in straight away; later selections go
            // through the delayed branch below instead.
            observeState
                .Where(x => x == GAME_STATE.CHARA_SELECT)
                .Where(x => playCount == 0)
                .Subscribe(x =>
                {
                    this.fade.DOFade(0, 0.5F).OnComplete(() => { CharaSelect(); });
                }).AddTo(this.gameObject);

            observeState
                .Where(x => x == GAME_STATE.CHARA_SELECT)
                .Where(x => playCount > 0)
                .Delay(TimeSpan.FromSeconds(3.5f))
                .Subscribe(x =>
                {
                    // On every difficulty except HARD the enemy is warped back to its start point
                    // before the next character is chosen.
                    if (DeadBreathSaveCore.Instance.data.difficulty!=(int)DIFFICULTY.HARD)
                    {
                        this.enemy.agent.Warp(enemyInitPoint.position);
                    }
                    CharaSelect(); }).AddTo(this.gameObject);

            observeState
                .Where(x => x == GAME_STATE.GAMEOVER)
                .Delay(TimeSpan.FromSeconds(2.0f))
                .Subscribe(x => { GameOver(); }).AddTo(this.gameObject);

            observeState
                .Where(x => x == GAME_STATE.GAMEEND)
                .Delay(TimeSpan.FromSeconds(4.0f))
                .Subscribe(x => { this.GameEnd(); }).AddTo(this.gameObject);

            //处理BGM声音
            float distance = 0;
            float maxVol = 0.8f;
            float soundDistance = 10.0f;

            // While playing, BGM volume rises as the enemy nears: at a distance of 4 the volume is
            // (10 - 4) / 10 * 0.8 = 0.48, and at 10 or more it is 0.
            this.UpdateAsObservable()
                .Where(x => state == GAME_STATE.PLAY)
                .Subscribe(x =>
                {
                    distance = Vector3.Distance(this.enemy.transform.position, this.gm.player.transform.position);
                    if (distance <= soundDistance)
                    {
                        MasterAudio.SetGroupVolume("bgm", (soundDistance - distance) / soundDistance * maxVol);
                    }
                    else
                    {
                        MasterAudio.SetGroupVolume("bgm", 0);
                    }

                }).AddTo(this.gameObject);


        }

        /// <summary>
        /// Resets the player to the start pose and refreshes the selection scene under a fade, so
        /// each new character begins from the same place.
        /// </summary>
        public void CharaSelect()
        {
            AnalyticsSend(false,false,playCount);
            this.gm.player.position = this.startPoint.position;
            this.gm.player.eulerAngles = this.startPoint.eulerAngles;
            charaSelect.UpdateScene();
            this.titleText.GetComponent<CanvasGroup>().DOFade(0, 0.5F);
            this.fade.DOFade(0, 0.5F).OnComplete(() =>
            {
                titleText.text = string.Empty;
                titleInfoText.text = string.Empty;
            });
        }

        /// <summary>
        /// Called with the chosen character's ID; FirstOrDefault gives null if no entry in
        /// playerList matches, and currentPlayer is read later without a check.
        /// </summary>
        public void Ready(int playerID)
        {

            using AndroidJavaClass adManager = new AndroidJavaClass("com.xiaomiad.ADManager");
            adManager.CallStatic("ShowBanner");



            currentPlayer = charaSelect.playerList.Where(x => x.charaID == playerID).FirstOrDefault();

            // Fades to black, shows the round texts for this playCount, then after a 2 second hold
            // fades back in and sets PLAY, which enables input and starts the BGM.
            fade.DOFade(1, 0.5F).OnComplete(() =>
            {
                state = GAME_STATE.READY;
                // Only counts 0 to 2 have texts here; playCount is read before the increment
                // below, so the first round uses texts 1 and 37.
                if (playCount == 0)
                {
                    this.titleText.text = TextManager.Instance.GetText(1);
                    this.titleInfoText.text = TextManager.Instance.GetText(37);
                }
                else if (playCount == 1)
                {
                    this.titleText.text = TextManager.Instance.GetText(2);
                    this.titleInfoText.text = TextManager.Instance.GetText(38);
                }
                else if (playCount == 2)
                {
                    this.titleText.text = TextManager.Instance.GetText(3);
                    this.titleInfoText.text = TextManager.Instance.GetText(39);
                }
                   

                titleText.text = (currentPlayer.nameEn);
	            Debug.LogError("this.titleText是："+ this.titleText.text);
                playCount++;
               
                this.titleText.GetComponent<CanvasGroup>().DOFade(0, 0.5F).SetDelay(2.0f);
                this.fade.DOFade(0, 0.5F).SetDelay(2.0f).OnComplete(() =>
                {
                    state = GAME_STATE.PLAY;
                });

            });
        }

        /// <summary>
        /// The state check stops repeated hits from restarting the death sequence once GAMEOVER has
        /// been set.
        /// </summary>
        public void GameOverInit(GameObject enemy)
        {
            if (state != GAME_STATE.GAMEOVER)
            {
                gm.playerVCM.RemoveWeapons();
                gm.inputManager.SetEnabled(false);
                charaSelect.SetDeadPlayer(currentPlayer.charaID);
                // The player turns to face the enemy first; only when that tween ends does the
                // enemy face back and switch to ATTACK.
                gm.player.transform.DOLookAt(enemy.transform.position, 0.4f).SetDelay(0.2f).OnComplete(() =>
                {
                    enemy.transform.LookAt(gm.player.transform);
                    enemy.GetComponent<EnemyBase>().state = EnemyBase.ENEMY_STATE.ATTACK;
                }).Play();
                // Setting GAMEOVER here makes the subscription in Start call GameOver two seconds
                // later.
                state = GAME_STATE.GAMEOVER;

            }

        }

        /// <summary>
        /// After the fade to black, a corpse is left at the player's spot and the state goes to
        /// GAMEEND if every character is dead, otherwise back to CHARA_SELECT for the next one.
        /// </summary>
        public void GameOver()
        {
            this.titleText.text = $"{currentPlayer.nameEn} 死了！";
            this.titleText.GetComponent<CanvasGroup>().DOFade(1, 0.5F).SetDelay(2.0f);
            this.fade.DOFade(1, 0.5F).OnComplete(() =>
            {
                CameraPlay.Fade_OFF(0);
                breathSystem.Reset();
                CreateDeadBody();
                if (charaSelect.IsAllDead())
                {
                    state = GAME_STATE.GAMEEND;
                }
                else
                {
                    state = GAME_STATE.CHARA_SELECT;
                }


            });
            // Runs at once, without waiting for the fade above to finish.
            ShowAD();
        }

        /// <summary>
        /// Copies only the player's current position, so listeners reading GetLastListenPoint get
        /// where the player was at the last call.
        /// </summary>
        public void LastListenPointUpdate()
        {
            if (this.gm.player != null)
            {
                lastListenPoint = this.gm.player;
                lastListenPointObject.transform.position = this.gm.player.position;
            }
        }

        public GameObject GetLastListenPoint()
        {
            return lastListenPointObject;
        }

        public string GetSystemText(int id)
        {
            return TextManager.Instance.GetText(id);
        }

        /// <summary>
        /// Spawns the character's model at the player's position and rotation and jumps straight
        /// into the Dead animation with no blend time.
        /// </summary>
        public void CreateDeadBody()
        {
            var dead = GameObject.Instantiate(currentPlayer.chara);
            dead.transform.position = this.gm.player.transform.position;
            dead.transform.rotation = this.gm.player.transform.rotation;
            dead.SetLayerRecursively(17);
            dead.GetComponent<Animator>().CrossFade("Dead", 0);
        }

        public void GameEnd()
        {
            AnalyticsSend(false,true,playCount);
            fade.alpha = 1;
            this.titleText.text = string.Empty;

            // Shows the game over canvas for 0.5 seconds, holds it on black for 5 seconds, fades
            // it out, then shows an ad and returns to TitleScene.
            var sequence = DOTween.Sequence();
            sequence.Append(this.gameoverCanvas.DOFade(1, 0.5F));
            sequence.Append(fade.DOFade(1, 0.1F));
            sequence.Append(this.gameoverCanvas.DOFade(0, 0.5F).SetDelay(5.0f));
            sequence.OnComplete(() =>
            {
                ShowAD();
                SceneManager.LoadScene("TitleScene");
            });
        }

        public void GameClear()
        {
            AnalyticsSend(true, false, playCount);
            clearCanvas.blocksRaycasts = true;

	        // Every Ready call beyond the first followed a death, so one round gives 0 and text
	        // 50; values above 2 leave the text unchanged.
	        int deathCount = playCount - 1;

	        if (deathCount == 0)
	        {
		        survivedValueText.text = TextManager.Instance.GetText(50);
	        }
	        else if (deathCount == 1)
	        {
		        survivedValueText.text = TextManager.Instance.GetText(51);
	        }
	        else if (deathCount == 2)
	        {
		        survivedValueText.text = TextManager.Instance.GetText(52);
	        }

			var sequence = DOTween.Sequence();
            sequence.Append(this.clearCanvas.DOFade(1, 0.5F));
            sequence.Append(fade.DOFade(1, 0.1F));
            sequence.Append(this.clearCanvas.DOFade(0, 0.5F).SetDelay(5.0f));
            sequence.OnComplete(() =>
            {

                ShowAD();
                SceneManager.LoadScene("TitleScene");
            });

           
        }
        /// <summary>
        /// Returns the number of Ready calls in this session, the same counter used for the death
        /// count in GameClear.
        /// </summary>
        public int AliveCount()
        {
            return playCount;
        }

        /// <summary>
        /// Calls a static method on an Android Java ad class to show an interstitial ad.
        /// </summary>
        public void ShowAD()
        {
            Debug.Log("***showAD***");
            using AndroidJavaClass adManager = new AndroidJavaClass("com.xiaomiad.ADManager");
            adManager.CallStatic("ShowInsert");

           
        }

        public void HandleShowResult()
        {
        }

		/// <summary>
		/// The dictionary is reused, so each call overwrites the same four keys before sending the
		/// custom event.
		/// </summary>
		public void AnalyticsSend(bool isClear, bool isGameOver ,int playerVal)
		{
			analyticsData["playCount"] = DeadBreathSaveCore.Instance.data.playCount;
			analyticsData["playerVal"] = playerVal;
			analyticsData["isGameOver"] = isGameOver;
			analyticsData["isClear"] = isClear;
			Analytics.CustomEvent("ゲーム状況", analyticsData);

		}
    }

/// <summary>
/// Switches breathing between a normal and a fear rate by the player's distance to the enemy, and
/// plays or fades a heartbeat sound when fear changes.
/// </summary>
public class HeartSystem : MonoBehaviour
{
    [Inject]private GameSystem gameSystem;
    public float distance;

    public float nomalRate = 1;
    public float fearRate = 2;
    public float fearDistance = 3;
    public bool isFear = false;
    public string heartSoundName = "heart";
    void Start()
    {
       gameSystem.breathSystem.roughBreathing = nomalRate;

       this.UpdateAsObservable()
            .Where(x => gameSystem.state == GameSystem.GAME_STATE.PLAY)
            .Where(x => gameSystem.enemy != null)
            .Where(x => gameSystem.gm.player != null)
           .Subscribe(x =>
           {
                distance = Vector3.Distance(gameSystem.gm.player.position,gameSystem.enemy.gameObject.transform.position);
                // Exactly at fearDistance the player counts as afraid; only a strictly greater
                // distance restores the normal rate.
                if (distance > fearDistance)
                {
                    gameSystem.breathSystem.roughBreathing = nomalRate;
                    isFear = false;
	                
                }
                else
                {
                    gameSystem.breathSystem.roughBreathing = fearRate;
                    isFear = true;
                }
            }).AddTo(gameSystem);

       this.ObserveEveryValueChanged(x => isFear)
            .ThrottleFrame(5)//阈值优化
            .Subscribe(fear =>
           {
               if (fear)
               {
                    MasterAudio.PlaySound(heartSoundName);
               }
               else
               {
                   MasterAudio.FadeOutAllOfSound(heartSoundName, 0.4f);
               }
           }).AddTo(this.gameObject);

    
    }
}
