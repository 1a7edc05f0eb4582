using UnityEngine;

namespace HorseHotel.GameLogic.Agent
{
    /// <summary>
    /// The scene side of an agent: its transform, movement and animation.
    /// </summary>
    public interface IAgent
    {
        Transform Transform { get; }

        IAgentController Controller { get; set; }

        void MovePosition(Vector3 position);

        void MoveRotation(Quaternion rotation);

        void TriggerAnimation(string trigger, int index = -1);

        void PlayAnimation(string name, int index = -1);
    }
}
