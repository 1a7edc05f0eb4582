/*
 * A pooled pop-up for a collected item. DropOut spawns an effect at the start point and flies the
 * image along a curved spline to the end point, fading it near the end. It also lifts and fades
 * the message text and plays the optional collect sound. When the text fade completes, it plays
 * the end sound, calls the callback and returns itself to the pool. OnReturnedToPool kills the
 * remaining tweens and restores the positions and alpha captured in Awake, so the next pooled use
 * starts from the same layout.
 */
using HorseHotel.Events.Goals;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Shared
{
  [AddComponentMenu("HorseHotel/UI/Shared/UI: Item Collect Message")]
  public sealed class UIItemCollectMessage : CachedMonoBehaviour
  {
    #region Singleton Settings
    [SerializeField, VerifyNotNull]
    private Image image;

    [SerializeField, VerifyNotNull]
    private Text messageText;

    [SerializeField, VerifyNotNull]
    private GameObject effect;

    private Vector3 initialImagePosition;
    private Vector3 initialLabelPosition;
    #endregion

    [SerializeField]
    private MinMaxFloat curve = new MinMaxFloat(-1, 0);

    [SerializeField]
    private float messageUpMovement = 100;

    /// <summary>
    /// The image's total flight time. Both fades start at 75% of it and last 25%, so with 1 s they
    /// run from 0.75 s to 1 s.
    /// </summary>
    [SerializeField]
    private float pathTime = 1;
    [SerializeField]
    private GoEaseType pathEaseType = GoEaseType.QuadIn;

    protected override void Awake()
    {
      base.Awake();
      initialImagePosition = image.transform.localPosition;
      initialLabelPosition = messageText.transform.localPosition;
    }

    public void DropOut(Sprite sprite, string text, Vector3 from, Vector3 to, AudioObject collectSound = null, AudioObject endSound = null, System.Action onCompleted = null)
    {
      GameObjectPool.Instantiate(effect, cachedTransform.parent, from);
      image.ApplySprite(sprite);
      image.gameObject.SetActive(sprite != null);
      messageText.text = text;
      cachedTransform.position = from;

      // The middle control point is pushed sideways from the halfway point. With from (0,0), to
      // (10,0) and a curve value of -0.5, it lands at (5,0.5).
      var direction = (to - from).normalized;
      var rightDirection = Vector3.Cross(direction, Vector3.forward).normalized;
      var halfWayPoint = from + ((to - from) * 0.5f);
      var positions = new Vector3[]
      {
        from,
        from,
        halfWayPoint + (rightDirection * curve.RandomRange()),
        to,
        to,
      };
      var spline = new GoSpline(positions, false);

      Go.to(image.transform, pathTime, new GoTweenConfig().positionPath(spline, false).setEaseType(pathEaseType));
      Go.to(image, pathTime * 0.25f, new GoTweenConfig()
        .colorProp("color", new Color(image.color.r, image.color.g, image.color.b, 0), false)
        .setDelay(pathTime * 0.75f));

      // The text rise is relative to its current anchored position and lasts a fixed 1 s, starting
      // after a quarter of pathTime.
      Go.to(messageText.rectTransform, 1, new GoTweenConfig()
        .setDelay(pathTime * 0.25f)
        .anchoredPosition(cachedTransform.up * messageUpMovement, true));

      // This tween's completion ends the whole message, at pathTime after DropOut. With the
      // default of 1 s, that is 0.75 s delay plus 0.25 s fade.
      Go.to(messageText, pathTime * 0.25f, new GoTweenConfig()
        .setDelay(pathTime * 0.75f)
        .colorProp("color", new Color(messageText.color.r, messageText.color.g, messageText.color.b, 0), false)
        .onComplete(t =>
        {
          if (endSound)
          {
            AudioManager.Play(endSound);
          }
          if (onCompleted != null) { onCompleted(); }
          GameObjectPool.ReturnToPool(cachedGameObject);
        }));

      // The collect sound plays immediately, at the start of the flight.
      if (collectSound)
      {
        AudioManager.Play(collectSound);
      }
    }

    /// <summary>
    /// Undoes everything DropOut changed on the image and the text, so a reused instance starts
    /// fresh.
    /// </summary>
    private void OnReturnedToPool()
    {
      Go.killAllTweensWithTarget(image.transform);
      Go.killAllTweensWithTarget(image);
      image.transform.localPosition = initialImagePosition;
      image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
      Go.killAllTweensWithTarget(messageText.transform);
      Go.killAllTweensWithTarget(messageText);
      messageText.transform.localPosition = initialLabelPosition;
      messageText.color = new Color(messageText.color.r, messageText.color.g, messageText.color.b, 1);
    }
  }
}
