using System;
using UnityEngine;

namespace elbeRo.Animation.Animator.StateMachineBehaviours
{
    /// <summary>
    /// One Animator parameter by name and type, with a value per type (used as a factor by
    /// Multiply).
    /// </summary>
    [Serializable]
    public class AnimatorParameter
    {
        #region Fields

        public AnimatorControllerParameterType type;
        public string name;
        public float floatValue;
        public int intValue;

        #endregion

        /// <summary>
        /// The Animator hash of the name.
        /// </summary>
        public int Hash
        {
            get { return UnityEngine.Animator.StringToHash(name); }
        }
    }
}
