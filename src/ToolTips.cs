/*
 * Bouncing arrow indicator. One showIndicator overload picks a facing direction from where pos
 * lies relative to the screen centre and offsets the start by 0.1 on each affected axis, then
 * calls the other overload. That overload names the object, places and rotates it, and loops a
 * DOTween sequence that moves 0.1 back from the pointed spot and returns. Indicators creates
 * instances and later finds them by the given name.
 */
using UnityEngine;
using DG.Tweening;

namespace NORTATRA
{
    public class ToolTips : MonoBehaviour
    {
        public enum Direction
        {
            FACE_DEFAULT, //指示物默认方向
            FACE_TOP, //指示物朝上
            FACE_BOTTOM, //指示物朝下
            FACE_LEFT,  //指示物朝左
            FACE_RIGHT, //指示物朝右
            FACE_TOP_RIGHT, //指示物朝右上
            FACE_BOTTOM_RIGHT, //指示物朝右下
            FACE_BOTTOM_LEFT, //指示物朝左下
            FACE_TOP_LEFT, //指示物朝左上
        }

        // Use this for initialization
        void Start()
        {

        }

        public void showIndicator(Vector3 pos, string name)
        {
            // The direction is chosen only by position relative to the centre: left of it faces
            // right-ish, otherwise left-ish; FACE_TOP and FACE_BOTTOM are never picked here.
            Vector3 screenCenter = Native2dScreenUtil.GetScreenCenter();
            //根据物体创建之前的位置，自动判断指示物的朝向
            Direction dataDir = ToolTips.Direction.FACE_DEFAULT;
            Vector3 dataToPos = pos;
            float times = 0.1f;
            if (pos.x < screenCenter.x)
            {
                //左边
                if (pos.y > screenCenter.y - 0.01f && pos.y < screenCenter.y + 0.01f)
                {
                    dataDir = ToolTips.Direction.FACE_RIGHT;
                    dataToPos.x -= times;
                }
                else if (pos.y > screenCenter.y)
                {
                    // Above the centre on the left: for example, pos (-2, 1) faces bottom-right
                    // and starts at (-2.1, 1.1).
                    dataDir = ToolTips.Direction.FACE_BOTTOM_RIGHT;
                    dataToPos.x -= times;
                    dataToPos.y += times;
                }
                else
                {
                    dataDir = ToolTips.Direction.FACE_TOP_RIGHT;
                    dataToPos.x -= times;
                    dataToPos.y -= times;
                }
            }
            else
            {
                //右边
                if (pos.y > screenCenter.y - 0.01f && pos.y < screenCenter.y + 0.01f)
                {
                    dataDir = ToolTips.Direction.FACE_LEFT;
                    dataToPos.x += times;
                }
                else if (pos.y > screenCenter.y)
                {
                    dataDir = ToolTips.Direction.FACE_BOTTOM_LEFT;
                    dataToPos.x += times;
                    dataToPos.y += times;
                }
                else
                {
                    dataDir = ToolTips.Direction.FACE_TOP_LEFT;
                    dataToPos.x += times;
                    dataToPos.y -= times;
                }
            }
            // Keeps the indicator's own depth instead of the caller's z.
            dataToPos.z = transform.position.z;
            showIndicator(dataToPos, dataDir, name);
        }

        public void showIndicator(Vector3 pos, Direction dire, string name)
        {
            gameObject.name = name;
            transform.position = pos;
            Vector3 posEnd = pos;

            // Angles step by 45° per direction, starting at 0 for FACE_BOTTOM; FACE_DEFAULT keeps
            // the current euler angles.
            Vector3 rotateAngle = transform.rotation.eulerAngles;
            float times = 0.1f;
            float durTime = 0.25f;
            // posEnd sits 0.1 from pos on the side opposite the facing; for example,
            // FACE_BOTTOM_RIGHT at (-2.1, 1.1) bounces to (-2.2, 1.2).
            if (dire == Direction.FACE_BOTTOM)
            {
                rotateAngle = new Vector3(0, 0, 0);
                posEnd = new Vector3(pos.x, pos.y + times, pos.z);
            }
            else if (dire == Direction.FACE_BOTTOM_RIGHT)
            {
                rotateAngle = new Vector3(0, 0, 45f);
                posEnd = new Vector3(pos.x - times, pos.y + times, pos.z);
            }
            else if (dire == Direction.FACE_RIGHT)
            {
                rotateAngle = new Vector3(0, 0, 90f);
                posEnd = new Vector3(pos.x - times, pos.y, pos.z);
            }
            else if (dire == Direction.FACE_TOP_RIGHT)
            {
                rotateAngle = new Vector3(0, 0, 135f);
                posEnd = new Vector3(pos.x - times, pos.y - times, pos.z);
            }
            else if (dire == Direction.FACE_TOP)
            {
                rotateAngle = new Vector3(0, 0, 180f);
                posEnd = new Vector3(pos.x, pos.y - times, pos.z);
            }
            else if (dire == Direction.FACE_TOP_LEFT)
            {
                rotateAngle = new Vector3(0, 0, 225f);
                posEnd = new Vector3(pos.x + times, pos.y - times, pos.z);
            }
            else if (dire == Direction.FACE_LEFT)
            {
                rotateAngle = new Vector3(0, 0, 270f);
                posEnd = new Vector3(pos.x + times, pos.y, pos.z);
            }
            else if (dire == Direction.FACE_BOTTOM_LEFT)
            {
                rotateAngle = new Vector3(0, 0, 315f);
                posEnd = new Vector3(pos.x + times, pos.y + times, pos.z);
            }

            // Rotate is relative: it adds rotateAngle to the current rotation rather than setting
            // it.
            transform.Rotate(rotateAngle);

            Sequence s = DOTween.Sequence();
            s.Append(transform.DOMove(posEnd, durTime));
            s.Append(transform.DOMove(pos, durTime));
            // The out and back moves take 0.25 s each, so 10000 loops run for 5000 s.
            s.Play().SetLoops(10000);
        }

    }
}
