/*
 * Stores one named argument in serialized fields, one field for each supported type: game object,
 * string, int, bool, float, quaternion, two- and three-component vectors, and colour. No member of
 * this class writes these fields, so they hold whatever Unity serialized. Each getter returns its
 * own field unchanged, and nothing records which value is the meaningful one, so callers pick the
 * getter that matches what they expect.
 */
namespace elbeRo.StateMachine
{
    using System;
    using UnityEngine;

    [Serializable]
    public class StateMachineArgument
    {
        /// <summary>
        /// Exposed through Name; nothing here checks it for emptiness or uniqueness.
        /// </summary>
        [SerializeField]
        private string name;

        [SerializeField]
        private UnityEngine.GameObject gameObjectValue;

        [SerializeField]
        private string stringValue;

        [SerializeField]
        private int intValue;

        [SerializeField]
        private bool boolValue;

        [SerializeField]
        private float floatValue;

        [SerializeField]
        private UnityEngine.Quaternion quaternionValue;

        [SerializeField]
        private UnityEngine.Vector2 vector2Value;

        [SerializeField]
        private UnityEngine.Vector3 vector3Value;

        [SerializeField]
        private UnityEngine.Color colorValue;

        public string Name
        {
            get { return this.name; }
        }

        public int IntValue
        {
            get { return this.intValue; }
        }

        public float FloatValue
        {
            get { return this.floatValue; }
        }

        public bool BoolValue
        {
            get { return this.boolValue; }
        }

        public String StringValue
        {
            get { return this.stringValue; }
        }

        public Vector2 Vector2Value
        {
            get { return this.vector2Value; }
        }

        public Vector3 Vector3Value
        {
            get { return this.vector3Value; }
        }

        public Quaternion QuaternionValue
        {
            get { return this.quaternionValue; }
        }

        public Color ColorValue
        {
            get { return this.colorValue; }
        }

        public GameObject GameObjectValue
        {
            get { return this.gameObjectValue; }
        }
    }
}
