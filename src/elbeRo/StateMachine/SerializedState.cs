/*
 * Runs a state's actions and its outgoing transitions through the state machine's lifecycle, and
 * also clones and searches them. Each hook walks the serialized action list in order and forwards
 * the call to actions that are non-null and enabled. Enter, update and exit then forward to the
 * transitions inherited from the node, so the actions of a step run before the conditions of that
 * step. The action list is created on enable if absent, destroyed with the state, and copied slot
 * by slot on instantiation. Parameter queries visit actions first, then transitions.
 */
namespace elbeRo.StateMachine
{
    using System;
    using System.Collections.Generic;

    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.General;
    using elbeRo.Graphs;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [Serializable]
    public class SerializedState : SerializedNode, IState
    {
        /// <summary>
        /// Ordered action list. The lifecycle hooks call actions in this index order, and GetAction
        /// takes an index into this list.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [VerifyContiguous]
        protected List<SerializedAction> actions;

        public IStateMachine ParentStateMachine
        {
            get { return this.Parent as IStateMachine; }
        }

        public int NumActions
        {
            get { return this.actions.Count; }
        }

        /// <summary>
        /// Returns a fresh one-element array on every read. Subclasses can override it to allow
        /// more action types.
        /// </summary>
        public virtual Type[] ActionTypes
        {
            get { return new[] { typeof(SerializedAction) }; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // An object can be enabled with a list that was never serialized. An empty list keeps
            // every loop below from reading Count on null.
            if ( this.actions == null )
            {
                this.actions = new List<SerializedAction>();
            }
        }

        protected override void OnDestroy()
        {
            // Walks from the last index down to 0, so three actions are destroyed in the order 2,
            // 1, 0. An empty list runs no iteration. Actions go before base.OnDestroy runs.
            int i = this.actions.Count;
            while ( --i >= 0 )
            {
                ELBEROTools.DestroyImmediate( this.actions[i], true );
            }

            base.OnDestroy();
        }

        public IAction GetAction(int i)
        {
            // An out-of-range index gives null rather than throwing. With three actions, indexes 0
            // to 2 return an action, while -1 or 3 return null.
            if ( i >= 0 && i < this.NumActions )
            {
                return this.actions[i];
            }

            return null;
        }

        public virtual void OnEnter()
        {
            for ( int len = this.actions.Count, j = 0; j < len; j++ )
            {
                var ac = this.actions[j];
                if ( ac != null && ac.Enabled )
                {
                    this.actions[j].OnStateEnter();
                }
            }

            // Transitions hear about entry only after every enabled action has run OnStateEnter.
            for ( int len = this.transitions.Count, j = 0; j < len; j++ )
            {
                var trans = this.transitions[j] as ITransition;
                trans.OnStateEntered();
            }
        }

        public virtual void OnExit()
        {
            for ( int len = this.actions.Count, j = 0; j < len; j++ )
            {
                var ac = this.actions[j];
                if ( ac != null && ac.Enabled)
                {
                    this.actions[j].OnStateExit();
                }
            }

            for ( int i = 0; i < this.transitions.Count; i++ )
            {
                var trans = this.transitions[i] as ITransition;
                trans.OnStateExit();
            }
        }

        public virtual void OnUpdate()
        {
            for ( int len = this.actions.Count, j = 0; j < len; j++ )
            {
                var ac = this.actions[j];
                if ( ac != null && ac.Enabled )
                {
                    this.actions[j].OnStateUpdated();
                }
            }

            for ( int len = this.transitions.Count, j = 0; j < len; j++ )
            {
                var trans = this.transitions[j] as ITransition;
                trans.OnStateUpdated();
            }
        }

        /// <summary>
        /// The late, fixed and IK hooks reach actions only; transitions are not notified of them.
        /// </summary>
        public virtual void OnLateUpdate()
        {
            for ( int len = this.actions.Count, j = 0; j < len; j++ )
            {
                var ac = this.actions[j];
                if ( ac != null && ac.Enabled )
                {
                    this.actions[j].OnStateLateUpdated();
                }
            }
        }

        public virtual void OnFixedUpdate()
        {
            for ( int len = this.actions.Count, j = 0; j < len; j++ )
            {
                var ac = this.actions[j];
                if ( ac != null && ac.Enabled )
                {
                    this.actions[j].OnStateFixedUpdated();
                }
            }
        }

        public virtual void OnAnimatorIK(int layer)
        {
            for ( int len = this.actions.Count, j = 0; j < len; j++ )
            {
                var ac = this.actions[j];
                if ( ac != null && ac.Enabled )
                {
                    this.actions[j].OnAnimatorIK(layer);
                }
            }
        }

        public override UnityEngine.Object Instantiate(IGraph parent)
        {
            SerializedState serializedState = (SerializedState)base.Instantiate(parent);

            // Writes into the copy by index, so the copy's list must already hold at least as many
            // slots as this one.
            for ( int numActions = this.NumActions, i = 0; i < numActions; i++ )
            {
                // A missing action is logged and skipped; its slot stays empty in the copy.
                if ( !actions[i] )
                {
                    Debug.LogError( "Trying to instantiate a empty action at index " + i + " : " + this.UniqueName );
                    continue;
                }

                serializedState.actions[i] = (SerializedAction)this.actions[i].Instantiate(serializedState);
                // HideAndDontSave keeps the cloned action out of the hierarchy and out of saved
                // scenes.
                serializedState.actions[i].hideFlags = HideFlags.HideAndDontSave;
            }

            return serializedState;
        }

        /// <summary>
        /// Gathers parameters from non-null actions, then from each transition, appending
        /// everything to the caller's list.
        /// </summary>
        public virtual void CollectObjectsUsingParameters(IList<AbstractParameter> list)
        {
            for ( int numActions = this.NumActions, i = 0; i < numActions; i++ )
            {
                SerializedAction action = this.actions[i];
                if ( action != null )
                {
                    action.CollectObjectsUsingParameters(list);
                }
            }

            for ( int i = 0; i < this.transitions.Count; i++ )
            {
                SerializedTransition transition = this.transitions[i] as SerializedTransition;
                transition.CollectObjectsUsingParameters(list);
            }
        }

        /// <summary>
        /// Unlike IsUsingParameter, this checks only transitions, so actions never land in the
        /// list.
        /// </summary>
        public void CollectObjectsUsingParameter(string name, IList<UnityEngine.Object> list)
        {
            for ( int i = 0; i < this.transitions.Count; i++ )
            {
                SerializedTransition transition = this.transitions[i] as SerializedTransition;
                if ( transition.IsUsingParameter(name) )
                {
                    list.Add(transition);
                }
            }
        }

        /// <summary>
        /// Returns true at the first match, checking actions before transitions. Returns false when
        /// none of them uses the name.
        /// </summary>
        public virtual bool IsUsingParameter(string name)
        {
            for ( int numActions = this.NumActions, i = 0; i < numActions; i++ )
            {
                SerializedAction action = this.actions[i];
                if ( action != null && action.IsUsingParameter(name) )
                {
                    return true;
                }
            }

            for ( int i = 0; i < this.transitions.Count; i++ )
            {
                SerializedTransition transition = this.transitions[i] as SerializedTransition;
                if ( transition.IsUsingParameter(name) )
                {
                    return true;
                }
            }

            return false;
        }
    }
}
