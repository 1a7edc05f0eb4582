namespace elbeRo.Graphs
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// A node asset of a SerializedGraph; it owns its outgoing transitions.
    /// </summary>
    [Serializable]
    public abstract class SerializedNode : ScriptableObject, INode
    {
        [SerializeField]
        [HideInInspector]
        private string guid;

        /// <summary>
        /// Outgoing transitions; their source is this node.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected List<SerializedTransition> transitions;

        private IGraph parent;

        /// <summary>
        /// Set by the owning graph when it is enabled or instantiated.
        /// </summary>
        public IGraph Parent
        {
            get { return this.parent; }
            internal set { this.parent = value; }
        }

        public string UniqueName
        {
            get { return this.name; }
        }

        public int GuidHash
        {
            get { return this.guid == null ? 0 : this.guid.GetHashCode(); }
        }

        internal List<SerializedTransition> Transitions
        {
            get { return this.transitions; }
        }

        protected virtual void OnEnable()
        {
            if ( this.transitions == null )
            {
                this.transitions = new List<SerializedTransition>();
            }

            // Data may leave out the source of a node's own transitions.
            for ( int i = 0; i < this.transitions.Count; i++ )
            {
                if ( this.transitions[i] != null && this.transitions[i].Source == null )
                {
                    this.transitions[i].Source = this;
                }
            }
        }

        /// <summary>
        /// Transitions are owned sub-assets and are destroyed with the node.
        /// </summary>
        protected virtual void OnDestroy()
        {
            int i = this.transitions.Count;
            while ( --i >= 0 )
            {
                DestroyImmediate(this.transitions[i], true);
            }
        }

        /// <summary>
        /// A copy of this node inside <paramref name="parent"/>. Its transitions still are this
        /// node's; the graph replaces them once all nodes exist (SerializedGraph.InstantiateTransitions).
        /// </summary>
        public virtual UnityEngine.Object Instantiate(IGraph parent)
        {
            SerializedNode node = UnityEngine.Object.Instantiate(this);
            node.name = this.name;
            node.parent = parent;
            return node;
        }
    }
}
