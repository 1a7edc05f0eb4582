/*
 * Plays the dressage, lunge and jumping minigames from the close-up of a guest horse whose
 * attributes all start at 50, then checks the marks, the result dialog and the attribute changes;
 * a last test calls the gesture recognizer directly. StartSkillGame stores the horse in a field
 * for Value to read. WaitUntil steps the host one frame at a time so a test can react while a game
 * runs, and Stroke turns a stored gesture into a drag command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using elbeRo.Database;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames.Dressage;
using HorseHotel.GameLogic.World.Buildings;
using HorseHotel.UI.Menus.MinigameLunge;
using OneDollar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace HorseHotel.Tests
{
    public class SkillTests : GameHarness
    {
        /// <summary>
        /// Set by StartSkillGame; xUnit makes a new instance for each test, so it never carries
        /// over between tests.
        /// </summary>
        private HorseRecord horse;

        /// <summary>Starts the game with a guest horse (all attributes at 50), taps it and starts the skill game.</summary>
        private void StartSkillGame(string button)
        {
            horse = OpenCloseUp();
            Input("click " + button);
        }

        private int Value(HorseAttributeType type)
        {
            return horse.Attributes.GetAttribute(type).Value;
        }

        /// <summary>Ticks frames until the condition holds (false after the given seconds).</summary>
        private static bool WaitUntil(Func<bool> condition, float seconds)
        {
            // Advances FrameTime per step up to the given seconds, checking before each frame; for
            // example, 5 seconds at a frame time of 0.02 allows 250 frames.
            for (float t = 0; t < seconds; t += Host.Program.FrameTime)
            {
                if (condition())
                {
                    return true;
                }
                Host.Program.Run(Host.Program.FrameTime);
            }
            // One last check after the time runs out, so a condition met on the final frame still
            // counts.
            return condition();
        }

        /// <summary>The gesture's points as a stroke on screen (y up), moved and scaled as a hand would draw it.</summary>
        private static string Stroke(SerializedGesture gesture)
        {
            // Each point is scaled by 0.8 and offset by 100 and 200, then y is flipped against a
            // height of 1920: point (50,100) becomes 140,1640. The invariant culture keeps the
            // decimal point a dot.
            return string.Join(" ", gesture.points.Select(p => string.Format(CultureInfo.InvariantCulture, "{0},{1}", 100 + p.x * 0.8f, 1920 - (200 + p.y * 0.8f))));
        }

        private static bool Active(string screen, string name)
        {
            // Includes inactive objects and checks activeSelf, so a mark is found and read whether
            // or not its parents are shown.
            return Screen(screen).GetComponentsInChildren<Transform>(true).Single(t => t.name == name).gameObject.activeSelf;
        }

        [Fact]
        public void DressageStrokeLikeTheShownGestureSucceedsAndADifferentOneFails()
        {
            StartSkillGame("dressageButton");
            AbstractGenericObjectDatabase<DressageTrickSettings> tricks;
            RuntimeDatabaseManager.TryGetDatabase(out tricks);

            for (int i = 0; i < 3; i++)
            {
                Sprite shown = Screen("MinigameDressage").GetComponentsInChildren<Image>(true).Single(e => e.name == "gestureIcon").sprite;
                // Rounds 0 and 2 draw the gesture of the trick whose icon is shown; round 1 draws
                // another trick's gesture to force a miss.
                DressageTrickSettings trick = tricks.FindFirst(e => i == 1 ? e.GestureIcon != shown : e.GestureIcon == shown);
                Input("drag gestureIcon " + Stroke(trick.Gesture));
                Input("wait 2");
            }

            Assert.True(Active("MinigameDressage", "trickCheckMarks0") && Active("MinigameDressage", "trickCheckMarks2"));
            Assert.True(Active("MinigameDressage", "trickCrossMarks1") && !Active("MinigameDressage", "trickCheckMarks1"));
            Assert.True(IsShown("UIMinigameResultDialog"));
            Assert.Equal(50 + 10, Value(HorseAttributeType.Agility));
            // From the starting value of 50, Agility rises by 10 and Energy falls by 15.
            Assert.Equal(50 - 15, Value(HorseAttributeType.Energy));
            Input("wait 4");
            Assert.True(IsShown("MinigameCloseUp"));
        }

        [Fact]
        public void LungeTapsInsideTheWindowsSucceedAndLateOnesFail()
        {
            StartSkillGame("lungeButton");
            int trick = 0;
            bool hadCircles = false;

            // Taps every circle once it opens, but lets those of the second trick run out.
            WaitUntil(() =>
            {
                UILungeTrickInputSignifier[] circles = UnityEngine.Object.FindObjectsOfType<UILungeTrickInputSignifier>();
                if (circles.Length > 0 && !hadCircles)
                {
                    // A trick is counted when circles appear after a frame that had none.
                    trick++;
                }
                hadCircles = circles.Length > 0;
                // A circle is open while its image child is enabled.
                UILungeTrickInputSignifier open = circles.FirstOrDefault(c => c.transform.Find("image").GetComponent<Image>().enabled);
                if (open != null && trick != 2)
                {
                    EngineHost.PointerDown(open.gameObject);
                    EngineHost.PointerUp(open.gameObject);
                }
                return IsShown("UIMinigameResultDialog");
            }, 20f);

            // Three tricks are seen, and the taps skipped the circles of the second one.
            Assert.Equal(3, trick);
            Assert.True(IsShown("UIMinigameResultDialog"));
            Assert.Equal(50 + 10, Value(HorseAttributeType.Trust));
            Assert.Equal(50 - 15, Value(HorseAttributeType.Energy));
        }

        [Fact]
        public void JumpsInTheZonePassAnObstacleAndEarlyOnesFail()
        {
            StartSkillGame("jumpingButton");
            Transform[] parts = Screen("MinigameJumping").GetComponentsInChildren<Transform>(true);
            Transform background = parts.Single(t => t.name == "jumpButtonBackground");
            GameObject shown = parts.Single(t => t.name == "tweenRoot").gameObject;
            Input("wait 3");
            Input("click jumpButton");
            // Sorted by z, the obstacles line up with the three outcomes asserted below.
            JumpingObstacle[] obstacles = UnityEngine.Object.FindObjectsOfType<JumpingObstacle>().OrderBy(o => o.transform.position.z).ToArray();

            // The button shrinks while the horse nears an obstacle: no jump at the first, then jumps.
            for (int i = 0; i < 3; i++)
            {
                // For each obstacle the test waits for the button at its full scale of 2, then for
                // it to start shrinking.
                Assert.True(WaitUntil(() => shown.activeSelf && background.localScale.x == 2f, 5f));
                Assert.True(WaitUntil(() => background.localScale.x < 2f, 5f));
                // At i = 0 there is no jump, so only the first obstacle fails.
                if (i > 0)
                {
                    Input("click jumpButton");
                }
            }
            WaitUntil(() => IsShown("UIMinigameResultDialog"), 5f);

            Assert.Equal(new[] { true, false, false }, obstacles.Select(o => o.HasFailed));
            Assert.True(IsShown("UIMinigameResultDialog"));
            Assert.Equal(50 + 10, Value(HorseAttributeType.Strength));
            // Jumping costs 20 Energy, against 15 in the other two games.
            Assert.Equal(50 - 20, Value(HorseAttributeType.Energy));
        }

        [Fact]
        public void RecognizerChoosesTheGestureTheStrokeLooksLikeWhereverAndHoweverLargeItIsDrawn()
        {
            var recognizer = new Recognizer();
            var v = new List<TimePoint> { new TimePoint(0, 0, 0), new TimePoint(50, 100, 0), new TimePoint(100, 0, 0) };
            var zigzag = new List<TimePoint> { new TimePoint(0, 0, 0), new TimePoint(25, 100, 0), new TimePoint(50, 0, 0), new TimePoint(75, 100, 0), new TimePoint(100, 0, 0) };
            recognizer.AddGesture("V", v);
            recognizer.AddGesture("Zigzag", zigzag);

            // The query repeats a template's points, scaled by 3 and 2 and moved by 700 and 900,
            // so the match must not depend on position or size.
            Assert.Equal("V", recognizer.Recognize(v.Select(p => new TimePoint(700 + p.x * 3, 900 + p.y * 2, 0)).ToList(), false).Name);
            Assert.Equal("Zigzag", recognizer.Recognize(zigzag.Select(p => new TimePoint(700 + p.x * 3, 900 + p.y * 2, 0)).ToList(), false).Name);
        }
    }
}
