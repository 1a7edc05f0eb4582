/*
 * Fills a horse's info sheet from the HorseRecord passed to Show: portraits, gender icon,
 * localized type title, mission briefing and name, a two-digit days display, the energy bar and
 * one fill bar per attribute that has a configured entry. Clicking the days element adds three
 * days to the mission while it has 14 or fewer left. The click listener is added on enable and
 * removed on disable.
 */
using elbeRo.Serialization;
using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using UnityEngine;
using UnityEngine.UI;
using HorseHotel.GameLogic.Agent;
using elbeRo.Localization;
using elbeRo.UI.UGUI;

namespace HorseHotel.UI.Dialogs {
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: Horse File Dialog")]
	public sealed class UIHorseFileDialog : AbstractDialog<UIHorseFileDialog> {
        [System.Serializable]
        public struct HorseAttributeTypeAndBar {
            /// <summary>
            /// Links an attribute type to the bar and label that show it; attributes whose type has
            /// no entry in bars are skipped.
            /// </summary>
            public HorseAttributeType type;
            public Image bar;
            public Text text;
        }

        [SerializeField] Text horseName;
        [SerializeField] Text title;
        [SerializeField] Text description;
        [SerializeField] Image ownerIcon;
        [SerializeField] Image horseIcon;
        [SerializeField] Image femaleGenderIcon;
        [SerializeField] Image maleGenderIcon;

        [SerializeField] GameObject days;
        [SerializeField] Text daysNumber1;
        [SerializeField] Text daysNumber2;
        
        [SerializeField] List<HorseAttributeTypeAndBar> bars;

        [SerializeField] UIEnergyBarRenderer energyBar;
        [SerializeField] Text energyBarLabel;
        
        HorseRecord currentHorse;
        

		#region Dialog Methods

		public void Show(HorseRecord currentHorse) {
            this.currentHorse = currentHorse;

			ShowInternal();
		}

		protected override void UpdateDataInternal() {
            // With no horse set, every field keeps its previous contents.
            if (currentHorse) {
                horseIcon.sprite = currentHorse.Settings.PortraitImage;
                // Mission and its Owner must be set, since they are used here without checks.
                ownerIcon.sprite = currentHorse.Mission.Owner.Settings.Portrait;
                femaleGenderIcon.gameObject.SetActive(currentHorse.Gender == Gender.Female);
                maleGenderIcon.gameObject.SetActive(currentHorse.Gender == Gender.Male);

                string horseType = Localizer.Get("IAPItem.Name.Horse_" + currentHorse.Settings.HorseType.ToString());
                title.text = horseType;
                description.text = currentHorse.Mission.GetLocalizedBriefing();
                horseName.text = currentHorse.GetLocalizedName();

                // DaysLeft+1 is split into tens and units: 11 days left shows 1 and 2, while 99
                // left gives 100, shown as 10 and 0.
                daysNumber1.text = ((currentHorse.Mission.DaysLeft+1)/10).ToString();
                daysNumber2.text = ((currentHorse.Mission.DaysLeft + 1) % 10).ToString();

                energyBar.SetEnergyLevel(currentHorse);
                energyBarLabel.text = Localizer.Get("HorseFolder.Attribute." + HorseAttributeType.Energy);

                List<HorseAttribute> attributes = currentHorse.Attributes.All;

                // Attribute values are read on a 0 to 100 scale: a value of 75 fills its bar to
                // 0.75.
                float maxAttributeValue = 100.0f;

                for (int i = 0; i < attributes.Count; i++) {
                    HorseAttribute attribute = attributes[i];
                    // Find on a list of structs returns a default entry when no type matches, and
                    // its null bar makes the attribute be skipped.
                    HorseAttributeTypeAndBar attributeTypeBar = bars.Find((HorseAttributeTypeAndBar e) => e.type == attribute.Type);
                    if(attributeTypeBar.bar != null) {
                        attributeTypeBar.bar.fillAmount = attribute.Value / maxAttributeValue;
                        attributeTypeBar.text.text = Localizer.Get("HorseFolder.Attribute." + attribute.Type);
                    }
                }
            }
		}

        #endregion

        //==========================
        // MONO BEHAVIORS
        //==========================

        protected override void OnEnable() {
            base.OnEnable();

            // Added on enable and removed on disable so repeated showing does not stack handlers.
            UGUIEventListener.Get(days).onPointerClick += HandleDayButtonClickEvent;
        }

        private void OnDisable() {
            UGUIEventListener.Get(days).onPointerClick -= HandleDayButtonClickEvent;
        }

        //==========================
        // EVENT HANDLERS
        //==========================

        void HandleDayButtonClickEvent(GameObject go) {
            if (currentHorse && currentHorse.Mission) {
                // Three days are added only while 14 or fewer remain: 14 becomes 17, after which
                // further clicks change nothing.
                if (currentHorse.Mission.DaysLeft <= 14) currentHorse.Mission.DaysLeft += 3;
            }
        }
    }
}
