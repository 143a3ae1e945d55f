/*
 * Drags a panel sideways after the mouse. Its x eases toward the start position plus how far the
 * mouse has moved horizontally since the drag began. SetActiveSwipe(true) records the start points
 * that Update relies on. The x is clamped between leftBorderX and half the screen width.
 */
namespace SwipeControls
{
    using UnityEngine;

    public class SwipePanelLevel : MonoBehaviour
    {
        public bool isOn = false;

        Transform tr;
        RectTransform rtr;

        public float speed = 1f;

        public float leftBorderX;

        Vector3 target;
        Vector3 targetStart;

        Vector3 posStart;
        Vector3 posDelta;

        private float px;

        void Awake()
        {
            tr = GetComponent<Transform>();
            rtr = GetComponent<RectTransform>();
        }

        public void SetActiveSwipe(bool b)
        {
            isOn = b;
            if (isOn == true)
            {
                targetStart = Input.mousePosition;
                posStart = tr.position;
                px = tr.position.x;
            }
        }

        void Update()
        {
            if (isOn)
            {
                target = posStart + new Vector3((Input.mousePosition - targetStart).x, 0, 0);
                // Lerp moves px by a fraction of the remaining gap each frame: at 60 fps with a
                // speed of 1, that is about 1/60.
                px = Mathf.Lerp(px, target.x, Time.deltaTime * speed);
                tr.position = new Vector3(px, tr.position.y, tr.position.z);

                if(leftBorderX > tr.position.x)
                {
                    tr.position = new Vector3(leftBorderX, tr.position.y, tr.position.z);
                    px = leftBorderX;
                }
                else
                {
                    // Screen.width / 2 is integer division, so a width of 1081 clamps at 540.
                    if((tr.position.x > (Screen.width / 2)))
                    {
                        tr.position = new Vector3((Screen.width / 2), tr.position.y, tr.position.z);
                        px = (Screen.width / 2);
                    }
                }
            }
        }
    }
}
