using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Draws a list field as a reorderable list (editor only).
    /// </summary>
    public class ReorderableListAttribute : PropertyAttribute
    {
        public readonly bool draggable;
        public readonly bool displayHeader;
        public readonly bool displayAddButton;
        public readonly bool displayRemoveButton;

        public ReorderableListAttribute(bool draggable, bool displayHeader, bool displayAddButton, bool displayRemoveButton)
        {
            this.draggable = draggable;
            this.displayHeader = displayHeader;
            this.displayAddButton = displayAddButton;
            this.displayRemoveButton = displayRemoveButton;
        }
    }
}
