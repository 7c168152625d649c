/*
 * Dresses the level 7 dessert scene from files under the streaming-assets prefix. Init sets the
 * three backgrounds and copies the eyelash, eyeshadow and hair choices kept in GameData onto the
 * character. Each Change method swaps one dessert part for the numbered sprite picked in the UI.
 * Every Change call plays the shared shiny sound and a particle burst before the swap, and the
 * cup, cake and decoration calls also roll for a spoken reaction. The renderers, skeleton,
 * animator and particle systems are inspector fields and must be assigned before Init or any
 * Change call runs.
 */
using UnityEngine;
using Spine.Unity;
using System;

namespace NORTATRA
{
    public class DessertController : MonoBehaviour
    {
        public SpriteRenderer bg1;
        public SpriteRenderer bgTable;
        public SpriteRenderer bg2;

        public SpriteRenderer eyelash;
        public SpriteRenderer eyeshadow;
        public SpriteRenderer hairFront;
        public SpriteRenderer hairBack;
        /// <summary>
        /// Spine skeleton that DessertManager.ShowEndStory drives for the speak and idle
        /// animations.
        /// </summary>
        public SkeletonAnimation willianTalk;
        public Animator harley;

        public SpriteRenderer cupBack;
        public SpriteRenderer cupFront;
        public SpriteRenderer cream;
        public SpriteRenderer decoration;
        public SpriteRenderer spoon;
        public SpriteRenderer cake;

        public ParticleSystem cupParticle;
        public ParticleSystem creamParticle;
        public ParticleSystem cakeParticle;
        public ParticleSystem spoonParticle;

        /// <summary>
        /// Backgrounds load through ResManager and take its sprite straight away, while makeup goes
        /// through SpriteLoader into the given renderer. The index is appended to the file name, so
        /// an eyelashIndex of 2 reads Makeup/eyelash2.png.
        /// </summary>
        public void Init()
        {
            bg1.sprite = ResManager.Instance.GetAsset(FileUtil.pathPrex + "BackGround/lv7_back.png", ResManager.AssetPath.StreamingAssets).sprite;
            bgTable.sprite = ResManager.Instance.GetAsset(FileUtil.pathPrex + "BackGround/lv7_front.png", ResManager.AssetPath.StreamingAssets).sprite;
            bg2.sprite = ResManager.Instance.GetAsset(FileUtil.pathPrex + "BackGround/lv7_2.png", ResManager.AssetPath.StreamingAssets).sprite;

            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Makeup/eyelash" + GameData.Instance.eyelashIndex + ".png", eyelash);
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Makeup/eyeshadow" + GameData.Instance.eyeshadowIndex + ".png", eyeshadow);

            // Hair index 0 keeps the skeleton's own hair. Any other index hides the hair_down and
            // hair_up slot meshes under harley, so the loaded front and under sprites are the only
            // hair drawn.
            if (GameData.Instance.hairIndex != 0)
            {
                harley.transform.Find("slots/hair_down").GetComponentInChildren<MeshRenderer>().enabled = false;
                harley.transform.Find("slots/hair_up").GetComponentInChildren<MeshRenderer>().enabled = false;

                SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Makeup/Hair/hair" + GameData.Instance.hairIndex + ".png", hairFront);
                SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Makeup/Hair/under" + GameData.Instance.hairIndex + ".png", hairBack);
            }
        }

        public void ChangeCup(int i)
        {
            System.Random random = new System.Random();
            // Next(0, 10) returns 0 to 9, so rolls 5 to 9 pass the test below and the voice line
            // plays on about half of the calls.
            int roll = random.Next(0, 10);

            if (roll > 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level7/lovely", 1, 0, true);
            }

            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny", 1, 0, true);

            cupParticle.Play();

            // The cup has a back and a front sprite read with the same index, e.g. ChangeCup(3)
            // loads cup_back3.png and cup_front3.png.
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Dessert/cup_back" + i + ".png", cupBack);
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Dessert/cup_front" + i + ".png", cupFront);

        }

        public void ChangeCake(int i)
        {
            System.Random random = new System.Random();
            int roll = random.Next(0, 10);


            if (roll > 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level7/tastes_good", 1, 0, true);
            }

            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny", 1, 0, true);

            cakeParticle.Play();
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Dessert/cake" + i + ".png", cake);
        }

        /// <summary>
        /// Cream and spoon changes never roll for a voice line; they only play the shiny sound,
        /// start their particles and swap the sprite.
        /// </summary>
        public void ChangeCream(int i)
        {
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny", 1, 0, true);

            creamParticle.Play();

            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Dessert/cream" + i + ".png", cream);
        }

        public void ChangeDecoration(int i)
        {
            System.Random random = new System.Random();
            int roll = random.Next(0, 10);

            if (roll > 4)
            {
                AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "Voice/Level7/yummy", 1, 0, true);
            }

            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny", 1, 0, true);

            creamParticle.Play();

            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Dessert/decorate" + i + ".png", decoration);
        }

        public void ChangeSpoon(int i)
        {
            AudioManager.Instance.PlaySoundEffect(FileUtil.pathPrex + "UI/shiny", 1, 0, true);

            spoonParticle.Play();
            SpriteLoader.LoadSpriteAndReplace(SpriteLoader.ResourceType.StreamingAssets, FileUtil.pathPrex + "Dessert/spoon" + i + ".png", spoon);
        }
    }
}
