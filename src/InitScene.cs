/*
 * Shows a loading canvas, loads the title scene additively on top of this one, then fades the
 * canvas away and unblocks input underneath.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using DG.Tweening;
using UniRx;
using UnityEngine.Networking;

public class InitScene : MonoBehaviour
    {
        public CanvasGroup loadCanvas;
        public Slider loadGaze;
        public float fadetime=1;
        public string titleScene="TitleScene";

        void Start()
        {
            loadCanvas.blocksRaycasts = true;

            // The canvas fades in after a one second delay, and loading starts only once it is
            // fully shown.
            loadCanvas.DOFade(1,fadetime).SetDelay(1.0f).OnComplete(() =>
            {
                LoadStart();
            });

            

        }
    
        public void LoadStart()
        {
            // The async operation observable emits when loading ends, so the slider jumps to full
            // rather than tracking progress.
            SceneManager.LoadSceneAsync(titleScene,LoadSceneMode.Additive).AsObservable().Do(x=>
            {
                loadGaze.value = 1;
            }).Subscribe(x =>
            {            
                loadCanvas.DOFade(0,fadetime).OnComplete(() =>
                {
                    loadCanvas.blocksRaycasts = false;
                    Debug.Log("読み込み完了");
                });
            }).AddTo(this.gameObject);
        }

    }
