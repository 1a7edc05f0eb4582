namespace elbeRo.StateMachine.Actions
{
    using elbeRo.StateMachine.Parameters;
    using elbeRo.UI.Window;

    using UnityEngine;

    /// <summary>
    /// Activates the MenuManager's menu of that name on state entry.
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Activate Menu")]
    public class ActivateMenu : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private StringParameter menuName;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            MenuManager.Instance.ActivateMenu(this.menuName.Value);
        }
    }
}
