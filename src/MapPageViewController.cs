/*
 * Shows the level map. Awake hides all level nodes and enables the unlocked ones, Init holds back
 * a newly unlocked level handed over through shared data, and ShowAnim pops the nodes in before
 * revealing that level and the position sign. A click on a node builds the list of nodes between
 * the current and chosen level. Move walks the sign along them one hop at a time, then LoadNextLv
 * saves the choice and loads that level's scene. The unlock event listener is added in Awake and
 * removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace NORTATRA
{
    public class MapPageViewController : MonoBehaviour
    {
        public SpriteRenderer bg;

        public Transform container;
        // level node of road
        public Transform roadLvs;
        // can select the next level to goto
        public Transform sign;
        // Particle effect of gotogether
        public ParticleSystem togetherParticle;


        /// <summary>
        /// Nodes still to visit, ordered from the current level toward the chosen one; Move
        /// consumes it from the front.
        /// </summary>
        List<Transform> m_pathNodes = new List<Transform>();
        bool m_haveUnlockMap;
        int m_currentUnlockMap;
        int m_currentLv;
        int m_nextLv;

        private void Awake()
        {
            // initial road lv's scale
            for (int i = 0; i < roadLvs.childCount; i++)
            {
                Transform node = roadLvs.GetChild(i);
                // Every node starts at zero scale so ShowAnim can grow it in.
                node.localScale = Vector3.zero;
            }

            // This count must not exceed the number of nodes; nodes below it become clickable and
            // untinted.
            int unlockLvCount = UnlockManager.instance.GetUnlockMapLevel();

            for (int i = 0; i < unlockLvCount; i++)
            {
                Transform trans = roadLvs.GetChild(i);
                trans.GetComponent<Collider2D>().enabled = true;
                trans.GetComponent<SpriteRenderer>().color = Color.white;
            }

            m_currentLv = UnlockManager.currentLv;
            // set sign at the pos of current lv
            sign.localScale = Vector3.zero;
            // currentLv is one-based while child indices are zero-based, so level 1 is child 0.
            Vector2 pos = roadLvs.GetChild(m_currentLv - 1).position;
            sign.position = new Vector3(pos.x + 0.05f, pos.y + 0.6f);

            Messenger.AddListener("event_unlock_level", UnlockMapLv);
        }

        void UnlockMapLv()
        {
            // start from num 2, cause default num1 is unlock
            for (int i = 1; i < roadLvs.childCount; i++)
            {
                Transform trans = roadLvs.GetChild(i);
                if (!trans.GetComponent<Collider2D>().enabled)
                {
                    trans.GetComponent<SpriteRenderer>().color = Color.white;
                    trans.GetComponent<Collider2D>().enabled = true;
                }
            }
        }

        public void Init()
        {
            if (bg.sprite == null)
            {
                bg.sprite = ResManager.Instance.GetAsset(FileUtil.pathPrex + "BackGround/map.png", ResManager.AssetPath.StreamingAssets).sprite;
            }

            // The UnlockedMap entry is consumed once, since it is removed after reading. Its node
            // is tinted and made unclickable until ShowAnim reveals it; with a value of 4, child 3
            // is held back.
            if (BasePageManager.sharedData.ContainsKey("UnlockedMap"))
            {
                m_currentUnlockMap = (int)BasePageManager.sharedData["UnlockedMap"];
                BasePageManager.sharedData.Remove("UnlockedMap");
                m_haveUnlockMap = true;
                Transform lv = roadLvs.GetChild(m_currentUnlockMap - 1);
                lv.GetComponent<SpriteRenderer>().color = new Color(150 / 255f, 195 / 255f, 227 / 255f);
                lv.GetComponent<Collider2D>().enabled = false;
            }
        }

        public IEnumerator ShowAnim()
        {
            for (int i = 0; i < roadLvs.childCount; i++)
            {
                // Each node grows to 1.4 with an overshoot, started 0.15 seconds apart, so the
                // tweens overlap. With 7 nodes, the last starts 0.9 seconds after the first.
                roadLvs.GetChild(i).DOScale(1.4f, 0.5f).SetEase(Ease.OutBack);
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/RopeSwing");
                yield return new WaitForSeconds(0.15f);
            }

            if (m_haveUnlockMap)
            {
                Transform lv = roadLvs.GetChild(m_currentUnlockMap - 1);
                lv.GetComponent<SpriteRenderer>().color = Color.white;
                lv.GetComponent<Collider2D>().enabled = true;

                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny");
            }

            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/show");

            sign.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        }

        public void OnClick(SpriteLayerInputManager.TouchEvent evt)
        {
            BlockLayer.Show("BlockLayer2");

            // The level number is parsed from the clicked object's name after its first two
            // characters, so a name whose remainder is 5 gives level 5.
            m_nextLv = int.Parse(evt.pointerOnObject.name.Substring(2));

            // play gotogether particle effect
            togetherParticle.transform.position = evt.pointerOnObject.transform.position;
            togetherParticle.Play();

            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/button_common");

            // pause effect, play dotween anim
            Sequence sequence = DOTween.Sequence();
            Vector3 scale = new Vector3(1.4f, 1.4f, 1);
            float offset = 0.13f;
            float duration = 0.1f;
            // The node squashes around its resting 1.4 scale: 1.53 by 1.27, then 1.27 by 1.53,
            // each for 0.1 seconds, then back to 1.4 in about 0.033 seconds.
            sequence.Append(evt.pointerOnObject.transform.DOScale(new Vector3(scale.x + offset, scale.y - offset, 1), duration));
            sequence.Append(evt.pointerOnObject.transform.DOScale(new Vector3(scale.x - offset, scale.y + offset, 1), duration));
            sequence.Append(evt.pointerOnObject.transform.DOScale(new Vector3(scale.x, scale.y, 1), duration / 3));
            sequence.Play();

            if (m_nextLv == m_currentLv)
            {
                roadLvs.GetChild(m_nextLv - 1).GetComponent<SpriteRenderer>().color = Color.white;
                LoadNextLv();
            }
            else
            {
                // The path covers every node from the lower to the higher level inclusive. Current
                // 2 and next 5 give children 1 to 4, levels 2 to 5. Going back from 5 to 2
                // reverses the list, so the walk starts at the sign's own node.
                int min = Mathf.Min(m_currentLv, m_nextLv);
                int max = Mathf.Max(m_currentLv, m_nextLv);

                // clear formal path nodes
                m_pathNodes.Clear();

                for (int i = min - 1; i < max; i++)
                {
                    Transform node = roadLvs.GetChild(i);
                    m_pathNodes.Add(node);
                }

                if (m_nextLv < m_currentLv)
                {
                    m_pathNodes.Reverse();
                }

                roadLvs.GetChild(m_currentLv - 1).GetComponent<SpriteRenderer>().color = Color.white;

                StartCoroutine(Move());
            }
        }

        IEnumerator Move()
        {
            if (m_pathNodes.Count > 0)
            {
                Transform node = m_pathNodes[0];
                m_pathNodes.RemoveAt(0);

                // Each hop kills earlier sign tweens and moves the sign to 0.8 above the node in
                // 0.5 seconds. It then starts a fresh Move for the rest of the list; an empty list
                // ends the walk and loads the level.
                sign.DOKill();
                yield return sign.DOMove(new Vector2(node.position.x, node.position.y + 0.8f), 0.5f).SetEase(Ease.Linear).WaitForCompletion();
                StartCoroutine(Move());
            }
            else
            {
                m_currentLv = m_nextLv;
                roadLvs.GetChild(m_nextLv - 1).GetComponent<SpriteRenderer>().color = Color.white;
                LoadNextLv();
            }
        }

        void LoadNextLv()
        {
            // Levels 2 to 7 map to LevelScenes[level - 1]; any other value, level 1 included,
            // falls back to LevelScenes[0].
            string levelSceneName = MyScenesConfigs.LevelScenes[0];

            if (m_nextLv == 2)
            {
                levelSceneName = MyScenesConfigs.LevelScenes[1];
            }
            else if (m_nextLv == 3)
            {
                levelSceneName = MyScenesConfigs.LevelScenes[2];
            }
            else if (m_nextLv == 4)
            {
                levelSceneName = MyScenesConfigs.LevelScenes[3];
            }
            else if (m_nextLv == 5)
            {
                levelSceneName = MyScenesConfigs.LevelScenes[4];
            }
            else if (m_nextLv == 6)
            {
                levelSceneName = MyScenesConfigs.LevelScenes[5];
            }
            else if (m_nextLv == 7)
            {
                levelSceneName = MyScenesConfigs.LevelScenes[6];
            }

            // The chosen level is saved before the scene load starts, while the map container
            // zooms to 1.3 over 3 seconds.
            UnlockManager.currentLv = m_nextLv;
            UnlockManager.instance.SaveCurrentlv();

            container.DOScale(1.3f, 3);

            Loading.Create(levelSceneName, 1.5f);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("event_unlock_level", UnlockMapLv);
        }

    }
}
