/*
 * Serializable base for agent records whose links to the live controller and agent exist only at
 * runtime.
 */
using elbeRo.Serialization;
using System;
using UnityEngine;
using System.Runtime.Serialization;

namespace HorseHotel.GameLogic.Agent
{
    [Serializable]
	[DataContract]

    public abstract class AbstractAgentRecord : SerializedUnique, IAgentRecord
    {
        #region Public

        #region Agent

        /// <summary>
        /// Excluded from data-contract serialization, so the controller link is not written out
        /// with the record.
        /// </summary>
        [IgnoreDataMember]
        public abstract IAgentController Controller { get; set; }

        [IgnoreDataMember]
        public abstract IAgent Agent { get; }

        #endregion

        #region Constructor

        protected AbstractAgentRecord() { }

        #endregion

        #endregion
    }
}
