namespace elbeRo.UI.Window
{
    /// <summary>
    /// A dialog that blocks the menus below it while it is shown.
    /// </summary>
    public interface IModalDialog
    {
    }
}
