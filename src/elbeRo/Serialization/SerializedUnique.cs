using System;
using System.Runtime.Serialization;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Base of saved records: each gets a new Guid when constructed, which is saved with it.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class SerializedUnique
    {
        [DataMember]
        private string guid;

        protected SerializedUnique()
        {
            guid = System.Guid.NewGuid().ToString();
        }

        public string Guid
        {
            get { return guid; }
        }

        /// <summary>
        /// True when the record is not null.
        /// </summary>
        public static implicit operator bool(SerializedUnique unique)
        {
            return unique != null;
        }
    }
}
