using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Draws a list field as a reorderable list (editor only).
    /// </summary>
    public class ReorderableListAttribute : PropertyAttribute
    {
        public ReorderableListAttribute(bool draggable, bool displayHeader, bool displayAddButton, bool displayRemoveButton)
        {
        }
    }
}
