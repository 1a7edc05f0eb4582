namespace elbeRo.UI.Window
{
    /// <summary>
    /// What ActivateMenu does with the menu that was active before.
    /// </summary>
    public enum MenuDeactivationType
    {
        /// <summary>
        /// The previous menu stays active.
        /// </summary>
        None,
        /// <summary>
        /// The previous menu is deactivated.
        /// </summary>
        Deactivate
    }
}
