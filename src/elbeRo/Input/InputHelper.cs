using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace elbeRo.Input   {
    using Input = UnityEngine.Input;

    /// <summary>
    /// Emulates Unity's Single Touch Input prodvider so its possible to write code that does not depend directly on Unity Input Manager.
    /// </summary>
    public static class InputHelper {
        #region Fields
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        static int testTouchCount = 10;     // number of maximum simultaneous touches to emulate
        static float testTouchPossibility = 0.125f;
        static float deltaTime;     // emulated or real deltatime depending on either mobile or desktop platform is currently running
        static Vector2 lastPosition;
        static List<Touch> touches = new List<Touch>();
        #endregion
        #region Methods
        /// <summary>
        /// Mouse emulation needs the previous frame's pointer position, so the sampling coroutine
        /// only runs in the editor or where touch is unsupported.
        /// </summary>
        static InputHelper() {
            if (Application.isEditor || !Input.touchSupported ) {
                General.Coroutine.Create(UpdateData(), true, null);
            }
        }

        /// <summary>
        /// Runs at end of frame, so during the next frame's Update lastPosition still holds the
        /// previous frame's mouse position. The emulated delta is current minus previous, e.g.
        /// (120,40) - (100,40) = (20,0).
        /// </summary>
        static IEnumerator UpdateData() {
            while (true) {
                yield return new WaitForEndOfFrame();
                deltaTime = Time.deltaTime;
                lastPosition = Input.mousePosition;
            }
        }
        #endregion

        #region Accelerometer        
        /// <summary>
        /// Returns Input.acceleration assuming naturalOrientation is Portrait
        /// </summary>
        public static Vector3 Acceleration {
            // Swaps axes for a portrait device: x becomes -y and y becomes x. For example, (0.2,
            // 0.5, z) reads as (-0.5, 0.2, z). The z value is passed through unchanged.
            get {
                Vector3 acceleration = Input.acceleration;
                float temp = acceleration.x;
                acceleration.x = -acceleration.y;
                acceleration.y = temp;
                return acceleration;
            }
        }
        #endregion

        #region Mouse Support
        /// <summary>
        /// Translates Input.mousePosition to a Vector3 similar to what Mouse.current would return in screen space
        /// it will return Vector3.zero if Main Mouse button is not Pressed so non PointerDown and PointerUp events can be ignored (assuming only Main Button is Supported)
        /// if any event should be fired independent of mouse button pressed, this function should not be used
        /// </summary>
        /// <returns>The mouse position as it was Touch.position.</returns>
        public static Vector3 GetMouseScreenPosition() {
            // Only the left button counts. With it released the result is zero, which a caller
            // cannot tell apart from a press at the screen origin.
            if (Input.GetMouseButton (0)) {    // mouse.leftbutton press should be auto-mapped to a VirtualMouse or to Gamepad_A
                return Input.mousePosition;
            } else {
                return Vector3.zero;
            }
        }
        #endregion

        #region Input Values
        // returns position of either a screen touch or a mouse click
        public static Vector3 GetInputScreenPosition() {
            // Only the first touch is used. The mouse is consulted only when there are no touches
            // at all.
            if (Input.touchCount > 0) { // multitouch, not yet supported
                return new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
            }
            if ( Input.GetMouseButton(0)) return Input.mousePosition;   // no touch event, can be a mouse click
            return Vector3.zero;
        }

        /// <summary>
        /// The depth for ScreenToWorldPoint is the camera's distance to the reference point. With
        /// the default origin and a camera at (0,0,-10), the depth is 10. Requires Camera.main to
        /// exist.
        /// </summary>
        public static Vector3 GetInputWorldPosition(Vector3 worldReferencePoint = default(Vector3)) {
            // The screen z is dropped by the Vector2 conversion and replaced by the computed
            // depth.
            Vector2 position = GetInputScreenPosition();
            float magnitude = (Camera.main.transform.position - worldReferencePoint).magnitude;
            return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, magnitude));
        }

        /// <summary>
        /// returns true if either a touch or a mouse click is recorded, false otherwise
        /// </summary>
        public static bool IsInputAvailable() {
            return Input.touchCount > 0 || Input.GetMouseButton(0);
        }

        public static bool IsMouseInputAvailable() {
            return Input.GetMouseButton(0);
        }
        #endregion

        #region Single Input Access
        /// <summary>
        /// Emulates Input.touchCount but also Support Mouse Clicks
        /// If no single touch or mouse input is recorded it will return 0
        /// if a non touch platform is running for what user is interested on mouse buttons, 
        /// it will return either 1, 2 or 3 depending on quantity of mouse buttons pressed
        /// </summary>
        public static int TouchCount {
            // In emulation the result is the number of held buttons among 0, 1 and 2, so it ranges
            // from 0 to 3. It says how many buttons are down, not which ones.
            get {
                int count = 0;
                if (Application.isEditor || !Input.touchSupported) {    // is using emulation, mouse event should be supported
                    if (Input.GetMouseButton(0))  // left button, mouse.lefitButton pressed or gamepad.a_button on iOS 7 or 8
                        count++;				
                    if (Input.GetMouseButton(1))  // right button, mouse.rightButton pressa
                        count++;
                    if (Input.GetMouseButton(2))  // middle button, mouse.middleButton pressed		
                        count++;
                } else {    // is a touch based platform, its safe to rely on Input's touch
                    count = Input.touchCount;
                }
                return count;
            }
        }
        /// <summary>
        /// Emulates Input.GetTouch(fingerId).position.pressed but also Support Mouse Clicks
        /// returns Vector2.zero if no touch is found
        /// </summary>
        public static Vector2 GetTouchLocation(int fingerId) {
            // If touches exist but none has this fingerId, the result is zero and the mouse is not
            // checked. The mouse fallback ignores fingerId.
            if (Input.touchCount > 0) {
                for (int i = 0; i < Input.touchCount; i++) {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == fingerId) {
                        return touch.position;
                    }
                }
            } else if (Input.GetMouseButton (0)) {    // mouse.leftbutton press 
                return Input.mousePosition;
            }
            return Vector2.zero;
        }
        /// <summary>
        /// The touch phase i.e Began, Moved, Stationary, Ended, or Canceled. Emulates a touch using the mouse
        /// </summary>
        public static TouchPhase GetTouchPhase(int fingerId) {
            if (Input.touchCount > 0) {
                for (int i = 0; i < Input.touchCount; i++) {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == fingerId) {
                        return touch.phase;
                    }
                }
            } else {
                // Without touches, fingerId is used as a mouse button index. Down is tested before
                // Up so a press frame reports Began. A held button always reports Moved, even
                // without motion.
                if(Input.GetMouseButtonDown(fingerId))
                    return TouchPhase.Began;
                else if(Input.GetMouseButtonUp(fingerId))
                    return TouchPhase.Ended;
                else if(Input.GetMouseButton(fingerId))
                    return TouchPhase.Moved;
                
            }
            // Also returned when nothing matches, so an unknown finger reads as Ended.
            return TouchPhase.Ended;
        }
        /// <summary>
        /// joins either all the touches or, if on a non-touch platform, the mouse clicks currently recorded in Input 
        /// </summary>
        public static IEnumerable<Vector3> TouchPositions { 
            // Without touches this always yields exactly one value: the mouse position, or zero
            // when the left button is up.
            get {
                if (Input.touchCount > 0) {
                    for (int i = 0; i < Input.touchCount; i++) {
                        yield return Input.GetTouch(i).position;                        
                    }                    
                } else {
                    if (Input.GetMouseButton (0)) {    // mouse.leftbutton press 
                        yield return Input.mousePosition;
                    } else {
                        yield return Vector2.zero;
                    }
                }
            }
        }
        #endregion

        #region Emulated Input
        /// <summary>
        /// same as Input.GetTouch(), but get mouse button index as finger Id
        /// </summary>
        public static Touch GetTouch(int index) {
            // Index is a mouse button, 0 to 2. Up is included so the release frame still produces
            // an Ended touch.
            if (Application.isEditor || !Input.touchSupported) {    // emulated touch
                if (Input.GetMouseButtonUp(index) || Input.GetMouseButton(index)) { // is valid
                    TouchPhase phase = TouchPhase.Stationary;
                    Vector2 mousePosition = Input.mousePosition;
                    
                    if (Input.GetMouseButtonDown(index)) {
                        phase = TouchPhase.Began;
                    } else if (Input.GetMouseButtonUp(index)) {
                        phase = TouchPhase.Ended;
                    } else if (Input.GetMouseButton(index)) {
                        // A held button with no movement since the last end-of-frame sample stays
                        // Stationary.
                        float sqrMagnitude = (mousePosition - lastPosition).sqrMagnitude;
                        if (sqrMagnitude > float.Epsilon) {
                            phase = TouchPhase.Moved;
                        }                        
                    }
                    Touch touch = new Touch ();
                    // Touch is a struct without public setters. It is boxed once so each SetValue
                    // writes into the same boxed copy; setting fields on the unboxed local would
                    // change only temporary copies. The names are Unity's private field names and
                    // must match the Touch type in use.
                    object boxedTouch = touch;
                    typeof(Touch).GetField("m_PositionDelta", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, mousePosition - lastPosition);
                    typeof(Touch).GetField("m_TimeDelta", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, Time.deltaTime );
                    typeof(Touch).GetField("m_FingerId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, index);
                    typeof(Touch).GetField("m_Phase", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, phase);
                    typeof(Touch).GetField("m_Position", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, (Vector2)Input.mousePosition);
                    typeof(Touch).GetField("m_TapCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, 1);
                    // Unboxing takes back the copy that holds all the written fields.
                    touch = (Touch)boxedTouch;
                    return touch;
                }
            }
            // Reached when emulating with the button neither held nor just released.
            // Input.GetTouch then reads real touches.
            return Input.GetTouch(index);
        }

        public static Touch[] Touches {
            get {
                // Emulation here depends on isMobilePlatform, not touchSupported as in GetTouch,
                // so the two can disagree on a touch-capable desktop.
                if (Application.isEditor || ! Application.isMobilePlatform) {    // emulated touch
                    // The static list is reused across calls. ToArray hands out a fresh array, so
                    // callers never hold the list itself.
                    touches.Clear();
                    // Each mouse button becomes one touch, with fingerId equal to the button
                    // index.
                    for(int index = 0; index < 3; index ++) {   // mouse clicks limit
                        if (Input.GetMouseButtonUp(index) || Input.GetMouseButton(index)) { // is valid
                            TouchPhase phase = TouchPhase.Stationary;
                            Vector2 mousePosition = Input.mousePosition;
                    
                            if (Input.GetMouseButtonDown(index)) {
                                phase = TouchPhase.Began;
                            } else if (Input.GetMouseButtonUp(index)) {
                                phase = TouchPhase.Ended;
                            } else if (Input.GetMouseButton(index)) {
                                float sqrMagnitude = (mousePosition - lastPosition).sqrMagnitude;
                                if (sqrMagnitude > float.Epsilon) {
                                    phase = TouchPhase.Moved;
                                }                        
                            }
                            Touch touch = new Touch ();
                            object boxedTouch = touch;
                            typeof(Touch).GetField("m_PositionDelta", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, mousePosition - lastPosition);
                            typeof(Touch).GetField("m_TimeDelta", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, Time.deltaTime );
                            typeof(Touch).GetField("m_FingerId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, index);
                            typeof(Touch).GetField("m_Phase", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, phase);
                            typeof(Touch).GetField("m_Position", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, (Vector2)Input.mousePosition);
                            typeof(Touch).GetField("m_TapCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(boxedTouch, 1);
                            touch = (Touch)boxedTouch;
                            touches.Add( touch );                            
                        }
                    }
                    return touches.ToArray();
                }
                return Input.touches;
            }
        }
        
        /// <summary>
        /// Without touches, only the left button produces an id (0). Right and middle buttons are
        /// not tracked as swipes.
        /// </summary>
        public static IEnumerable<int> FingerIds { 
            get {
                if (Input.touchCount > 0) {
                    for (int i = 0; i < Input.touchCount; i++) {
                        yield return Input.GetTouch(i).fingerId;
                    }                    
                } else {
                    if (Input.GetMouseButton (0)) {    // mouse.leftbutton press 
                        yield return 0;
                    }
                }
            }
        }
        #endregion
    }
}
