namespace elbeRo.Graphs
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// A graph asset: nodes, nested graphs and the transitions that leave those nested graphs.
    /// Nodes, nested graphs and transitions are owned sub-assets.
    /// </summary>
    [Serializable]
    public abstract class SerializedGraph : ScriptableObject, IGraph
    {
        [SerializeField]
        [HideInInspector]
        protected List<SerializedNode> nodes;

        [SerializeField]
        [HideInInspector]
        protected List<SerializedGraph> childGraphs;

        /// <summary>
        /// Entered when no other rule picks a node; with none set, the first node.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected SerializedNode defaultNode;

        /// <summary>
        /// Transitions whose source is one of the nested graphs: taken when that graph is left
        /// through an exit transition.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        protected List<SerializedTransition> graphTransitions;

        private SerializedGraph parent;

        private UnityEngine.Object controller;

        /// <summary>
        /// Originals and their copies, kept on the top-level copy while a graph tree is
        /// instantiated.
        /// </summary>
        private Dictionary<UnityEngine.Object, UnityEngine.Object> instances;

        public IGraph Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// The object that runs this graph; nested graphs report the controller of the top-level
        /// graph.
        /// </summary>
        public UnityEngine.Object Controller
        {
            get { return this.parent != null ? this.parent.Controller : this.controller; }
            set { this.controller = value; }
        }

        public int NodeCount
        {
            get { return this.nodes.Count; }
        }

        internal List<SerializedGraph> ChildGraphs
        {
            get { return this.childGraphs; }
        }

        internal List<SerializedTransition> GraphTransitions
        {
            get { return this.graphTransitions; }
        }

        protected virtual void OnEnable()
        {
            if ( this.nodes == null )
            {
                this.nodes = new List<SerializedNode>();
            }

            if ( this.childGraphs == null )
            {
                this.childGraphs = new List<SerializedGraph>();
            }

            if ( this.graphTransitions == null )
            {
                this.graphTransitions = new List<SerializedTransition>();
            }

            // A copy is enabled while it still lists the original's nodes, which already have
            // their parent; only unowned ones are taken.
            for ( int i = 0; i < this.nodes.Count; i++ )
            {
                if ( this.nodes[i] != null && this.nodes[i].Parent == null )
                {
                    this.nodes[i].Parent = this;
                }
            }

            for ( int i = 0; i < this.childGraphs.Count; i++ )
            {
                if ( this.childGraphs[i] != null && this.childGraphs[i].parent == null )
                {
                    this.childGraphs[i].parent = this;
                }
            }
        }

        protected virtual void OnDestroy()
        {
            int i = this.nodes.Count;
            while ( --i >= 0 )
            {
                DestroyImmediate(this.nodes[i], true);
            }

            i = this.childGraphs.Count;
            while ( --i >= 0 )
            {
                DestroyImmediate(this.childGraphs[i], true);
            }

            i = this.graphTransitions.Count;
            while ( --i >= 0 )
            {
                DestroyImmediate(this.graphTransitions[i], true);
            }
        }

        public INode FindNodeByName(string uniqueName)
        {
            return FindNodeWhere(node => node.UniqueName == uniqueName);
        }

        public INode FindNode(int guidHash)
        {
            return FindNodeWhere(node => node.GuidHash == guidHash);
        }

        /// <summary>
        /// Searches this graph's nodes, then the nested graphs.
        /// </summary>
        private INode FindNodeWhere(Predicate<SerializedNode> match)
        {
            for ( int i = 0; i < this.nodes.Count; i++ )
            {
                if ( this.nodes[i] != null && match(this.nodes[i]) )
                {
                    return this.nodes[i];
                }
            }

            for ( int i = 0; i < this.childGraphs.Count; i++ )
            {
                INode node = this.childGraphs[i].FindNodeWhere(match);
                if ( node != null )
                {
                    return node;
                }
            }

            return null;
        }

        public void GetGraphTransitions(List<ITransition> result, IGraph from)
        {
            for ( int i = 0; i < this.graphTransitions.Count; i++ )
            {
                SerializedTransition transition = this.graphTransitions[i];
                if ( transition != null && (object)transition.SourceGraph == from )
                {
                    result.Add(transition);
                }
            }
        }

        public virtual INode GetFirstValidNode()
        {
            if ( this.defaultNode != null )
            {
                return this.defaultNode;
            }

            return this.nodes.Count > 0 ? this.nodes[0] : null;
        }

        /// <summary>
        /// A copy of this graph with copies of everything it owns (nodes, nested graphs,
        /// transitions), for one run.
        /// </summary>
        public SerializedGraph Instantiate()
        {
            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            SerializedGraph graph = this.InstantiateNodes(null, map);

            graph.instances = map;
            this.InstantiateTransitions(graph);
            graph.instances = null;

            return graph;
        }

        private SerializedGraph InstantiateNodes(SerializedGraph parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            SerializedGraph graph = UnityEngine.Object.Instantiate(this);
            graph.name = this.name;
            graph.parent = parent;
            map[this] = graph;

            for ( int i = 0; i < this.nodes.Count; i++ )
            {
                graph.nodes[i] = (SerializedNode)this.nodes[i].Instantiate(graph);
                map[this.nodes[i]] = graph.nodes[i];
            }

            for ( int i = 0; i < this.childGraphs.Count; i++ )
            {
                graph.childGraphs[i] = this.childGraphs[i].InstantiateNodes(graph, map);
            }

            UnityEngine.Object node;
            graph.defaultNode = this.defaultNode != null && map.TryGetValue(this.defaultNode, out node) ? (SerializedNode)node : null;

            return graph;
        }

        /// <summary>
        /// Fills <paramref name="target"/>, a copy of this graph, with copies of the node
        /// transitions and graph transitions, then does the same for the nested graphs.
        /// </summary>
        public virtual void InstantiateTransitions(SerializedGraph target)
        {
            for ( int i = 0; i < this.nodes.Count; i++ )
            {
                List<SerializedTransition> transitions = this.nodes[i].Transitions;
                for ( int j = 0; j < transitions.Count; j++ )
                {
                    target.nodes[i].Transitions[j] = (SerializedTransition)transitions[j].Instantiate(this, target);
                }
            }

            for ( int i = 0; i < this.graphTransitions.Count; i++ )
            {
                target.graphTransitions[i] = (SerializedTransition)this.graphTransitions[i].Instantiate(this, target);
            }

            for ( int i = 0; i < this.childGraphs.Count; i++ )
            {
                this.childGraphs[i].InstantiateTransitions(target.childGraphs[i]);
            }
        }

        /// <summary>
        /// The copy of <paramref name="original"/> made by the running Instantiate of this graph
        /// tree; null when it has none.
        /// </summary>
        internal T FindInstance<T>(T original) where T : UnityEngine.Object
        {
            if ( original == null )
            {
                return null;
            }

            SerializedGraph root = this;
            while ( root.parent != null )
            {
                root = root.parent;
            }

            UnityEngine.Object instance;
            if ( root.instances != null && root.instances.TryGetValue(original, out instance) )
            {
                return (T)instance;
            }

            return null;
        }
    }
}
