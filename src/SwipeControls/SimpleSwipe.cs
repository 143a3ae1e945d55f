namespace SwipeControls
{
    using UnityEngine;
    using UnityEngine.UI;

    public class EmptyBehaviour : MonoBehaviour
    {

    }

    //class that calculates velocity of swipe

    //you can use it for GUI
    //to show/hide GUI elements 
    public class SimpleSwipe : MonoBehaviour
    {
        //swipe is active/inactive
        public bool isOn = true;

        //horizontal velocity
        public float dx;

        //vertical velocity
        public float dy;

        //is unscaled time? (for pausing)
        public bool isUnscaledDeltaTime;

        //previous mouse position     
        private float mouseCurrX;
        private float mousePrevX;
        private float mouseCurrY;
        private float mousePrevY;

        ///
        ///help variables
        ///
        private bool b;
        private float dt;

        public void SetIsOn(bool b)
        {
            isOn = b;
            if (!isOn)
            {
                //help variables
                this.mouseCurrX = 0;
                this.mousePrevX = 0;
                this.mouseCurrY = 0;
                this.mousePrevY = 0;

                this.dy = this.dx = 0;
            }
        }

        void Update()
        {
            if (isOn)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Tracking window in seconds; once it counts below zero, dx and dy stop being
                    // sampled.
                    dt = 1000f;
                    b = true;
                    dy = 0f;

                    mouseCurrX = Input.mousePosition.x;
                    // Previous equals current, so the first sampled delta is zero.
                    mousePrevX = this.mouseCurrX;
                    mouseCurrY = Input.mousePosition.y;
                    mousePrevY = this.mouseCurrY;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    //stop calculating swipe after throw
                    isOn = false;

                    this.dy = this.dx = 0;
                }

                //calculations

                if (dt < 0)
                {
                    dt = 0;
                    // Unsampled dx and dy are zeroed, as dividing them by frame time below each
                    // frame would make them grow.
                    dx = dy = 0;
                    b = false; //stop calculation
                }
                else
                {
                    if (isUnscaledDeltaTime)
                    {
                        dt -= Time.unscaledDeltaTime;
                    }
                    else
                    {
                        dt -= Time.deltaTime;
                    }

                    if (b)
                    {
                        mousePrevX = mouseCurrX;
                        mouseCurrX = Input.mousePosition.x;
                        dx = mouseCurrX - mousePrevX;

                        mousePrevY = mouseCurrY;
                        mouseCurrY = Input.mousePosition.y;
                        dy = mouseCurrY - mousePrevY;
                    }
                }

                if (isUnscaledDeltaTime)
                {
                    // Pixels moved this frame over frame time: 12 px at 0.02 s gives 600 px/s.
                    // Unscaled time keeps this defined while Time.timeScale is 0.
                    dx /= Time.unscaledDeltaTime;
                    dy /= Time.unscaledDeltaTime;
                }
                else
                {
                    dx /= Time.deltaTime;
                    dy /= Time.deltaTime;
                }
            }
            else
            {
                dx = 0;
                dy = 0;
            }
        }
    }
}
