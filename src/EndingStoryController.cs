/*
 * Plays the ending scene. Once the loading screen is gone it rings the phone and waits for a tap
 * on the phone area. The tap starts a timed run of animation, voice lines and captions, and that
 * run ends by loading the map scene. ShowHand, OnTelephoneClick and ShowEnd run in that order,
 * each started by the one before it.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace NORTATRA
{
    public class EndingStoryController : GamePageManager
    {
        public Image story1;

        public Text text;

        public SkeletonGraphic telephone;

        public Transform hand;

        protected override void Init()
        {
            // Swaps in the background sprite while the page initialises, before loading ends.
            this.story1.sprite = ResManager.Instance.GetAsset("NORTATRA/BackGround/lv2.png", ResManager.AssetPath.StreamingAssets).sprite;
        }

        protected override void OnLoadingRemoved()
        {
            StartCoroutine(ShowHand());
        }


        IEnumerator ShowHand()
        {
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/phone_message", 1, 0.5f, true);
            // The click handler is attached only after this two-second delay, so earlier taps on
            // the phone do nothing.
            yield return new WaitForSeconds(2);
            EventTriggerListener.Get(transform.Find("Story1/TelephoneClickZone").gameObject).OnClick += OnTelephoneClick;
            hand.gameObject.SetActive(true);
            // Loops forever between the current scale and 0.6, reversing every 0.8 s; only the
            // DOKill in the click handler stops it.
            hand.DOScale(Vector3.one * 0.6f, 0.8f).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnTelephoneClick(GameObject go, PointerEventData eventData)
        {
            // Unsubscribing first makes the tap one-shot, so repeated taps cannot start ShowEnd
            // twice.
            EventTriggerListener.Get(transform.Find("Story1/TelephoneClickZone").gameObject).OnClick -= OnTelephoneClick;
            hand.DOKill();
            hand.gameObject.SetActive(false);
            telephone.AnimationState.SetAnimation(0, "message", false);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Preview/end1", 1, 1, true);
            StartCoroutine(ShowEnd());
        }
        IEnumerator ShowEnd()
        {
            // From the tap: after 4 s the black overlay fades in over 1 s, 3 s later the first
            // caption types out, and 5 s after that it fades for 0.8 s, about 12.8 s in all.
            yield return new WaitForSeconds(4);
            
            transform.Find("Black").GetComponent<Image>().DOFade(1, 1);
            yield return new WaitForSeconds(3f);
            text.gameObject.SetActive(true);
            text.text = "What? Who send this to me? William’s girlfriend? Who is she?";
            text.GetComponent<TypewriterEffect>().StartEffect();
            AudioManager.Instance.PlayMusic(FileUtil.pathPrex + "Voice/Preview/end2", 1, false, false, true);
            yield return new WaitForSeconds(5);
            text.DOFade(0, 0.8f).OnComplete(() =>
            {
                text.text = string.Empty;
                // Resetting the colour restores the alpha the fade took to zero; without it the
                // second line would stay invisible.
                text.color = Color.white;
                text.gameObject.SetActive(true);
                text.text = "Stay tuned for our next APP!";
                text.GetComponent<TypewriterEffect>().StartEffect();
                AudioManager.Instance.PlayMusic(FileUtil.pathPrex + "Voice/Preview/end3", 1, false, false, true);
                // The scene load begins as soon as the second line starts typing.
                Loading.Create("MapScene", 2);
            });
           
        }
    }
}
