namespace elbeRo.StateMachine
{
    using System;
    using System.Collections.Generic;

    using elbeRo.Graphs;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// A state machine asset: the top-level graph plus, on the copy a run makes, the named
    /// parameters shared by that run (the blackboard) and the runtime.
    /// </summary>
    public class StateMachineController : ScriptableObject
    {
        [SerializeField]
        protected SerializedStateMachine stateMachine;

        private readonly Dictionary<string, AbstractParameter> parameters = new Dictionary<string, AbstractParameter>();

        private StateMachineRuntime runtime;

        public SerializedStateMachine StateMachine
        {
            get { return this.stateMachine; }
        }

        /// <summary>
        /// The runtime that runs this copy; null on the asset itself.
        /// </summary>
        public StateMachineRuntime Runtime
        {
            get { return this.runtime; }
        }

        protected virtual void OnEnable()
        {
            // A copy is enabled while it still holds the asset's graph, which already has its
            // controller.
            if ( this.stateMachine != null && this.stateMachine.Controller == null )
            {
                this.stateMachine.Controller = this;
            }
        }

        /// <summary>
        /// The graph of a copy belongs to it alone and goes with it.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if ( this.runtime != null && this.stateMachine != null )
            {
                DestroyImmediate(this.stateMachine, true);
            }
        }

        /// <summary>
        /// Sets the shared bool parameter of that name; a TriggerCondition resets it when its
        /// transition is taken.
        /// </summary>
        public void SetTrigger(string name)
        {
            BoolParameter trigger = this.GetParameter<BoolParameter>(name);
            if ( trigger != null )
            {
                trigger.Value = true;
            }
        }

        /// <summary>
        /// The shared parameter of that name, created on first use.
        /// </summary>
        public T GetParameter<T>(string name) where T : AbstractParameter
        {
            return this.GetParameter(name, typeof(T)) as T;
        }

        /// <summary>
        /// Null, with an error, when the name is already used by a parameter of another type.
        /// </summary>
        private AbstractParameter GetParameter(string name, Type type)
        {
            AbstractParameter parameter;
            if ( this.parameters.TryGetValue(name, out parameter) )
            {
                if ( type.IsInstanceOfType(parameter) )
                {
                    return parameter;
                }

                Debug.LogError("Parameter '" + name + "' of " + this.name + " is a " + parameter.GetType().Name + ", not a " + type.Name);
                return null;
            }

            parameter = (AbstractParameter)Activator.CreateInstance(type);
            parameter.Name = name;
            this.parameters.Add(name, parameter);

            return parameter;
        }

        /// <summary>
        /// A copy for one run: its own copy of the graph (states, actions, transitions,
        /// conditions), whose named parameter fields are bound to the copy's blackboard.
        /// </summary>
        internal StateMachineController Instantiate(StateMachineRuntime runtime)
        {
            StateMachineController controller = UnityEngine.Object.Instantiate(this);
            controller.name = this.name;
            controller.hideFlags = HideFlags.HideAndDontSave;
            controller.runtime = runtime;

            if ( this.stateMachine != null )
            {
                controller.stateMachine = (SerializedStateMachine)this.stateMachine.Instantiate();
                controller.stateMachine.Controller = controller;
                controller.BindParameters();
            }

            return controller;
        }

        private void BindParameters()
        {
            var list = new List<AbstractParameter>();
            this.stateMachine.CollectObjectsUsingParameters(list);
            CollectGraphTransitionParameters(this.stateMachine, list);

            for ( int i = 0; i < list.Count; i++ )
            {
                if ( list[i].IsReference )
                {
                    AbstractParameter shared = this.GetParameter(list[i].Name, list[i].GetType());
                    if ( shared != null )
                    {
                        list[i].Bind(shared);
                    }
                }
            }
        }

        /// <summary>
        /// Conditions of the transitions that leave nested graphs, which the state machine's own
        /// collection does not reach.
        /// </summary>
        private static void CollectGraphTransitionParameters(SerializedGraph graph, List<AbstractParameter> list)
        {
            for ( int i = 0; i < graph.GraphTransitions.Count; i++ )
            {
                var transition = graph.GraphTransitions[i] as SerializedTransition;
                if ( transition != null )
                {
                    transition.CollectObjectsUsingParameters(list);
                }
            }

            for ( int i = 0; i < graph.ChildGraphs.Count; i++ )
            {
                CollectGraphTransitionParameters(graph.ChildGraphs[i], list);
            }
        }

        /// <summary>
        /// Sets the shared parameters named by the arguments, each from the argument's value of
        /// the parameter's type; names no field uses are skipped.
        /// </summary>
        internal void ApplyArguments(StateMachineArgument[] arguments)
        {
            if ( arguments == null )
            {
                return;
            }

            for ( int i = 0; i < arguments.Length; i++ )
            {
                StateMachineArgument argument = arguments[i];
                AbstractParameter parameter;
                if ( !this.parameters.TryGetValue(argument.Name, out parameter) )
                {
                    continue;
                }

                if ( parameter is BoolParameter )
                {
                    ((BoolParameter)parameter).Value = argument.BoolValue;
                }
                else if ( parameter is IntParameter )
                {
                    ((IntParameter)parameter).Value = argument.IntValue;
                }
                else if ( parameter is FloatParameter )
                {
                    ((FloatParameter)parameter).Value = argument.FloatValue;
                }
                else if ( parameter is StringParameter )
                {
                    ((StringParameter)parameter).Value = argument.StringValue;
                }
                else if ( parameter is Vector2Parameter )
                {
                    ((Vector2Parameter)parameter).Value = argument.Vector2Value;
                }
                else if ( parameter is Vector3Parameter )
                {
                    ((Vector3Parameter)parameter).Value = argument.Vector3Value;
                }
                else if ( parameter is QuaternionParameter )
                {
                    ((QuaternionParameter)parameter).Value = argument.QuaternionValue;
                }
                else if ( parameter is GameObjectParameter )
                {
                    ((GameObjectParameter)parameter).Value = argument.GameObjectValue;
                }
            }
        }
    }
}
