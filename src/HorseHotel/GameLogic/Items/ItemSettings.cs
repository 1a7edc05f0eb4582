/*
 * Defines an item as a serialized asset that either carries its own data or forwards lookups to a
 * target item. It forwards when its type is Reference and a target is set. Name, description,
 * images, price and sounds follow the target, while Count, Prefab3DItem, Type and Reference always
 * read this asset's own fields. The component list is resolved the same way by GetComponents, and
 * every component lookup calls that first, so a reference item shares its target's components.
 * Matches use type assignability, so asking for a base type also finds subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.Database;
using elbeRo.Audio;
using UnityEngine.Rendering;

namespace HorseHotel.GameLogic.Items
{
	public sealed class ItemSettings : IdAsset
	{
		#region Properties
		public string Name
		{
			// A chain of references is followed to its end, since the target's own Name applies
			// the same rule.
			get { return type == ItemType.Reference && reference != null ? reference.Name : itemName; }
		}

		public string Description
		{
			get { return type == ItemType.Reference && reference != null ? reference.Description : itemDescription; }
		}

		public Sprite Image
		{
			get { return type == ItemType.Reference && reference != null ? reference.Image : image; }
		}

		public int Price
		{
			get { return type == ItemType.Reference && reference != null? reference.Price : attributes.price; }
		}

		public int Count
		{
			// Not forwarded, so a reference item keeps its own amount.
			get { return attributes.count; }
		}

		public Sprite SmallIcon
		{
			get { return type == ItemType.Reference && reference != null ? reference.SmallIcon : smallIcon; }
		}

		public GameObject Prefab3DItem
		{
			get { return prefab3DItem; }
		}

		public Sprite TypeIcon
		{
			get { return type == ItemType.Reference && reference != null ? reference.TypeIcon : typeIcon; }
		}

		public AudioObject RewardSound
		{
			get { return type == ItemType.Reference && reference != null ? reference.RewardSound : rewardSound; }
		}

		public AudioObject PickSound
		{
			get { return type == ItemType.Reference && reference != null ? reference.PickSound : pickSound; }
		}

		public ItemType Type
		{
			get { return type; }
		}

		public ItemSettings Reference
		{
			get { return reference; }
		}

		#endregion
		#region Unity/elbeRo Callbacks

		private void OnEnable()
		{
			// Makes sure this asset's own list exists; a reference item with a target reads the
			// target's list instead.
			if(components == null)
			{
				components = new List<AbstractItemComponent>();
			}
		}
		#endregion

		#region Fields

		[SerializeField]
		[HideInInspector]
		private ItemType type;

		[SerializeField]
		[HideInInspector]
		private ItemSettings reference;

		[SerializeField]
		[LocalizedString]
		[VerifyLocalizationAvailable]
		[Tooltip("This will be used as loca id.")]
		[HideInInspector]
		private string itemName;

		[SerializeField]
		[LocalizedString]
		[VerifyLocalizationAvailable]
		[HideInInspector]
		private string itemDescription;

		[SerializeField]
		[Preview(typeof(Sprite))]
		[HideInInspector]
		private Sprite image;

		[SerializeField]
		[Preview(typeof(Sprite))]
		[HideInInspector]
		private Sprite smallIcon;

		[SerializeField]
		[Preview(typeof(Sprite))]
		[HideInInspector]
		private Sprite typeIcon;

		[SerializeField]
		private GameObject prefab3DItem;

		/// <summary>
		/// Entries may be null or destroyed; every lookup below skips entries that convert to
		/// false.
		/// </summary>
		[SerializeField]
		[VerifyNotNull] [VerifyContiguous]
		[HideInInspector]
		private List<AbstractItemComponent> components;

		[SerializeField]
		[Header("Sound")]
		[VerifyNotNull]
		[HideInInspector]
		private AudioObject rewardSound;

		[SerializeField]
		[VerifyNotNull]
		[HideInInspector]
		private AudioObject pickSound;
		[SerializeField]
		[HideInInspector]
		private ItemAttributes attributes;

		#endregion

		#region Methods
		public AbstractItemComponent GetComponent(Type type)
		{
			// Returns the first match in list order, or null when none matches.
			List<AbstractItemComponent> components = GetComponents();
			for(int i = 0, c = components.Count;i < c;i++)
			{
				AbstractItemComponent itemComponent = components[i];

				if(itemComponent && type.IsAssignableFrom(itemComponent.GetType()))
				{
					return itemComponent;
				}
			}

			return null;
		}

		public T GetComponent<T>() where T : AbstractItemComponent
		{
			List<AbstractItemComponent> components = GetComponents();
			for(int i = 0, c = components.Count;i < c;i++)
			{
				AbstractItemComponent itemComponent = components[i];

				if(itemComponent && typeof(T).IsAssignableFrom(itemComponent.GetType()))
				{
					return itemComponent as T;
				}
			}

			return null;
		}

		/// <summary>
		/// Appends to results without clearing it. The parameter named type hides the ItemType
		/// field here, but GetComponents still reads the field.
		/// </summary>
		public void GetComponents(IList<AbstractItemComponent> results, Type type)
		{
			List<AbstractItemComponent> components = GetComponents();
			for(int i = 0, c = components.Count;i < c;i++)
			{
				AbstractItemComponent itemComponent = components[i];

				if(itemComponent && type.IsAssignableFrom(itemComponent.GetType()))
				{
					results.Add(itemComponent);
				}
			}
		}

		public List<AbstractItemComponent> GetComponents()
		{
			// Falls back to this asset's own list when the type is not Reference or no target is
			// set.
			return type == ItemType.Reference && Reference ? Reference.components : components;
		}

		/// <summary>
		/// Generic form of the appending lookup; results is not cleared, so pass an empty list to
		/// get only fresh matches.
		/// </summary>
		public void GetComponents<T>(IList<T> results) where T : AbstractItemComponent
		{
			List<AbstractItemComponent> components = GetComponents();
			for(int i = 0, c = components.Count;i < c;i++)
			{
				AbstractItemComponent itemComponent = components[i];

				if(itemComponent && typeof(T).IsAssignableFrom(itemComponent.GetType()))
				{
					results.Add(itemComponent as T);
				}
			}
		}
		#endregion
	}
}
