/*
 * A pooled pop-up that shows an optional sprite and text and spawns an effect at its own position.
 * It floats up 100 units over 1 s while its canvas group fades out during the last quarter second.
 * It plays the default sound and returns itself to the pool when the fade ends. OnReturnedToPool
 * kills its tweens and sets alpha back to 1.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Shared
{
  [AddComponentMenu("HorseHotel/UI/Shared/UI: Satisfaction Message")]
  public sealed class UISatisfactionMessage : CachedMonoBehaviour
  {
    #region Singleton Settings
    [SerializeField, VerifyNotNull]
    private Image image;

    [SerializeField, VerifyNotNull]
    private Text messageText;

    [SerializeField, VerifyNotNull]
    private GameObject effect;

    [SerializeField, VerifyNotNull]
    private AudioObject defaultSound;

    private CanvasGroup cachedCanvasGroup;

    #endregion
    protected override void Awake()
    {
      base.Awake();
      // A CanvasGroup must sit on the same object, since the fade tweens its alpha.
      cachedCanvasGroup = GetComponent<CanvasGroup>();
    }

    public void DropOut(Sprite sprite, string text)
    {
      GameObjectPool.Instantiate(effect, cachedTransform.parent, cachedTransform.position);
      image.gameObject.SetActive(sprite != null);
      image.ApplySprite(sprite);
      messageText.text = text;
      // The rise is relative to the current anchored position, 100 units along the object's up
      // direction.
      Go.to(cachedRectTransform, 1,
        new GoTweenConfig()
        .anchoredPosition(cachedTransform.up * 100, true)
        .setEaseType(GoEaseType.QuadIn)
       );

      Go.to(cachedCanvasGroup, 0.25f, new GoTweenConfig()
       .floatProp("alpha", 0, false)
       .setDelay(0.75f)
       .onComplete(t => GameObjectPool.ReturnToPool(cachedGameObject)));

      AudioManager.Play(defaultSound);
    }

    private void OnReturnedToPool()
    {
      Go.killAllTweensWithTarget(cachedTransform);
      Go.killAllTweensWithTarget(cachedCanvasGroup);
      // Alpha goes back to 1 because the fade left it at 0.
      cachedCanvasGroup.alpha = 1;
    }
  }
}
