/*
 * Turns pointer presses and drags on a touch zone into two axis values registered with
 * CnInputManager, and in one mode also steers an arrow image around a head transform. On enable,
 * Prefs.controlerId picks one of three setups: a fixed stick, a stick that appears under the
 * finger, or arrow mode. That choice sets the touch zone size and the flags that OnPointerDown,
 * OnDrag and OnPointerUp branch on. A press places the base and stick, each drag moves the stick,
 * limits it to MovementRange and writes values in -1..1 to the axes, and a release resets both
 * transforms and zeroes the axes. In arrow mode the drag sets a target rotation and position, and
 * Update eases the arrow toward them each frame; InitHead must supply the head first.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace CnControls
{
    public class SimpleJoystick2 : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// Distance in anchored units the stick may move from its centre before it is clamped or
        /// pulls the base. It is also the divisor for the axis values.
        /// </summary>
        public float MovementRange = 50;

        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        [Space(15)]

        [Tooltip("Should the joystick be hidden on release?")]
        public bool HideOnRelease = false;
        [Tooltip("Should the Base image move along with the finger without any constraints?")]
        public bool MoveBase = true;
        [Tooltip("Should the joystick snap to finger? If it's FALSE, the MoveBase checkbox logic will be ommited")]
        public bool SnapsToFinger = true;

        [Tooltip("Constraints on the joystick movement axis")]
        public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.Both;

        [Tooltip("Image of the joystick base")]
        public Image JoystickBase;
        [Tooltip("Image of the stick itself")]
        public Image Stick;
        [Tooltip("Touch Zone transform")]
        public RectTransform TouchZone;

        [Space(15)]
        private float sensitivity = 1;

        /// <summary>
        /// Arrow's local y offset at rest, and the extra offset per unit of arrow speed used in
        /// UpdateArrowTarget.
        /// </summary>
        int arrowMin = 10, arrowMax = 150;

        private Vector2 _initialStickPosition;
        /// <summary>
        /// Stick centre for the current touch. It moves with the base when the base follows the
        /// finger, and it is reset to _initialStickPosition on release.
        /// </summary>
        private Vector2 _intermediateStickPosition;
        private Vector2 _initialBasePosition;

        private RectTransform _baseTransform;
        private RectTransform _stickTransform;

        /// <summary>
        /// Algorithm optimization (instead of one division per frame - many multuplications)
        /// </summary>
        private float _oneOverMovementRange;

        /// <summary>
        /// The Event Camera of the current Event. This variable gets assigned at the beginning of a Drag or Press event if it's not assigned yet
        /// </summary>
        public Camera CurrentEventCamera { get; set; }

        /// <summary>
        /// Created once and then reused, so the same objects are registered in OnEnable and
        /// unregistered in OnDisable.
        /// </summary>
        protected VirtualAxis HorizintalAxis;
        protected VirtualAxis VerticalAxis;
        public Transform arrowPivod;
        public Transform arrow;
        private Animation anim;
        private Image arrowImg;
        /// <summary>
        /// firstPos and startPosOfJoiystic are set in BeginArrowDrag. arrowMoveFor is the extra
        /// forward offset that ArrowMoveForward builds up after a release.
        /// </summary>
        private Vector3 firstPos;
        private Vector3 startPosOfJoiystic;
        private Vector3 arrowMoveFor;
        public SimpleButton sb;

        private void Awake()
        {
            _stickTransform = Stick.GetComponent<RectTransform>();
            _baseTransform = JoystickBase.GetComponent<RectTransform>();

            // The initial anchored positions are the reset targets used on every release.
            _initialStickPosition = _stickTransform.anchoredPosition;
            _intermediateStickPosition = _initialStickPosition;
            _initialBasePosition = _baseTransform.anchoredPosition;

            _stickTransform.anchoredPosition = _initialStickPosition;
            _baseTransform.anchoredPosition = _initialBasePosition;

            // For example, sensitivity 1 and range 50 give 0.02, so a 25-unit drag becomes an axis
            // value of 0.5. ChangeSensitivity recomputes this value whenever the mode changes.
            _oneOverMovementRange = sensitivity / MovementRange;
            if (HideOnRelease)
            {
                Hide(true);
            }
        }
        Transform snakeHead;
        public void InitHead(Transform tr)
        {
            // Until a child named Head is found, arrow mode projects the raw touch in OnDrag and
            // hides the arrow.
            snakeHead = tr.Find("Head");
        }
        public bool isSimpleJoystick = false;
        public bool isArrowJoystick = false;
        private void OnEnable()
        {
            // Runs first, so the mode flags and touch zone are set before the axes go live.
            OnEnable_Arrow();

            HorizintalAxis = HorizintalAxis?? new VirtualAxis(HorizontalAxisName);
            VerticalAxis = VerticalAxis?? new VirtualAxis(VerticalAxisName);

            CnInputManager.RegisterVirtualAxis(HorizintalAxis);
            CnInputManager.RegisterVirtualAxis(VerticalAxis);

        }

        private void OnDisable()
        {
            CnInputManager.UnregisterVirtualAxis(HorizintalAxis);
            CnInputManager.UnregisterVirtualAxis(VerticalAxis);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // Keeps the previous camera when the event carries none.
            CurrentEventCamera = eventData.pressEventCamera?? CurrentEventCamera;

            Vector3 worldJoystickPosition;
            // Arrow mode shifts the touch toward the head's facing direction. Without a head it
            // projects the touch the same way the simple stick does.
            if (isArrowJoystick && snakeHead != null)
            {
                OnDrag_Arrow(eventData, out worldJoystickPosition);
            }
            else
            {
                RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, CurrentEventCamera, out worldJoystickPosition);
            }
            
          
            // Arrow mode moves the stick by the finger's travel since the press, while simple mode
            // places the stick right under the touch.
            if (isArrowJoystick)
            {
                MoveStickWithFinger(worldJoystickPosition);
            }
            else if(isSimpleJoystick)
            {
                _stickTransform.position = worldJoystickPosition;
            }

            var stickPosition = _stickTransform.anchoredPosition;
            // An axis that JoystickMoveAxis does not allow is pinned to the centre, so its value
            // stays 0.
            if((JoystickMoveAxis & ControlMovementDirection.Horizontal) == 0)
            {
                stickPosition.x = _intermediateStickPosition.x;
            }
            if((JoystickMoveAxis & ControlMovementDirection.Vertical) == 0)
            {
                stickPosition.y = _intermediateStickPosition.y;
            }
            _stickTransform.anchoredPosition = stickPosition;
            
            var difference = stickPosition - _intermediateStickPosition;
            float differenceMagnitude = difference.magnitude;
            Vector2 differenceNormalized = difference/differenceMagnitude;
            // Past the range, the stick either drags the base along by the excess or is clamped to
            // the range edge. Example: with range 50 and a difference of (80,0), the excess of 30
            // moves both the base and the centre by (30,0), which leaves the stick 50 units from
            // the new centre.
            if (differenceMagnitude > MovementRange)
            {
                if (MoveBase && SnapsToFinger)
                {
                    float excessMagnitude = difference.magnitude - MovementRange;
                    Vector2 excessVector = differenceNormalized*excessMagnitude;

                    _baseTransform.anchoredPosition += excessVector;
                    _intermediateStickPosition += excessVector;
                }
                else
                {
                    _stickTransform.anchoredPosition = _intermediateStickPosition + differenceNormalized*MovementRange;
                }
            }

            var _dragPosition = _stickTransform.anchoredPosition;
            var normalizedValueOfTheDrag = _dragPosition - _intermediateStickPosition;
            // Each value is the offset from the centre times sensitivity divided by MovementRange,
            // clamped to -1..1. With range 50 and sensitivity 0.3, a 50-unit drag gives 0.3.
            float horizontalValue = Mathf.Clamp(normalizedValueOfTheDrag.x*_oneOverMovementRange, -1f, 1f);
            float verticalValue = Mathf.Clamp(normalizedValueOfTheDrag.y*_oneOverMovementRange, -1f, 1f);
            HorizintalAxis.Value = horizontalValue;
            VerticalAxis.Value = verticalValue;

            if (isArrowJoystick)
            {
                // Receives the difference from before the clamp, so the arrow length can exceed
                // what the axis values show.
                UpdateArrowTarget(difference, horizontalValue, verticalValue);
            }
        }
        public void OnPointerUp(PointerEventData eventData)
        {

            // In arrow mode with a head, OnPointerUp_Arrow does this same reset and also starts
            // the fade. The lines below reset every mode.
            OnPointerUp_Arrow();

            _baseTransform.anchoredPosition = _initialBasePosition;
            _stickTransform.anchoredPosition = _initialStickPosition;
            _intermediateStickPosition = _initialStickPosition;
            HorizintalAxis.Value = VerticalAxis.Value = 0f;

            if (HideOnRelease)
            {
                Hide(true);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // In arrow mode this snaps the arrow to the head before the drag logic runs.
            OnPointerDown_Arrow();
            if (isArrowJoystick)
            {
                BeginArrowDrag(eventData);
            }
             else if (isSimpleJoystick)
            {
                if (HideOnRelease)
                {
                    Hide(false);
                }

                // Snapping puts the base and stick on the touch and makes that point the new
                // centre, so the first value is 0. Otherwise the press is treated as a drag away
                // from the fixed centre.
                if (SnapsToFinger)
                {
                    CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;

                    Vector3 worldJoystickPosition;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, CurrentEventCamera, out worldJoystickPosition);

                    Vector3 worldTouchPosition;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(_baseTransform, eventData.position, CurrentEventCamera, out worldTouchPosition);

                    _baseTransform.position = worldTouchPosition;
                    _stickTransform.position = worldJoystickPosition;

                    _intermediateStickPosition = _stickTransform.anchoredPosition;
                }
                else
                {
                    OnDrag(eventData);
                }

                if (HideOnRelease)
                {
                    Hide(false);
                }
            }
        }

        /// <summary>
        /// Only the base and stick objects are toggled. The arrow image is handled separately
        /// through its colour.
        /// </summary>
        private void Hide(bool isHidden)
        {
            JoystickBase.gameObject.SetActive(!isHidden);
            Stick.gameObject.SetActive(!isHidden);
        }

        void OnEnable_Arrow()
        {
            // Cached for the touch offset used in OnDrag_Arrow.
            screenHeight = Screen.height;

            // 0 is a fixed stick with a narrower zone, 1 is a stick that snaps to the finger and
            // hides between touches, and 2 is arrow mode. For any other value the inspector flags
            // stay as they are.
            switch (Prefs.controlerId)
            {
                case 0:
                    isSimpleJoystick = true;
                    isArrowJoystick = false;
                    // offsetMax.y of -200 lowers the zone's top edge by 200 units. The width is
                    // 350 here, against 700 for the other modes.
                    TouchZone.offsetMax = new Vector2(TouchZone.offsetMax.x, -200);
                    TouchZone.sizeDelta = new Vector2(350, TouchZone.sizeDelta.y);
                    HideOnRelease = false;
                    MoveBase = false;
                    SnapsToFinger = false;
                    break;
                case 1:
                    isSimpleJoystick = true;
                    isArrowJoystick = false;
                    TouchZone.offsetMax = new Vector2(TouchZone.offsetMax.x, 0);
                    TouchZone.sizeDelta = new Vector2(700, TouchZone.sizeDelta.y);
                    HideOnRelease = true;
                    MoveBase = false;
                    SnapsToFinger = true;
                    break;
                case 2:
                    isSimpleJoystick = false;
                    isArrowJoystick = true;
                    TouchZone.offsetMax = new Vector2(TouchZone.offsetMax.x, 0);
                    TouchZone.sizeDelta = new Vector2(700, TouchZone.sizeDelta.y);
                    HideOnRelease = false;
                    MoveBase = false;
                    SnapsToFinger = false;
                    break;

            }


            arrowImg = arrow.GetComponent<Image>();
            anim = arrow.GetComponent<Animation>();
            if (isArrowJoystick)
            {
                UseArrowJoystick();
            } else
            {
                UseSimpleJoystick();
            }
            // Applies the chosen HideOnRelease at once, so mode 1 starts hidden until the first
            // press.
            Hide(HideOnRelease);
        }

        public void UseSimpleJoystick()
        {
            // Stops any arrow fade, makes the base and stick opaque and the arrow transparent.
            anim.Stop();
            ChangeSensitivity(1);
            isSimpleJoystick = true;
            isArrowJoystick = false;

            JoystickBase.color = new Color(1, 1, 1, 1);
            Stick.color = new Color(1, 1, 1, 1);
            arrowImg.color = new Color(1, 1, 1, 0);
        }

        public void UseArrowJoystick()
        {
            isSimpleJoystick = false;
            isArrowJoystick = true;
            ChangeSensitivity(0.3f);
            arrow.localPosition = new Vector3(0, arrowMin);

            // The base and stick become invisible but still move and feed the axes. The arrow is
            // the only visible control.
            JoystickBase.color = new Color(1, 1, 1, 0);
            Stick.color = new Color(1, 1, 1, 0);
        }

        private void ChangeSensitivity(float value)
        {
            this.sensitivity = value;
            _oneOverMovementRange = sensitivity / MovementRange;
        }

        /// <summary>
        /// Interpolation rate per second for the arrow's easing in Update.
        /// </summary>
        float speed = 7;

        /// <summary>
        /// Adds 2 units of forward y on each call and calls itself again 0.01 s later while the
        /// arrow is still visible and FadeArrow is not playing forward. After that it clears the
        /// offset, so the arrow slides ahead while it fades out.
        /// </summary>
        void ArrowMoveForward()
        {
            arrowMoveFor  += new Vector3(0, 2f, 0);
            if (arrowImg.color.a > 0
                && anim["FadeArrow"].speed != 1)
            {
                Invoke("ArrowMoveForward", 0.01f);
            } else
            {
                arrowMoveFor = Vector3.zero;
            }
        }

        void Update()
        {
            // Each frame eases the pivot and the arrow toward their targets, adding arrowMoveFor
            // and sb.arrowSpeedUp to the position. With speed 7 and a 1/60 s frame, each step
            // covers about 12% of the remaining gap.
            arrowPivod.localRotation = Quaternion.Lerp(arrowPivod.localRotation, Quaternion.Euler(lastArrowRotation), speed * Time.deltaTime);
            arrow.localPosition = Vector3.Lerp(arrow.localPosition, lastArrowPosition + arrowMoveFor + sb.arrowSpeedUp, speed * Time.deltaTime);
        }

        Vector3 lastArrowRotation = new Vector3(0, 0, 0), lastArrowPosition = new Vector3(0, 0, 0);
        /// <summary>
        /// True after the first non-zero drag of a touch, and cleared on release.
        /// </summary>
        private bool firstTapDone = false;

        private void OnDrag_Arrow(PointerEventData eventData, out Vector3 worldJoystickPosition)
        {
            // On the first drag the offset is screenHeight/22 pixels along the head's up vector,
            // using integer division. A 1080-pixel screen gives 49, so a head facing up shifts the
            // point 49 pixels up. Later drags reuse the stored offset even if the head has turned.
            if (!firstTapDone)
            {
                Vector3 headUp = snakeHead.up;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform,
                   eventData.position + new Vector2(headUp.x * (screenHeight / 22), headUp.y * (screenHeight / 22)), CurrentEventCamera, out worldJoystickPosition);
                touchOffset = new Vector2(headUp.x * (screenHeight / 22), headUp.y * (screenHeight / 22));
            } else
            {
                RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position + touchOffset, CurrentEventCamera, out worldJoystickPosition);
            }
        }

        private void MoveStickWithFinger(Vector3 worldJoystickPosition)
        {
            // Moves the stick by the finger's travel from the press point instead of jumping it to
            // the finger.
            _stickTransform.position = worldJoystickPosition - firstPos + startPosOfJoiystic;
        }

        int screenHeight;
        Vector2 touchOffset;

        private void UpdateArrowTarget(Vector2 difference, float horizontalValue, float verticalValue)
        {
            float arrowSpeed = 0;
            // The arrow speed is the larger scaled component of the unclamped difference. Example:
            // difference (40,-10), range 50 and sensitivity 0.3 give 0.24, so the target y is 10 +
            // 0.24*150 + scale*10 = 46 + scale*10.
            if (Math.Abs(difference.x * _oneOverMovementRange) > Math.Abs(difference.y * _oneOverMovementRange))
            {
                arrowSpeed = Math.Abs(difference.x * _oneOverMovementRange);
            } else
            {
                arrowSpeed = Math.Abs(difference.y * _oneOverMovementRange);
            }

            if (snakeHead != null)
            {
                if (Math.Abs(horizontalValue) > 0 || Math.Abs(verticalValue) > 0)
                {
                    // Later drags in this touch reuse touchOffset instead of reading the head
                    // again.
                    firstTapDone = true;
                    Vector2 direction = _stickTransform.position - _baseTransform.position;

                    // Vector2.Angle is unsigned (0..180), so the sign comes from whether the stick
                    // is below the base. Subtracting 90 measures the angle from up instead of from
                    // the x axis: a stick straight above the base gives 90 - 90 = 0.
                    float angleSign = _stickTransform.position.y < _baseTransform.position.y ? -1f : 1f;
                    lastArrowRotation = new Vector3(0, 0, Vector2.Angle(Vector2.right, direction) * angleSign - 90);
                    lastArrowPosition = new Vector3(0, arrowMin + (arrowSpeed) * arrowMax + snakeHead.localScale.y * 10);
                } else
                {

                    lastArrowPosition = new Vector3(0, arrowMin + (arrowSpeed) * arrowMax + snakeHead.localScale.y * 10);
                    // With no deflection the arrow keeps its length and aims where the head faces.
                    lastArrowRotation = snakeHead.rotation.eulerAngles;
                }
            } else
            {
                // Without a head there is nothing to steer, so the arrow is hidden.
                arrowImg.color = new Color(1f, 1f, 1f, 0);
            }
        }

        private void OnPointerUp_Arrow()
        {
            if (isArrowJoystick)
            {
                if (snakeHead != null)
                {
                    firstTapDone = false;
                    _baseTransform.anchoredPosition = _initialBasePosition;
                    _stickTransform.anchoredPosition = _initialStickPosition;
                    _intermediateStickPosition = _initialStickPosition;
                    HorizintalAxis.Value = VerticalAxis.Value = 0f;

                    anim.Stop();
                    // Plays FadeArrow backwards from 0.6 s. ArrowMoveForward, started 0.2 s later,
                    // keeps running while the speed is -1.
                    anim["FadeArrow"].time = 0.6f;
                    anim["FadeArrow"].speed = -1;
                    anim.Play("FadeArrow");
                    Invoke("ArrowMoveForward", 0.2f);
                } else
                {
                    arrowImg.color = new Color(1f, 1f, 1f, 0);
                }
            }
        }

        private void OnPointerDown_Arrow()
        {
            if (isArrowJoystick)
            {
                if (snakeHead != null)
                {
                    // Snaps the pivot to the head at once, so the easing starts from the head's
                    // direction.
                    arrowPivod.localRotation = snakeHead.rotation;

                    lastArrowRotation = snakeHead.rotation.eulerAngles;

                    // Starts at the length for arrow speed 0.3: 10 + 45 + scale*10.
                    lastArrowPosition = new Vector3(0, arrowMin + arrowMax * 0.3f + snakeHead.localScale.y * 10);

                    arrow.localPosition = lastArrowPosition;

                    arrow.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                    anim.Stop();
                    anim["FadeArrow"].time = 0f;
                    // Plays FadeArrow forward from the start on each press.
                    anim["FadeArrow"].speed = 1;
                    anim.Play("FadeArrow");
                } else
                {
                    // Makes the arrow fully transparent when there is no head.
                    arrowImg.color = new Color(0f, 0f, 0f, 0f);
                }
            }
        }

        private void BeginArrowDrag(PointerEventData eventData)
        {
            CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;

            Vector3 worldJoystickPosition;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, CurrentEventCamera, out worldJoystickPosition);

            // Stores the press point and the stick's start, so MoveStickWithFinger moves the stick
            // relative to the finger. The immediate drag makes the arrow respond on press.
            firstPos = worldJoystickPosition;
            startPosOfJoiystic = _stickTransform.position;
            OnDrag(eventData);
        }
    }
}
