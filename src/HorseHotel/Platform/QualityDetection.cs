/*
 * On awake, lets the runtime quality settings choose a quality level automatically, unless the
 * serialized flag is cleared in the inspector; after that it does nothing.
 */
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Platform;

namespace HorseHotel.Platform
{
[AddComponentMenu("HorseHotel/Platform/Platform: Quality Detection")]
public sealed class QualityDetection : MonoBehaviourSingleton<QualityDetection>
{
    [SerializeField] private bool autoDetectQuality = true;
    

    protected override void OnAwake()
    {
        base.OnAwake();

        if(autoDetectQuality)
        {
            RuntimeQualitySettings.AutoChooseQualityLevel();
        }
    }
}

}
