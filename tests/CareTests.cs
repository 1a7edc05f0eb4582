/*
 * Tests the care actions of a horse's close-up screen by driving the game through the harness's
 * scripted input commands ("click", "wait", "drag") and then checking the horse's attributes, the
 * player's items and credits, and which screens are shown. Each test first calls OpenCloseUp and
 * stores the returned record in the shared horse field, which Value, Zone and Stroke all read.
 * Zone turns the horse's brush colliders into screen points through the camera, so a drag can be
 * aimed at the body, mane, face or tail.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using elbeRo.Platform;
using elbeRo.UI.UGUI;
using GameServices;
using HorseHotel.Camera;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Player;
using HorseHotel.UI.Dialogs;
using HorseHotel.UI.Menus.MinigamePet;
using UnityEngine;
using Xunit;

namespace HorseHotel.Tests
{
    public class CareTests : GameHarness
    {
        /// <summary>
        /// Set by each test from OpenCloseUp before any helper runs; Value, Zone and Stroke
        /// dereference it.
        /// </summary>
        private HorseRecord horse;

        private int Value(HorseAttributeType type)
        {
            return horse.Attributes.GetAttribute(type).Value;
        }

        /// <summary>Screen point of the horse's brush zone (0 body, 1 mane, 2 face, 3 tail), plus an offset.</summary>
        private string Zone(int index, float dx = 0f)
        {
            // The horse's controller must be a HorseController, because the as-cast otherwise
            // gives null; the collider's world position is projected through the camera
            // controller's camera into screen pixels.
            Vector3 p = CameraController.Instance.Camera.WorldToScreenPoint((horse.Controller as HorseController).BrushMinigameColliders[index].transform.position);
            // Invariant culture keeps a dot as the decimal sign, since the two coordinates are
            // joined with a comma into one "x,y" token of the input command.
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", p.x + dx, p.y);
        }

        /// <summary>A stroke to and fro over the horse's body, shifted sideways by dx.</summary>
        private string Stroke(float dx)
        {
            // Six points alternate 90 pixels left and right of the body point shifted by dx; with
            // dx 700 the x offsets run 610, 790, 610, 790, 610, 790.
            return string.Join(" ", Enumerable.Range(0, 6).Select(i => Zone(0, dx + (i % 2 == 0 ? -90f : 90f))));
        }

        [Fact]
        public void TapOnTheHorseOpensItsCloseUp()
        {
            horse = OpenCloseUp();

            Assert.True(IsShown("MinigameCloseUp"));
            Assert.False(IsShown("HUD"));
            Assert.Equal(horse.GetLocalizedName(), Text("MinigameCloseUp", "horseName"));
            Input("click horseFileButton");
            Input("wait 1");
            Assert.True(IsShown("UIHorseFileDialog"));
            Assert.Equal(horse.GetLocalizedName(), Text("UIHorseFileDialog", "horseName"));
            // The private field "bars" is read by reflection, so renaming it fails this test at
            // run time, not at compile time.
            var bars = (List<UIHorseFileDialog.HorseAttributeTypeAndBar>)typeof(UIHorseFileDialog).GetField("bars", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIHorseFileDialog.Instance);
            Assert.Equal(new[] { "Agility", "Care", "Health", "Strength", "Trust" }, bars.Select(b => b.text.text));
            Assert.All(bars, b => Assert.Equal(0.5f, b.bar.fillAmount));
            Input("click closeButton");
            Input("wait 1");
            Input("click backButton");
            Input("wait 1");
            Assert.True(IsShown("HUD"));
            Assert.Null(MinigameRuntimeManager.Current);
        }

        [Fact]
        public void BrushingEveryZoneSpendsEnergyRaisesCareAndShowsTheResult()
        {
            horse = OpenCloseUp();
            int energy = Value(HorseAttributeType.Energy), care = Value(HorseAttributeType.Care);
            Input("click brushButton");
            Input("wait 1");
            // This drag touches only the tail and the body, so it must not count as brushing every
            // zone.
            Input("drag brushItem " + Zone(3) + " " + Zone(0) + " " + Zone(3));
            Assert.False(IsShown("UIMinigameResultDialog"));

            var path = new List<string>();
            // Five points per zone, 50 pixels left and right of its centre, for zones 0 to 3 in
            // order, form one continuous drag that covers every zone.
            for (int zone = 0; zone < 4; zone++)
            {
                path.AddRange(Enumerable.Range(0, 5).Select(i => Zone(zone, i % 2 == 0 ? -50f : 50f)));
            }
            Input("drag brushItem " + string.Join(" ", path));

            Assert.True(IsShown("UIMinigameResultDialog"));
            Assert.Equal(energy - 10, Value(HorseAttributeType.Energy));
            Assert.Equal(care + 10, Value(HorseAttributeType.Care));
            // The close-up is expected back once the result dialog has had four seconds.
            Input("wait 4");
            Assert.True(IsShown("MinigameCloseUp"));
        }

        [Fact]
        public void TreatDraggedToTheHorseIsUsedAndRaisesItsAttribute()
        {
            horse = OpenCloseUp();
            var carrot = Resources.Load<ItemSettings>("Items/Carrot");
            // Two carrots are added so that, after the treat uses one, the count check below
            // expects exactly one left.
            LocalPlayer.Instance.AddItem(new ItemRecord(carrot));
            LocalPlayer.Instance.AddItem(new ItemRecord(carrot));
            int trust = Value(HorseAttributeType.Trust), energy = Value(HorseAttributeType.Energy);
            Input("click treatButton");
            Input("wait 1");

            // The treat is dragged from the tail zone onto the face zone.
            Input("drag image " + Zone(3) + " " + Zone(2));

            Assert.Equal(1, LocalPlayer.Instance.FindFirstItem(e => e.ItemSettingsId == "Carrot").Count);
            Assert.Equal(trust + 10, Value(HorseAttributeType.Trust));
            Assert.Equal(energy - 5, Value(HorseAttributeType.Energy));
            Assert.True(IsShown("UIMinigameResultDialog"));
        }

        [Fact]
        public void TreatShopSellsForCreditsRefusesWhenTheyAreShortAndAdvancesTheAchievement()
        {
            horse = OpenCloseUp();
            Input("click treatButton");
            Input("wait 1");
            Input("click image");
            // A tap on the blocker while the shop fades in does nothing.
            Input("click blocker");
            Input("wait 1");
            Assert.True(IsShown("UIShopDialog"));

            Input("click buyButton");
            Assert.Null(LocalPlayer.Instance.FindFirstItem(e => e.ItemSettingsId == "Carrot"));
            // The first buy above had no credits and added no carrot; these 100 credits are spent
            // exactly by the carrot and the bundle, since credits end at 0.
            LocalPlayer.Instance.AddCredits(100);
            Input("click buyButton");
            Input("click bundleButton");
            Input("wait 1");
            Assert.Equal(0, LocalPlayer.Instance.Record.Credits);
            Assert.Equal(3, LocalPlayer.Instance.FindFirstItem(e => e.ItemSettingsId == "Carrot").Count);
            Assert.Equal(2, LocalPlayer.Instance.FindFirstItem(e => e.ItemSettingsId == "Apple").Count);
            Assert.Equal(5f, PlayerPrefsManager.GetFloat("Achievements.Progress.Treat_Buy", 0f));
            Assert.Equal(50f, GameServicesStandIn.GetReportedProgress("achievement_treat_buyer"));
        }

        [Fact]
        public void MedicineDraggedToTheHorseMarksItTreatedToday()
        {
            horse = OpenCloseUp();
            int health = Value(HorseAttributeType.Health);
            Input("click medicineButton");
            Input("wait 1");

            Input("drag medicineItem " + Zone(3) + " " + Zone(2));

            Assert.True(horse.RecievedMedicineToday);
            Assert.Equal(health + 20, Value(HorseAttributeType.Health));
            Input("wait 4");
            Assert.True(IsShown("MinigameCloseUp"));
            // The true argument includes inactive children, so the tick image is found even when
            // its object is inactive; the test checks the component's enabled flag.
            Assert.True(Screen("MinigameCloseUp").GetComponentsInChildren<UnityEngine.UI.Image>(true).Single(i => i.name == "medicineButtonTick").enabled);
        }

        [Fact]
        public void PettingTheHorseShowsHeartsWhereTheFingerIs()
        {
            horse = OpenCloseUp();
            int trust = Value(HorseAttributeType.Trust);
            Input("click petButton");
            Input("wait 1");
            Assert.False(UIMinigamePet.Instance.PetEffectActivated);

            // The stroke shifted 700 pixels sideways misses the horse, so it must not start the
            // petting effect.
            Input("drag MinigamePet " + Stroke(700f));
            Assert.False(UIMinigamePet.Instance.PetEffectActivated);

            Input("drag MinigamePet " + Stroke(0f));
            Assert.True(UIMinigamePet.Instance.PetEffectActivated);
            // The private field "heartEffect" is read by reflection to check that its emission is
            // on.
            var hearts = (ParticleSystem)typeof(UIMinigamePet).GetField("heartEffect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIMinigamePet.Instance);
            Assert.True(hearts.emission.enabled);
            Assert.Equal(trust + 10, Value(HorseAttributeType.Trust));
            Assert.True(IsShown("UIMinigameResultDialog"));
        }

        [Fact]
        public void DestroyedHorseAgentUnlinksItsRecord()
        {
            horse = OpenCloseUp();
            Input("click backButton");

            // Object.Destroy takes effect later in the frame, so the wait below lets the agent go
            // before the record's controller link is checked.
            Object.Destroy(horse.Agent.Transform.gameObject);
            Input("wait 0.1");

            Assert.Null(horse.Controller);
        }
    }
}
