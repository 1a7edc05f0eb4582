/*
 * Adds conditions to a graph transition. The transition is taken only when every enabled condition
 * holds, and it relays the state's enter, update and exit events to its enabled conditions. A
 * transition with neither a destination node nor a destination graph counts as an exit, and it
 * finds its next node by leaving the source graph through the enclosing graph. Conditions are
 * created on enable if absent, destroyed with the transition, and cloned slot by slot with it.
 */
namespace elbeRo.StateMachine
{
    using System;
    using System.Collections.Generic;

    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.General;
    using elbeRo.Graphs;
    using elbeRo.StateMachine.Conditions;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    public class SerializedTransition : Graphs.SerializedTransition, ITransition
    {
        [SerializeField]
        [HideInInspector]
        [VerifyContiguous]
        protected List<SerializedCondition> conditions = new List<SerializedCondition>();

        public int NumConditions
        {
            get { return this.conditions.Count; }
        }

        public virtual Type[] ConditionTypes
        {
            get { return new[] { typeof(SerializedCondition) }; }
        }

        /// <summary>
        /// True when both destinations are empty but a source node or source graph exists. A
        /// transition with no source at all is not an exit.
        /// </summary>
        public bool IsExit
        {
            get { return this.DestinationGraph == null && this.Destination == null && (this.Source != null || this.SourceGraph != null); }
        }

        /// <summary>
        /// sourceGraph goes through Unity's object truth check, so a destroyed or missing graph
        /// yields false before the cast.
        /// </summary>
        public bool IsEntryTransition
        {
            get { return this.sourceGraph && (this.sourceGraph as SerializedStateMachine).IsEntryTransition(this); }
        }

        public bool IsAnyStateTransition
        {
            get { return this.sourceGraph && (this.sourceGraph as SerializedStateMachine).IsAnyStateTransition(this); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if ( conditions == null )
            {
                this.conditions = new List<SerializedCondition>();
            }
        }

        protected override void OnDestroy()
        {
            int i = this.conditions.Count;
            while ( --i >= 0 )
            {
                ELBEROTools.DestroyImmediate(this.conditions[i], true);
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Transitions that are not exits defer to the base graph transition.
        /// </summary>
        public override INode GetNextNode()
        {
            // Handle automatic exit transitions
            if ( this.IsExit )
            {
                // Get outter graph; a graph-level exit leaves its source graph itself
                IGraph exitedGraph = source != null ? source.Parent : sourceGraph;
                // Example: a state in machine B, which is nested in root A, exits. exitedGraph is
                // B and graph is A, so A's transitions leaving B are tried first, then A's first
                // valid node. If B has no parent, graph is B itself.
                IGraph graph = exitedGraph.Parent == null ? exitedGraph : exitedGraph.Parent;

                // With no grandparent, graph is the exited graph itself; checked for null before
                // use.
                if ( graph != null )
                {
                    List<Graphs.ITransition> transitions = new List<Graphs.ITransition>();
                    graph.GetGraphTransitions(transitions, exitedGraph);

                    // Validate transitions
                    INode nextNode = GraphUtilities.ValidateTransitions(transitions);

                    // Try getting the first valid node
                    if ( nextNode == null )
                    {
                        nextNode = graph.GetFirstValidNode();
                    }

                    return nextNode;
                }
            }

            return base.GetNextNode();
        }

        /// <summary>
        /// Every condition is notified here, whether enabled or not, unlike the state event relays
        /// below.
        /// </summary>
        public override void OnTransitioned()
        {
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                SerializedCondition condition = this.conditions[i];
                condition.OnTransitioned();
            }
        }

        /// <summary>
        /// Acts as a logical AND over enabled conditions and ignores disabled ones. With conditions
        /// enabled-true, disabled-false and enabled-true, the result is true. With no conditions,
        /// the result is also true.
        /// </summary>
        public override bool Validate()
        {
            for ( int len = this.conditions.Count, j = 0; j < len; j++ )
            {
                SerializedCondition condition = this.conditions[j];
                if ( condition.Enabled && !condition.Validate() )
                {
                    // the condition is false, so the transition is also false
                    return false;
                }
            }

            return true;
        }

        public ICondition GetConditionAt(int i)
        {
            if ( i >= 0 && i < this.NumConditions )
            {
                return this.conditions[i];
            }

            return null;
        }

        public override UnityEngine.Object Instantiate(IGraph sourceGraph, IGraph clonedGraph)
        {
            SerializedTransition serializedTransition = (SerializedTransition)base.Instantiate(sourceGraph, clonedGraph);

            // The copy's list must already hold as many slots as this one. Each clone is hidden
            // and excluded from saving.
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                serializedTransition.conditions[i] = (SerializedCondition)this.conditions[i].Instantiate(serializedTransition);
                serializedTransition.conditions[i].hideFlags = HideFlags.HideAndDontSave;
            }

            return serializedTransition;
        }

        public virtual void OnStateEntered()
        {
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                SerializedCondition condition = this.conditions[i];
                if ( condition.Enabled)
                {
                    condition.OnStateEntered();
                }
            }
        }

        public virtual void OnStateUpdated()
        {
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                SerializedCondition condition = this.conditions[i];
                if ( condition.Enabled )
                {
                    condition.OnStateUpdated();
                }
            }
        }

        public virtual void OnStateExit()
        {
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                SerializedCondition condition = this.conditions[i];
                if ( condition.Enabled )
                {
                    condition.OnStateExit();
                }
            }
        }

        /// <summary>
        /// Visits every condition, including disabled ones.
        /// </summary>
        public void CollectObjectsUsingParameters(IList<AbstractParameter> list)
        {
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                SerializedCondition condition = this.conditions[i];
                condition.CollectObjectsUsingParameters(list);
            }
        }

        /// <summary>
        /// Disabled conditions still count here. Returns at the first match.
        /// </summary>
        public bool IsUsingParameter(string name)
        {
            for ( int count = this.NumConditions, i = 0; i < count; i++ )
            {
                SerializedCondition condition = this.conditions[i];
                if ( condition.IsUsingParameter(name) )
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}
