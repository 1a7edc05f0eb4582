namespace elbeRo.Graphs
{
    using System;

    using UnityEngine;

    /// <summary>
    /// A transition asset between nodes or graphs. A node's own transitions have that node as
    /// source; graph-level transitions (entry, any-state, leaving a nested graph) have a source
    /// graph. The destination is a node, or a graph that is entered at its first valid node.
    /// </summary>
    [Serializable]
    public abstract class SerializedTransition : ScriptableObject, ITransition
    {
        [SerializeField]
        [HideInInspector]
        protected SerializedNode source;

        [SerializeField]
        [HideInInspector]
        protected SerializedGraph sourceGraph;

        [SerializeField]
        [HideInInspector]
        protected SerializedNode destination;

        [SerializeField]
        [HideInInspector]
        protected SerializedGraph destinationGraph;

        public SerializedNode Source
        {
            get { return this.source; }
            internal set { this.source = value; }
        }

        public SerializedGraph SourceGraph
        {
            get { return this.sourceGraph; }
        }

        public SerializedNode Destination
        {
            get { return this.destination; }
        }

        public SerializedGraph DestinationGraph
        {
            get { return this.destinationGraph; }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// The destination node; for a destination graph, that graph's first valid node.
        /// </summary>
        public virtual INode GetNextNode()
        {
            if ( this.destination != null )
            {
                return this.destination;
            }

            if ( this.destinationGraph != null )
            {
                return this.destinationGraph.GetFirstValidNode();
            }

            return null;
        }

        public virtual void OnTransitioned()
        {
        }

        public virtual bool Validate()
        {
            return true;
        }

        /// <summary>
        /// A copy whose source and destination point to their copies in the instantiated graph
        /// tree that <paramref name="clonedGraph"/> belongs to.
        /// </summary>
        public virtual UnityEngine.Object Instantiate(IGraph sourceGraph, IGraph clonedGraph)
        {
            SerializedTransition transition = UnityEngine.Object.Instantiate(this);
            transition.name = this.name;

            SerializedGraph graph = (SerializedGraph)clonedGraph;
            transition.source = graph.FindInstance(this.source);
            transition.sourceGraph = graph.FindInstance(this.sourceGraph);
            transition.destination = graph.FindInstance(this.destination);
            transition.destinationGraph = graph.FindInstance(this.destinationGraph);

            return transition;
        }
    }
}
