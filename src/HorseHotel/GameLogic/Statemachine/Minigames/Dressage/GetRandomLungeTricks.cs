/*
 * Builds the ordered trick list for a lunge session on state entry. It draws a configured number
 * of random tricks for each of the beginning, middle and end phases and joins them into one queue:
 * beginning tricks first, then middle, then end. The queue goes into lungeTricks, where the
 * next-trick action dequeues from it. If no LungeTrickSettings database is registered, the
 * parameter is left unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using HorseHotel.GameLogic.Minigames.Dressage;
using HorseHotel.GameLogic.Minigames.Lunge;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.Database;
using elbeRo.StateMachine.Parameters;
using Debug = UnityEngine.Debug;
using Component = UnityEngine.Component;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage {
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Get Random Lunge Tricks")]
    public class GetRandomLungeTricks : AbstractAction {

        [SerializeField] private IntParameter beginningTrickCount;
        [SerializeField] private IntParameter middleTrickCount;
        [SerializeField] private IntParameter endTrickCount;
        [SerializeField] private InstanceParameter lungeTricks;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            AbstractGenericObjectDatabase<LungeTrickSettings> lungeTrickDatabase;
            if (RuntimeDatabaseManager.TryGetDatabase<LungeTrickSettings>(out lungeTrickDatabase)) {

                // Phase is tested as flags, so a single trick can match more than one of these
                // three filters.
                Queue<LungeTrickSettings> beginningTricks = (lungeTrickDatabase as LungeTrickDatabase).GetRandomTricks(this.beginningTrickCount, e => (e.Phase & LungeTrickPhase.Beginning) != 0);
                Queue<LungeTrickSettings> middleTricks = (lungeTrickDatabase as LungeTrickDatabase).GetRandomTricks(this.middleTrickCount, e => (e.Phase & LungeTrickPhase.Middle) != 0);
                Queue<LungeTrickSettings> endTricks = (lungeTrickDatabase as LungeTrickDatabase).GetRandomTricks(this.endTrickCount, e => (e.Phase & LungeTrickPhase.End) != 0);

                Queue<LungeTrickSettings> tricks = new Queue<LungeTrickSettings>();
                // Each pass takes one trick from the first non-empty queue; if fewer came back
                // than requested, the late passes add nothing, so counts 2, 3, 1 with only 1
                // middle trick found give 2 + 1 + 1 = 4 tricks.
                for (int i = 0; i < this.beginningTrickCount + this.middleTrickCount + this.endTrickCount; i++) {
                    if (beginningTricks.Count > 0) {
                        tricks.Enqueue(beginningTricks.Dequeue());
                    } else if (middleTricks.Count > 0) {
                        tricks.Enqueue(middleTricks.Dequeue());
                    } else if (endTricks.Count > 0) {
                        tricks.Enqueue(endTricks.Dequeue());
                    }
                }
                this.lungeTricks.Value = tricks;

                foreach (var trick in tricks) {
                    Debug.Log("Chosen Trick " + trick.Phase + " " + trick.name);
                }
            }
        }

        #endregion Events 

        #endregion Methods

    }
}
