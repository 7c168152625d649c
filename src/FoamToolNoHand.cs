/*
 * Lets a drag gesture spread foam blobs over the zone points taken from checkData, and lets them
 * be scaled away again. On each drag event the pointer is converted into the container's local
 * space, and one blob is spawned for each unfilled point within range. Blobs are keyed by their
 * point's coordinates in a dictionary, which is the shared record of coverage. After each spawn,
 * the coverage ratio updates an optional progress slider and, at ninety percent, fires the finish
 * event. Start must run before any drag, because it reads the points and creates the dictionary.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

namespace NORTATRA
{
    public class FoamToolNoHand : BaseTool
    {
        [Space]
        [Header("Foam Tool Setting")]
        public ScribbleCheckData checkData;
        public Transform foamPrefab;
        public Transform foamAddContainer;

        [Header("Sound Effect")]
        public AudioClip addFoamSound;
        public AudioClip removeFoamSound;
        public string addFoamSoundPath;
        public string removeFoamSoundPath;

        public Slider progressSlider;

		[Header("Random Offset/Scale")]
		public float randomOffset = 0.25f;
        public float randomScale = 0.5f;

        protected List<Vector2> foamZonePoints;
        /// <summary>
        /// Each key is a zone point written as "x-y", and its value is the blob spawned there, so a
        /// point holds at most one blob.
        /// </summary>
        protected Dictionary<string, Transform> foamsDictionary;
        /// <summary>
        /// Stays empty while no path-based add sound is playing, and holds the id from PlayMusic
        /// until ClearAddFoamSound stops that clip, so only one such clip plays at a time.
        /// </summary>
        private string m_addFoamSoundId = string.Empty;

        [SerializeField]
        protected UnityEvent m_onFoamToolFinish = new UnityEvent();

        public UnityEvent onFoamToolFinish { get { return m_onFoamToolFinish; } }

        protected override void Start()
        {
            base.Start();
            foamZonePoints = checkData.checkPoints;

            foamsDictionary = new Dictionary<string, Transform>();
        }

        protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragToolBegin(drag, eventData);
            // The slider is reset and grown in only when it is hidden, so a new drag while it
            // shows keeps the current progress.
            if (progressSlider != null && !progressSlider.gameObject.activeSelf)
            {
                progressSlider.value = 0;
                progressSlider.gameObject.SetActive(true);
                progressSlider.transform.DOScale(Vector3.one, 0.5f);
            }
        }

        protected override void OnClickTool()
        {
            base.OnClickTool();
        }

        protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnDragTool(drag, eventData);
            // The position comes from the mouse, not from eventData.
            AddFoam(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }

        public override void ResetStatus()
        {
            ResetAnim();
            // When keepStatus is set, only the animation is reset and the foam stays.
            if (!keepStatus)
            {
                removeAllFoams();
            }
        }

        public override void InitStatus() { }


        void removeAllFoams()
        {
            // Children are destroyed only after their shrink tween ends, so childCount holds
            // steady and the loop reaches every child.
            for (int i = 0; i < foamAddContainer.childCount; i++)
            {
                RemoveFoarmAnim(foamAddContainer.GetChild(i));
            }
            ClearFoamData();
        }

        public virtual void AddFoam(Vector3 worldPos)
        {
            Vector2 localPos = foamAddContainer.InverseTransformPoint(worldPos);
            for (int i = 0; i < foamZonePoints.Count; i++)
            {
                Vector2 inPoint = foamZonePoints[i];
                string k = inPoint.x + "-" + inPoint.y;
                // The reach is one percent of the grid width, so a gridSize.x of 50 gives 0.5
                // local units. One call can fill several nearby points.
                if (!foamsDictionary.ContainsKey(k) && Vector2.Distance(localPos, inPoint) < checkData.gridSize.x * 0.01f)
                {
                    Transform foam = Instantiate(foamPrefab);
                    foam.parent = foamAddContainer;
                    foam.localScale = Vector3.zero;
                    // Each new blob's depth comes from the child count, for example -0.1 for the
                    // tenth child, so later blobs sit nearer along -z.
                    foam.localPosition = new Vector3(inPoint.x + UnityEngine.Random.Range(-randomOffset, randomOffset), inPoint.y + UnityEngine.Random.Range(-randomOffset, randomOffset), -foamAddContainer.childCount * 0.01f);
                    // With the default randomScale of 0.5, the final scale lies between 0.5 and
                    // 1.5.
                    foam.DOScale(1 + UnityEngine.Random.Range(-randomScale, randomScale), 0.3f);
                    foamsDictionary[k] = foam;
                    CheckToolDone();
                    if (addFoamSound)
                    {
                        AudioManager.Instance.PlaySoundEffect(addFoamSound, 1, 0);
                    }
                    else if (!string.IsNullOrEmpty(addFoamSoundPath))
                    {
                        if (m_addFoamSoundId.Equals(string.Empty))
                        {
                            m_addFoamSoundId = AudioManager.Instance.PlayMusic(addFoamSoundPath, 1);
                            StartCoroutine(ClearAddFoamSound());
                        }
                        
                    }
                }
            }
        }
        public virtual void CheckToolDone()
        {
            // With 20 points the threshold is 18, so the event fires when the count goes from 17
            // to 18. Removing blobs and refilling can fire it again.
            float totalCount = foamZonePoints.Count;
            if (progressSlider != null)
            {
                // The slider reaches 1 at ninety percent coverage, for example 18 of 20 points.
                progressSlider.value = foamsDictionary.Count / (totalCount * 0.9f);
            }
            // This fires only on the blob that reaches the threshold, not on the blobs after it.
            // With no zone points the threshold is zero, so the first call fires it.
            if (foamsDictionary.Count >= totalCount * 0.9f && foamsDictionary.Count - 1 < totalCount * 0.9f)
            {
                m_onFoamToolFinish.Invoke();
                if (progressSlider != null)
                {
                    progressSlider.transform.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
                    {
                        progressSlider.gameObject.SetActive(false);
                    });
                }
            }
        }

        public IEnumerator ClearAddFoamSound()
        {
            // Lets each add sound play for half a second, then frees the slot for the next one.
            yield return new WaitForSeconds(0.5f);
            AudioManager.Instance.StopMusicByGUID(m_addFoamSoundId);
            m_addFoamSoundId = string.Empty;
        }

        public void RemoveFoam(Vector3 worldPos, float radius)
        {
            Vector2 localPos = foamAddContainer.InverseTransformPoint(worldPos);
            for (int i = 0; i < foamZonePoints.Count; i++)
            {
                Vector2 inPoint = foamZonePoints[i];
                string k = inPoint.x + "-" + inPoint.y;
                // Only filled points within the caller's radius are cleared.
                if (foamsDictionary.ContainsKey(k) && Vector2.Distance(localPos, inPoint) < radius)
                {
                    // The entry is dropped at once, while the blob itself lingers until its 0.25
                    // second tween completes.
                    RemoveFoarmAnim(foamsDictionary[k]);
                    foamsDictionary.Remove(k);
                }
            }
        }


        void RemoveFoarmAnim(Transform foam)
        {
            if (removeFoamSound)
            {
                AudioManager.Instance.PlaySoundEffect(removeFoamSound, 1, 0);
            }
            else if (!string.IsNullOrEmpty(removeFoamSoundPath))
            {
                AudioManager.Instance.PlaySoundEffect(removeFoamSoundPath, 1, 0, true);
            }

            foam.DOScale(0, 0.25f).OnComplete(() =>
            {
                Destroy(foam.gameObject);
            });
        }
        public void ClearFoamData()
        {
            // Clears the record only and leaves the blobs in the scene.
            foamsDictionary.Clear();
        }
        public bool isCleared()
        {
            // Returns true once no point is recorded as filled, even while removed blobs are still
            // shrinking.
            return foamsDictionary.Count == 0;
        }
    }
}
