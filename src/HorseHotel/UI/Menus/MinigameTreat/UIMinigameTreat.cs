/*
 * Runs the treat minigame's menu. On enable it reads the current minigame target as a horse and
 * shows its name and energy. It then rebuilds one drag-drop treat slot for each item in the item
 * database that carries a HorseAttributeComponent. A slot binds to the player's inventory record
 * for that item when one exists, and to the bare item settings otherwise. The slots are exposed
 * through SpawnedItems, keyed by attribute type. The back button and escape cancel the minigame,
 * and the horse file button opens that horse's file dialog.
 */
using System.Collections.Generic;
using HorseHotel.Database;
using HorseHotel.Extensions;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Player;
using HorseHotel.Input;
using HorseHotel.UI.Dialogs;
using elbeRo.DataFlow;
using HorseHotel.UI.Shared;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Transition;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace HorseHotel.UI.Menus.MinigameTreat
{
  [AddComponentMenu("HorseHotel/UI/Menus/MinigameTreat/UI: UIMinigameTreat")]
  public class UIMinigameTreat : AbstractMenuSingleton<UIMinigameTreat>
  {
    #region Fields
    [SerializeField, VerifyNotNull]
    private GameObject treatItemPrefab;

    [SerializeField, VerifyNotNull]
    private LayoutGroup layoutGroup;

    [SerializeField, VerifyNotNull, Header("Buttons")]
    private GameObject backButton;

    [SerializeField]
    private GameObject horseFileButton;

    [SerializeField]
    private UIEnergyBarRenderer energyBar;

    [SerializeField]
    private PositionTransition interactionBarTransition;

    [SerializeField]
    private Text horseName;
    #endregion

    #region Properties
    public PositionTransition InteractionBarTransition
    {
      get
      {
        return interactionBarTransition;
      }
    }

    public Dictionary<HorseAttributeType, GameObject> SpawnedItems
    {
      get
      {
        return spawnedItems;
      }
      set
      {
        spawnedItems = value;
      }
    }
    #endregion

    protected override void Awake()
    {
      base.Awake();

      UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
      UGUIEventListener.Get(horseFileButton).onPointerClick += HandleHorseFileButtonClickEvent;

      // The prefab stays inactive as a template, and each pooled copy is switched on in
      // SpawnUITreatItems.
      treatItemPrefab.SetActive(false);
    }

    /// <summary>
    /// Replaced with a new dictionary on every enable, keyed by the attribute type of each spawned
    /// slot.
    /// </summary>
    Dictionary<HorseAttributeType, GameObject> spawnedItems;
    protected override void OnEnable()
    {
      base.OnEnable();
      // The target is read as a HorseController to fill the energy bar and the name label.
      var horseController = MinigameRuntimeManager.Current.Target as HorseController;
      energyBar.SetEnergyLevel(horseController.HorseRecord);
      horseName.text = horseController.HorseRecord.GetLocalizedName();

      SpawnedItems = SpawnUITreatItems();
    }

    private Dictionary<HorseAttributeType, GameObject> SpawnUITreatItems()
    {
      var spawnedItems = new Dictionary<HorseAttributeType, GameObject>();

      // Slots from the previous enable are cleared before new ones spawn, so repeated enables do
      // not pile up items.
      layoutGroup.ClearItems<UIMinigameTreatDragDropItem2D>(false);
      var playerItemRecords = LocalPlayer.Instance.FindAllItems((e) => HasHorseAttributeComponent(e.ItemSettings));
      AbstractGenericObjectDatabase<ItemSettings> horseAttributeDatabase;
      RuntimeDatabaseManager.TryGetDatabase(out horseAttributeDatabase);
      var databaseAttributeItems = horseAttributeDatabase.FindAll((e) => HasHorseAttributeComponent(e));
      for (int i = 0; i < databaseAttributeItems.Count; i++)
      {
        var databaseItem = databaseAttributeItems[i];
        var spawnedGO = GameObjectPool.Instantiate(treatItemPrefab, layoutGroup.transform);
        spawnedGO.SetActive(true);
        var itemDragDrop = spawnedGO.GetComponent<UIMinigameTreatDragDropItem2D>();
        // The match is by settings id. An owned item binds to its record and an unowned one to its
        // settings. Either way, the displayed count is looked up live from the inventory.
        var playerItemRecord = playerItemRecords.Find((e) => e.ItemSettingsId == databaseItem.Id);
        if (playerItemRecord != null)
          itemDragDrop.UpdateData(playerItemRecord);
        else
          itemDragDrop.UpdateData(databaseItem);

        // Dictionary.Add throws ArgumentException on a duplicate key. So no two database items may
        // share an attribute type.
        spawnedItems.Add(databaseItem.GetComponent<HorseAttributeComponent>().AttributeType, spawnedGO);
      }

      return spawnedItems;
    }

    private bool HasHorseAttributeComponent(ItemSettings e)
    {
      return e.GetComponent<HorseAttributeComponent>() != null;
    }

    protected override void HandleEscapeEvent()
    {
      base.HandleEscapeEvent();
      // Escape is routed through the back button's listener with a null GameObject, so it cancels
      // the minigame like a tap.
      UGUIEventListener.Get(backButton).OnPointerClick(null);
    }

    private void HandleBackButtonClickEvent(GameObject go)
    {
      if (MinigameRuntimeManager.Current)
      {
        MinigameRuntimeManager.Current.CancelMinigame();
      }
    }

    private void HandleHorseFileButtonClickEvent(GameObject go)
    {
      // The horse is read from the current minigame target when the button is clicked, not cached.
      var horseController = MinigameRuntimeManager.Current.Target as HorseController;
      UIHorseFileDialog.Instance.Show(horseController.HorseRecord);
    }
  }
}
