/*
 * Turns the finger positions reported by InputHelper into swipe events once per frame, using a
 * single component that persists across scenes. Update takes a pooled Swipe for each new finger id
 * and moves the existing ones. It fires OnSwipeStart when a swipe first passes the device-specific
 * minimum distance. It then ends and returns to the pool each swipe whose finger vanished, and
 * finally fires OnSwipeUpdate for started swipes still held. The static accessors read the same
 * dictionary through Instance, which creates a hidden manager object on first use.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using elbeRo;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Platform;

namespace elbeRo.Input {
    [AddComponentMenu("")]
    public class SwipeManager : CachedMonoBehaviour, IPausable {
        #region Fields
        /// <summary>
        /// Set either in Awake or lazily by Instance; Awake destroys any second manager so only
        /// this one tracks swipes.
        /// </summary>
        static SwipeManager instance;

        /// <summary>
        /// Active swipes keyed by finger id; every value comes from ObjectPoolManager and goes back
        /// to it when removed.
        /// </summary>
        Dictionary<int, Swipe> m_swipes = new Dictionary<int, Swipe>();
        /// <summary>
        /// Minimum distance from the start point, in screen units, before a swipe counts as
        /// started; Update compares it squared.
        /// </summary>
        public float minPhoneSwipeDistance = 3;
        public float minTabletSwipeDistance = 11;
        #endregion


        #region Properties  
        public static SwipeManager Instance {
            get {
                // Lookup runs only while playing and not shutting down, so no object is created
                // during teardown; a manager already in the scene is preferred over a new one.
                if (!instance && !IsApplicationShuttingDown && Application.isPlaying) {
                    instance = FindObjectOfType<SwipeManager>();
                    if (!instance) {
                        GameObject container = new GameObject("_SwipeManager");
                        container.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable;
                        instance = container.AddComponent<SwipeManager>();
                    }
                }            
                return instance;                
            }
        }

        #region IPausable
        public bool IsPaused {
            get;
            private set;
        }
        #endregion
        #endregion


        #region Swipe helpers

        #region Swipe Directions
        public delegate void SwipeDelegate(SwipeDirection direction);
        #endregion

        #region First Detection and updates
        public delegate void SwipeStatusDelegate(Swipe swipe);
        
        #endregion
        #endregion


        #region Events
        public event SwipeDelegate OnSwipe;
        public event SwipeStatusDelegate OnSwipeStart;
        public event SwipeStatusDelegate OnSwipeEnd;
        public event SwipeStatusDelegate OnSwipeUpdate;        
        #endregion


        #region MonoBehaviour        
        protected override void Awake () {
            base.Awake ();
            if (instance && instance != this) {
                Destroy(base.gameObject);
                return;
            } else if (!instance) {
                instance = this;
            }
            DontDestroyOnLoad (transform.root.gameObject);
        }

        /// <summary>
        /// Update track for touches. Calls OnSwipeStart, OnSwipeEnd, OnSwipeUpdate Delegates
        /// If IsPaused is true, this function does nothing
        /// </summary>
        void Update () {
            if ( IsPaused )
                return;            
        
            // Marks every tracked id for removal first; ids still reported this frame are struck
            // out below, so what remains are lifted fingers.
            List<int> removeKeys = new List<int>();
            removeKeys.AddRange(m_swipes.Keys);

            foreach(int fingerId in InputHelper.FingerIds) {
                if (fingerId == -1)
                    continue; // i.e no key
                
                Vector2 touchLocation = InputHelper.GetTouchLocation(fingerId);
                Swipe swipe = null;
                if (!m_swipes.ContainsKey(fingerId)) {
                    swipe = ObjectPoolManager.CreateObject<Swipe>(null);
                    swipe.IsNew = true;
                    // Seeds all positions with the first point, so the distance from start is zero
                    // on the first frame.
                    swipe.FirstUpdate(touchLocation);
                    swipe.FingerId = fingerId;
                    m_swipes[fingerId] = swipe;
                } else {
                    swipe = m_swipes[fingerId];
                }
                // Must run before Position is assigned, so LastPosition keeps the previous frame's
                // point and Velocity stays one frame's movement.
                swipe.Update();
                swipe.Position = touchLocation;
                removeKeys.Remove(fingerId);                
                if (swipe.IsNew == true) {                                     
                    float minSwipeDistance = PlatformUtils.IsTablet ? minTabletSwipeDistance : minPhoneSwipeDistance;
                    // Squared values avoid a square root. On a phone with 3, a move of (2,2) gives
                    // 8, under 9, so the swipe stays new; a move of (3,1) gives 10 and starts it.
                    if (swipe.SquaredDistanceFromStart > minSwipeDistance * minSwipeDistance) {
                        //Notify that the Swipe has Started
                        if (OnSwipeStart != null) {
                            OnSwipeStart(swipe);
                        }

                        //Update the state of the swipe
                        swipe.IsNew = false;
                    }
                }
            }
            foreach (int fingerId in removeKeys) {
                if (m_swipes.ContainsKey(fingerId)) {
                    Swipe swipe = m_swipes[fingerId];
                    // Swipes that never passed the threshold end silently, so listeners see an end
                    // only for a swipe they saw start.
                    if (this.OnSwipeEnd != null && !swipe.IsNew) {
                        this.OnSwipeEnd(swipe);
                    }
                    ObjectPoolManager.ReturnObject(swipe);
                    m_swipes.Remove(fingerId);
                }
            }

            foreach (KeyValuePair<int, Swipe> pair in m_swipes) {
                // Runs after removals, so only held, started swipes get an update, including one
                // that started this frame.
                if (this.OnSwipeUpdate != null && !pair.Value.IsNew) {
                    this.OnSwipeUpdate(pair.Value);
                }
            }

        }
        #endregion
        #region Public Methods

        public static int swipeCount { get { return Instance.m_swipes.Count; } }
        public static Swipe GetSwipe(int fingerId) { return Instance.m_swipes.ContainsKey(fingerId) ? Instance.m_swipes[fingerId] : null; }
        public static IEnumerable Swipes { get { foreach (Swipe s in Instance.m_swipes.Values) yield return s; } }

        /// <summary>
        /// Returns every swipe to the pool and forgets them without firing OnSwipeEnd.
        /// </summary>
        public static void Reset() {
            foreach (KeyValuePair<int, Swipe> pair in Instance.m_swipes) {
                ObjectPoolManager.ReturnObject(pair.Value);
            }
            Instance.m_swipes.Clear();
        }
        #endregion

        #region IPausable
        /// <summary>
        /// Pauses swipe tracking
        /// </summary>
        /// <returns><c>true</c>, if it was not paused before, <c>false</c> otherwise.</returns>
        public bool Pause () {
            if (!IsPaused) {                
                IsPaused = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Resumes swipe tracking
        /// </summary>
        /// <returns><c>true</c>, if it was paused before, <c>false</c> otherwise.</returns>
        public bool Continue () {            
            if (IsPaused) {                
                IsPaused = false;                
                return true;
            }
            return false;
        }
        #endregion
    }
}
