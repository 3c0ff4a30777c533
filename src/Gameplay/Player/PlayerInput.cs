/*
 * Turns mouse or touch input into aiming and shots in two modes, chosen with keys 1 and 2. In the
 * old mode, a press inside the start bounds begins aiming and dragging away from the press point
 * turns the weapon. Release or a timeout ends the aim, and it shoots only if the animator reached
 * its aiming state. In the new mode, dragging steers only once aiming is reached, and the
 * on-screen button first starts the aim and then fires. Every shot goes through Player.Shoot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay.Player
{
    public class PlayerInput : MonoBehaviour 
    {
        public AnalogController analog;

        /// <summary>
        /// Fractions of screen width and height. A press counts only strictly inside them, so with
        /// the defaults a press at 5% of the width is ignored.
        /// </summary>
        [Header("Touch start bounds (percent)")]
        public Vector2 touchStartMin = new Vector2(0.1f, 0.1f);
        public Vector2 touchStartMax = new Vector2(0.9f, 0.9f);

        /// <summary>
        /// Set in Awake to the time of the shake curve's last key, so a held aim is released
        /// automatically when the curve ends.
        /// </summary>
        [SerializeField]
        float autoShootAfter;

        /// <summary>
        /// Screen position of the current press; null while no press is tracked.
        /// </summary>
        [SerializeField]
        Vector2? touchStart;

        [SerializeField]
        float touchStartTime;

        Player player;
        PlayerWeapon weapon;
        PlayerWeaponAnimator weaponAnimator;

        [SerializeField]
        bool inputBlock;
        [SerializeField]
        bool touching;

        public Mode inputMode;
        public Button shootButton;

        public bool IsTouching()
        {
            return touching;
        }

        void Awake()
        {
            analog.gameObject.SetActive(false);

            player = GetComponent<Player>();
            weapon = GetComponent<PlayerWeapon>();
            weaponAnimator = GetComponent<PlayerWeaponAnimator>();

            touching = false;
            inputBlock = false;

            Keyframe lastKey = GlobalConfig.get.weaponShakeFactorByTime.keys[GlobalConfig.get.weaponShakeFactorByTime.keys.Length - 1];
            autoShootAfter = lastKey.time;

            inputMode = Mode.inputOld;

            shootButton.onClick.AddListener
            (
                () =>
                {
                    // A click while the weapon can aim but has not reached the aiming state starts
                    // the aim. A click in any other state fires and ends the touch, whether or not
                    // aiming finished.
                    if (weaponAnimator.ReadyForAim() && !weaponAnimator.ReadyToShoot())
                    {
                        weaponAnimator.Aim();
                    }
                    else
                    {
                        PerformShoot();
                        weaponAnimator.Unaim();
                        touching = false;
                        PerformTouchEnd();
                    }
                }
            );
        }

        public void Reset()
        {
            inputBlock = false;
            touching = false;
            // Clearing the stored start stops a press from before deactivation from driving the
            // weapon.
            touchStart = null;
        }

        void Update()
        {
            if (!inputBlock)
            {
                UpdateTouch();
            }

            // Runs even while input is blocked, so keys 1 and 2 still switch the mode; only
            // UpdateTouch also toggles the shoot button.
            SetInputMode();
        }
        public enum Mode { inputOld, inputNew }

        void UpdateTouch()
        {
            // With no ammo left, no touch starts, continues or ends here.
            if (!player.HasAmmo())
            {
                return;
            }

            if (Input.GetKey(KeyCode.Alpha1))
            {
                inputMode = Mode.inputOld;
                shootButton.transform.parent.gameObject.SetActive(false);
            }
            
            if (Input.GetKey(KeyCode.Alpha2))
            {
                inputMode = Mode.inputNew;
                shootButton.transform.parent.gameObject.SetActive(true);
            }

            if (inputMode == Mode.inputOld)
            {
                if (!touching)
                {
                    // Start
                    if (weaponAnimator.ReadyForAim() && IsCorrectTouchDown())
                    {
                        PerformTouchStart();
                        // Animate touch start
                        weaponAnimator.Aim();
                        touching = true;
                    }
                }
                else
                {
                    // Stop
                    bool stopShootAndReset = IsCorrectTouchUp() || Time.time > touchStartTime + autoShootAfter;
                    // A press started at t = 10, with a curve ending at 3, is released on the
                    // first frame after t = 13 even if the finger stays down.
                    if (!stopShootAndReset)
                    {
                        PerformTouchContinue();
                    }
                    else
                    {
                        PerformTouchEnd();
                        weaponAnimator.Unaim();
                        // Animate touch end, if bow strained fully -> shoot
                        if (weaponAnimator.ReadyToShoot())
                        {
                            // Reached only when the animator was in its aiming state, so an early
                            // release cancels without firing.
                            PerformShoot();
                        }
                        // Stop
                        touching = false;
                    }
                }
            }
            else if (inputMode == Mode.inputNew)
            {
                // Until the animator reaches aiming, dragging does nothing and no touch starts or
                // ends.
                if (!weaponAnimator.ReadyToShoot()) return;

                if (!touching)
                {
                    // Start
                    if (weaponAnimator.ReadyToShoot() && Input.GetMouseButtonDown(0))
                    {
                        PerformTouchStart();
                        touching = true;
                    }
                }
                else
                {
                    PerformTouchContinue();

                    // Stop
                    if (Input.GetMouseButtonUp(0))
                    {
                        // Release here only stops steering. It leaves the weapon where it is and
                        // does not call PerformTouchEnd.
                        touchStart = null;
                        analog.gameObject.SetActive(false);
                        touching = false;
                    }
                }
            }
        }


        bool IsCorrectTouchDown()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 mousePos = Input.mousePosition;
                if (TouchStartCorrect(mousePos))
                {
                    return true;
                }
            }
            
            return false;
        }

        bool TouchStartCorrect(Vector2 touchPos)
        {
            Vector2 touchFactor = GetFactorTouchPos(Input.mousePosition);
            return
                touchFactor.x > touchStartMin.x &&
                touchFactor.x < touchStartMax.x &&
                touchFactor.y > touchStartMin.y &&
                touchFactor.y < touchStartMax.y;
        }



        bool IsCorrectTouchUp()
        {
            return Input.GetMouseButtonUp(0);
        }


        void PerformTouchStart()
        {
            touchStart = Input.mousePosition;
            touchStartTime = Time.time;
            analog.gameObject.SetActive(true);
            analog.SetPosition(touchStart.Value);
        }

        void PerformTouchContinue()
        {
            // The offset from the press point acts as a turn rate, because it is added to the
            // weapon's current angles every frame. For example, 80 pixels on a 160 dpi screen is
            // 0.5 inch, which with a rotationSpeed of 10 adds 5 degrees per frame before shake and
            // clamping.
            Vector2 pixelOffset = (Vector2)Input.mousePosition - touchStart.Value;
            analog.SetFingerOffset(pixelOffset);

            // Control weapon
            Vector2 inchOffset = pixelOffset / Screen.dpi;
            float touchScale = GlobalConfig.get.rotationSpeed;
            Vector2 pixelDiff = inchOffset * touchScale + GetCurrentShakeFactor();
            weapon.RotateFor(pixelDiff);
        }

        Vector2 GetCurrentShakeFactor()
        {
            // Perlin noise of roughly 0..1 is remapped to -1..1 and scaled by the curve value and
            // weaponMaxShakeSize. The noise input also grows with touch age, so the wobble widens
            // and speeds up as the curve rises. With a curve value of 0.5 and a maximum of 4, each
            // axis moves within about -2..2.
            float touchAge = Time.time - touchStartTime;
            float shakeTimeFactor = GlobalConfig.get.weaponShakeFactorByTime.Evaluate(touchAge);
            float maxShakeSize = GlobalConfig.get.weaponMaxShakeSize;
            float x = touchAge * shakeTimeFactor;
            Vector2 shake = new Vector2(Mathf.PerlinNoise(x, 0), Mathf.PerlinNoise(0, x));
            shake = shake * 2 - Vector2.one;
            shake *= shakeTimeFactor * maxShakeSize;
            return shake;
        }

        Vector2 GetFactorTouchPos(Vector2 touchPos)
        {
            return new Vector2(touchPos.x / Screen.width, touchPos.y / Screen.height);
        }

        /// <summary>
        /// After clearing the press, asks PlayerWeapon to return the weapon to rest once its
        /// coroutine delay has passed.
        /// </summary>
        void PerformTouchEnd()
        {
            touchStart = null;
            analog.gameObject.SetActive(false);
            // Animate weapon to start
            weapon.WaitAndRotateToStart();
        }

        void PerformShoot()
        {
            player.Shoot();
        }
        
        void SetInputMode()
        {
            if (Input.GetKey(KeyCode.Alpha1) && inputMode == Mode.inputNew)
            {
                inputMode = Mode.inputOld;
            }
            if (Input.GetKey(KeyCode.Alpha2) && inputMode == Mode.inputOld)
            {
                inputMode = Mode.inputNew;
            }
        }
    }

}
