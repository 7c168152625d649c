/*
 * Runs a droplet-collecting popup: tapping a droplet plays its DOTweenPath, and when the path ends
 * the water image gains 0.125 fill and the droplet is destroyed. A hand hint pulses from OnShow
 * until the first tap. Once the water is full the popup closes after 1 s, and its close event
 * swaps the empty cup tool for the filled cup tool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace NORTATRA
{
    /// <summary>
    /// 采集水滴
    /// </summary>
    public class WaterCollectPopup : BasePopUp
    {
        public Image water;
        public Transform hand;
        bool m_isHandShow = true;
        protected override void OnShow()
        {
            base.OnShow();
            hand.gameObject.SetActive(true);
            hand.DOScale(Vector3.one * 0.6f,0.8f).SetLoops(-1,LoopType.Yoyo);
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level3/water_collect");
        }


        public void OnClickDroplet(Transform droplet)
        {
            // Turned off so the droplet stops reacting to touch while it flies.
            droplet.GetComponent<UITouchScale>().enabled = false;
            if (m_isHandShow)
            {
                m_isHandShow = false;
                hand.gameObject.SetActive(false);
            }
            var tween = droplet.GetComponent<DOTweenPath>();
            tween.DOPlay();
            tween.onComplete.AddListener(() =>
            {
                water.fillAmount += 0.125f;
                Destroy(droplet.gameObject);
                //播放收集效果
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/Water Drop");
                // 0.125 is exact in float, so eight collected droplets sum to exactly 1 and this
                // equality holds.
                if (water.fillAmount == 1)
                {
                    CloseDelay(1);
                    ParticleManager.ParticlePlay(FileUtil.pathPrex + "PopupParticle", transform, transform.position);
                    AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Effect/theStarsFlash");
                    onCloseEvent.AddListener(() => {
                        RenewManager.Instance.uiController.emptyCupTool.FinishTool(false);
                        RenewManager.Instance.uiController.emptyCupTool.gameObject.SetActive(false);
                        RenewManager.Instance.uiController.cupTool.gameObject.SetActive(true);
                    });
                }
                else
                {
                    // Droplets short of full spawn a step particle at the water image instead.
                    ParticleSystem p = Instantiate(Resources.Load<ParticleSystem>(FileUtil.pathPrex + "StepParticle"));
                    p.transform.SetParent(transform);
                    p.transform.position = this.water.transform.position;
                }
            });
        }
    }
}
