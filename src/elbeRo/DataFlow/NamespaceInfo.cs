namespace elbeRo.DataFlow
{
    /// <summary>
    /// The game imports this namespace but uses none of its types; this keeps the namespace.
    /// </summary>
    internal static class NamespaceInfo
    {
    }
}
