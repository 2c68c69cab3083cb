using System.Windows;

namespace ControlCenter.DragDrop {
    /// <summary>
    /// What DragDropManager asks of an element that scans can be dragged from.
    /// </summary>
    public interface IDragSourceAdvisor {
        /// <summary>
        /// The element the DragSourceAdvisor property is set on.
        /// </summary>
        UIElement SourceUI { get; set; }
        DragDropEffects SupportedEffects { get; }
        DataObject GetDataObject(UIElement draggedElt);
        void FinishDrag(UIElement draggedElt, DragDropEffects finalEffects);
        bool IsDraggable(UIElement dragElt);
        UIElement GetElementToDrag(UIElement element, Point mouse);
        UIElement GetTopContainer();
    }
}
