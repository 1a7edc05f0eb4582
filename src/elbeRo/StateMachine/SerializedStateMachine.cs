/*
 * Holds a state machine graph together with its entry and any-state transitions, which are kept
 * apart from the per-node transitions of the base graph. Parameter queries walk these two arrays,
 * then the states, then nested state machines, recursing through the same methods. Cloning runs
 * the base transition copy first and then fills the target's entry and any-state arrays slot by
 * slot. Entry transitions also decide the starting node, with the base graph's choice as the
 * fallback.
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
    public class SerializedStateMachine : SerializedGraph, IStateMachine
    {
        [SerializeField]
        [HideInInspector]
        private Vector3 anyStatePosition;

        [SerializeField]
        [HideInInspector]
        private Vector3 entryPosition;

        [SerializeField]
        [HideInInspector]
        private Vector3 exitPosition;

        /// <summary>
        /// GetFirstValidNode checks these in order, and the first one that validates picks the
        /// start node.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [VerifyContiguous]
        public SerializedTransition[] entryTransitions;

        /// <summary>
        /// Holds only this machine's own any-state transitions; AnyStateTransitionsRecursive adds
        /// those of nested machines.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [VerifyContiguous]
        public SerializedTransition[] anyStateTransitions;

        /// <summary>
        /// Null when the default node is not a state.
        /// </summary>
        public IState DefaultState
        {
            get { return this.defaultNode as IState; }
        }

        public ITransition[] EntryTransitions
        {
            get { return this.entryTransitions; }
        }

        public ITransition[] AnyStateTransitions
        {
            get { return this.anyStateTransitions; }
        }

        /// <summary>
        /// Builds a new list on each read: this machine's array first, then each child's recursive
        /// list, depth first. For a root with 2, a child with 1 and that child's own child with 3,
        /// the result holds 6 transitions in root, child, grandchild order. Every child graph is
        /// treated as a state machine.
        /// </summary>
        public List<ITransition> AnyStateTransitionsRecursive
        {
            get
            {
                var transitions = new List<ITransition>();

                transitions.AddRange(this.anyStateTransitions);

                for ( int i = 0; i < this.childGraphs.Count; i++ )
                {
                    transitions.AddRange((this.childGraphs[i] as IStateMachine).AnyStateTransitionsRecursive);
                }

                return transitions;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Empty arrays let the Length loops below run zero times instead of reading a null
            // array.
            if ( anyStateTransitions == null)
            {
                this.anyStateTransitions = new SerializedTransition[0];
            }

            if ( entryTransitions == null )
            {
                this.entryTransitions = new SerializedTransition[0];
            }
        }

        public IState FindStateByName(string uniqueName)
        {
            return this.FindNodeByName(uniqueName) as IState;
        }

        public IState FindState(int guidHash)
        {
            return this.FindNode(guidHash) as IState;
        }

        /// <summary>
        /// Matches by reference, so only the exact transition object held in the array counts.
        /// </summary>
        public bool IsAnyStateTransition(ITransition transition)
        {
            for ( int i = 0; i < anyStateTransitions.Length; i++ )
            {
                if ( anyStateTransitions[i] == (transition as SerializedTransition) )
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsEntryTransition(ITransition transition)
        {
            for ( int i = 0; i < entryTransitions.Length; i++ )
            {
                if ( entryTransitions[i] == (transition as SerializedTransition) )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Visits any-state transitions, then entry transitions, then states, then child machines.
        /// Each child runs this same method over its own contents.
        /// </summary>
        public void CollectObjectsUsingParameters(IList<AbstractParameter> list)
        {
            this.CollectAnyStateTransitionParameters(list);
            this.CollectEntryTransitionParameters(list);
            this.CollectNodeParameters(list);
            this.CollectChildGraphParameters(list);
        }

        private void CollectAnyStateTransitionParameters(IList<AbstractParameter> list)
        {
            for ( int i = 0; i < this.anyStateTransitions.Length; i++ )
            {
                SerializedTransition transition = this.anyStateTransitions[i];
                if ( transition != null )
                {
                    transition.CollectObjectsUsingParameters(list);
                }
            }
        }

        private void CollectEntryTransitionParameters(IList<AbstractParameter> list)
        {
            for ( int i = 0; i < this.entryTransitions.Length; i++ )
            {
                SerializedTransition transition = this.entryTransitions[i];
                if ( transition != null )
                {
                    transition.CollectObjectsUsingParameters(list);
                }
            }
        }

        private void CollectNodeParameters(IList<AbstractParameter> list)
        {
            for ( int count = this.NodeCount, i = 0; i < count; i++ )
            {
                // Nodes that are not SerializedState are skipped.
                SerializedState node = this.nodes[i] as SerializedState;
                if ( node != null )
                {
                    node.CollectObjectsUsingParameters(list);
                }
            }
        }

        private void CollectChildGraphParameters(IList<AbstractParameter> list)
        {
            for ( int count = this.childGraphs.Count, i = 0; i < count; i++ )
            {
                SerializedStateMachine stateMachine = this.childGraphs[i] as SerializedStateMachine;
                if ( stateMachine != null )
                {
                    stateMachine.CollectObjectsUsingParameters(list);
                }
            }
        }

        /// <summary>
        /// Adds each transition or state whose conditions or actions name the parameter, in the
        /// same order as CollectObjectsUsingParameters.
        /// </summary>
        public void CollectObjectsUsingParameter(string name, IList<UnityEngine.Object> list)
        {
            this.CollectAnyStateTransitionsUsingParameter(name, list);
            this.CollectEntryTransitionsUsingParameter(name, list);
            this.CollectNodesTransitionsUsingParameter(name, list);
            this.CollectChildGraphsUsingParameter(name, list);
        }

        private void CollectEntryTransitionsUsingParameter(string name, IList<UnityEngine.Object> list)
        {
            for ( int i = 0; i < this.entryTransitions.Length; i++ )
            {
                SerializedTransition transition = this.entryTransitions[i];
                if ( transition != null && transition.IsUsingParameter(name) )
                {
                    list.Add(transition);
                }
            }
        }

        private void CollectAnyStateTransitionsUsingParameter(string name, IList<UnityEngine.Object> list)
        {
            for ( int i = 0; i < this.anyStateTransitions.Length; i++ )
            {
                SerializedTransition transition = this.anyStateTransitions[i];
                if ( transition != null && transition.IsUsingParameter(name) )
                {
                    list.Add(transition);
                }
            }
        }

        /// <summary>
        /// For each state, its matching transitions are added first, then the state itself. The
        /// state's IsUsingParameter also checks its transitions, so a state whose only use of the
        /// name is one transition condition is added right after that transition.
        /// </summary>
        private void CollectNodesTransitionsUsingParameter(string name, IList<UnityEngine.Object> list)
        {
            for ( int count = this.NodeCount, i = 0; i < count; i++ )
            {
                SerializedState node = this.nodes[i] as SerializedState;

                node.CollectObjectsUsingParameter(name, list);

                if ( node && node.IsUsingParameter(name) )
                {
                    list.Add(node);
                }
            }
        }

        private void CollectChildGraphsUsingParameter(string name, IList<UnityEngine.Object> list)
        {
            for ( int count = this.childGraphs.Count, i = 0; i < count; i++ )
            {
                var stateMachine = this.childGraphs[i] as SerializedStateMachine;
                stateMachine.CollectObjectsUsingParameter(name, list);
            }
        }

        /// <summary>
        /// The base copies the node transitions first; then this machine's any-state and entry
        /// arrays are copied into the target.
        /// </summary>
        public override void InstantiateTransitions(SerializedGraph target)
        {
            base.InstantiateTransitions(target);

            this.InstantiateAnyStateTransitions(target);
            this.InstantiateEntryTransitions(target);
        }

        private void InstantiateAnyStateTransitions(SerializedGraph target)
        {
            for ( int i = 0; i < this.anyStateTransitions.Length; i++ )
            {
                // The target must be a SerializedStateMachine whose array already has this length.
                // Slot i of the target receives the copy of slot i.
                var trans = this.anyStateTransitions[i].Instantiate(this, target) as SerializedTransition;
                (target as SerializedStateMachine).anyStateTransitions[i] = trans;
            }
        }

        private void InstantiateEntryTransitions(SerializedGraph target)
        {
            for ( int i = 0; i < this.entryTransitions.Length; i++ )
            {
                var trans = this.entryTransitions[i].Instantiate(this, target) as SerializedTransition;
                (target as SerializedStateMachine).entryTransitions[i] = trans;
            }
        }

        /// <summary>
        /// Entry transitions are tried first. The base graph's choice applies only if none of them
        /// yields a node.
        /// </summary>
        public override INode GetFirstValidNode()
        {
            INode node = GraphUtilities.ValidateTransitions(this.entryTransitions);

            if ( node == null )
            {
                node = base.GetFirstValidNode();
            }

            return node;
        }
    }
}
