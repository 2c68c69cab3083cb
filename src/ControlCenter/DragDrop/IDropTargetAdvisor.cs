using System.Windows;

namespace ControlCenter.DragDrop {
    /// <summary>
    /// What DragDropManager asks of an element that accepts drops.
    /// </summary>
    public interface IDropTargetAdvisor {
        /// <summary>
        /// The element the DropTargetAdvisor property is set on.
        /// </summary>
        UIElement TargetUI { get; set; }
        bool IsValidDataObject(IDataObject obj);
        UIElement GetVisualFeedback(IDataObject obj);
        bool OnDropCompleted(IDataObject obj, Point dropPoint);
        bool ApplyMouseOffset { get; }
        UIElement GetTopContainer();
    }
}
