/*
 * One draggable treat slot. It shows the item's image, its attribute icon and how many the local
 * player owns, with the count looked up live from the inventory. It redraws when the player's
 * items change, subscribing in OnEnable and unsubscribing in OnDisable. A drag can start only with
 * at least one item owned, and the shown count drops by one during the drag. Ending a drag removes
 * the slot from the shared dragged list and redraws the real count half a second later. Tapping an
 * empty slot opens the shop for that item.
 */
using System.Collections.Generic;
using System.Linq;
using HorseHotel.GameLogic;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Player;
using HorseHotel.Input;
using HorseHotel.UI.Dialogs;
using HorseHotel.UI.Menus.GamePlay;
using HorseHotel.UI.Shared;
using elbeRo.Audio;
using HorseHotel.Events.Player.Inventory;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HorseHotel.UI.Menus.MinigameTreat
{
  [AddComponentMenu("UI/Menus/UI: Minigame Treat DragDropItem2D")]
  public sealed class UIMinigameTreatDragDropItem2D : DragDropItem2D
  {
    #region Fields
    [SerializeField]
    private Image image;

    [SerializeField]
    private Image attributeCategoryIcon;

    [SerializeField]
    private Text countText;

    /// <summary>
    /// Captures the local position in Awake, before any drag moves the slot.
    /// </summary>
    private Vector3 originalPosition;

    private ItemSettings itemSettings;

    private ItemRecord itemRecord;

    #endregion

    #region Properties
    public HorseAttributeType AttributeType
    {
      get
      {
        return itemSettings.GetComponent<HorseAttributeComponent>().AttributeType;
      }
    }
    /// <summary>
    /// Queried from the inventory on every read, and 0 when no record matches. For example, a
    /// record with Count 3 gives 3.
    /// </summary>
    public int ItemCount
    {
      get
      {
        var itemRecord = LocalPlayer.Instance.FindFirstItem(e => e.ItemSettingsId.Equals(itemSettings.Id));
        return itemRecord == null ? 0 : itemRecord.Count;
      }
    }

    public ItemSettings ItemSettings
    {
      get
      {
        return itemSettings;
      }
    }
    #endregion

    #region CodeInjections
    protected override void Awake()
    {
      base.Awake();
      originalPosition = cachedTransform.localPosition;
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      LocalPlayer.OnItemAdded += OnItemCountChanged;
      LocalPlayer.OnItemRemoved += OnItemCountChanged;
      UGUIEventListener.Get(image.gameObject).onPointerDown += HandlePointerDown;
      // Also listens for ItemAddedEvent on the event system. Any added item triggers a redraw, not
      // only this slot's item.
      AbstractSingleton<elbeRo.EventSystems.EventSystem>.Instance.AddListener<ItemAddedEvent>(HandleItemAddedEvent);
    }

    private void OnDisable()
    {
      LocalPlayer.OnItemAdded -= OnItemCountChanged;
      LocalPlayer.OnItemRemoved -= OnItemCountChanged;
      UGUIEventListener.Get(image.gameObject).onPointerDown -= HandlePointerDown;
      AbstractSingleton<elbeRo.EventSystems.EventSystem>.Instance.RemoveListener<ItemAddedEvent>(HandleItemAddedEvent);
    }

    /// <summary>
    /// Reacts only to changes of this slot's item, rebinding to the changed record.
    /// </summary>
    private void OnItemCountChanged(ItemRecord item)
    {
      if (item.ItemSettingsId.Equals(itemSettings.Id))
      {
        UpdateData(item);
      }
    }

    #endregion

    #region PublicMethods
    /// <summary>
    /// One of the two overloads must run before display, drag or count code, since all of them read
    /// itemSettings.
    /// </summary>
    internal void UpdateData(ItemRecord item)
    {
      this.itemSettings = item.ItemSettings;
      this.itemRecord = item;
      DisplayItem();
    }
    internal void UpdateData(ItemSettings itemSettings)
    {
      this.itemSettings = itemSettings;
      DisplayItem();
    }
    #endregion

    /// <summary>
    /// countDelta changes only the shown number. With 3 owned, DisplayItem(-1) shows 2 while the
    /// inventory still holds 3.
    /// </summary>
    private void DisplayItem(int countDelta = 0)
    {
      var attributeComponent = itemSettings.GetComponent<HorseAttributeComponent>();
      image.sprite = itemSettings.Image;
      attributeCategoryIcon.sprite = GameSettings.GetIconForHorseAttribute(attributeComponent.AttributeType);
      countText.text = (ItemCount + countDelta).ToString();
    }
    #region PointerEvents

    public override void OnBeginDrag(PointerEventData eventData)
    {
      if (Interactable)
      {
        // An empty slot returns here without joining DraggedItems, so it cannot be dragged.
        if (ItemCount <= 0) return;
        DisplayItem(-1);
        // The shared list is checked first so the slot is never added twice.
        if (!AbstractDragDropItem.DraggedItems.Contains(this))
          AbstractDragDropItem.DraggedItems.Add(this);
      }
      else
      {
        Debug.Log("Treat is not interactable");
      }
    }
    private void HandlePointerDown(GameObject button)
    {
      // The shop opens only when the slot is empty, interactable and bound to settings.
      if (ItemCount <= 0 && Interactable && itemSettings)
      {
        UIShopDialog.Instance.Show(itemSettings);
      }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
      if (AbstractDragDropItem.DraggedItems.Contains(this))
        AbstractDragDropItem.DraggedItems.Remove(this);
      // After 0.5 s the count is redrawn from the inventory with no delta. This replaces the -1
      // preview with whatever the inventory now holds.
      elbeRo.General.Coroutine.WaitForSeconds(0.5f, () => DisplayItem());
    }

    #endregion

    private void HandleItemAddedEvent(ItemAddedEvent e)
    {
      DisplayItem();
    }
  }
}
