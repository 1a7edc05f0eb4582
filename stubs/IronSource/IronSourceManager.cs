// Stand-in for the ironSource rewarded-video wrapper (outside code around the ironSource ads SDK), not the real SDK:
// a video is always available and counts as watched.
using System;
using System.Collections;
using UnityEngine;

namespace HorseHotel.Platform.Ads
{
    public class IronSourceManager : MonoBehaviour
    {
        private static IronSourceManager instance;

        /// <summary>Created on first use on its own object, as the SDK's prefab would be.</summary>
        public static IronSourceManager Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject("IronSourceManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<IronSourceManager>();
                }
                return instance;
            }
        }

        public event Action<bool> OnRewardedVideoAvailabilityChanged;

        public bool RewardedVideoAvailable { get { return true; } }

        /// <summary>"Shows" the video: the callback gets true (watched) one frame later.</summary>
        public void ShowRewardedVideo(string placementName, Action<bool> onFinished)
        {
            Debug.Log("[ironsource] rewarded video " + placementName);
            StartCoroutine(Finish(onFinished));
        }

        private IEnumerator Finish(Action<bool> onFinished)
        {
            yield return null;
            onFinished?.Invoke(true);
        }
    }
}
