/*
 * Attached properties that make an element a drag source or a drop target run by an advisor.
 * A drag starts from a left-button press on an element the source advisor calls draggable, once
 * the mouse has moved past the system's minimum drag distance; the advisor then learns the final
 * effects. A drop target offers a drop only for data its advisor accepts, shows the advisor's
 * feedback under the mouse in an adorner, and hands the drop to the advisor.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ControlCenter.DragDrop {
    public static class DragDropManager {
        public static readonly DependencyProperty DragSourceAdvisorProperty = DependencyProperty.RegisterAttached("DragSourceAdvisor", typeof(IDragSourceAdvisor), typeof(DragDropManager), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDragSourceAdvisorChanged)));
        public static readonly DependencyProperty DropTargetAdvisorProperty = DependencyProperty.RegisterAttached("DropTargetAdvisor", typeof(IDropTargetAdvisor), typeof(DragDropManager), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDropTargetAdvisorChanged)));

        /// <summary>
        /// The draggable element under the last press, kept until the button is released or its
        /// drag ends; while it is set during a drag, the drag started in this program.
        /// </summary>
        private static UIElement _draggedElt;
        /// <summary>
        /// Where the press fell, relative to the source's top container.
        /// </summary>
        private static Point _dragStartPoint;
        /// <summary>
        /// Where the press fell inside the dragged element.
        /// </summary>
        private static Point _offsetInElement;
        private static FeedbackAdorner _adorner;

        public static void SetDragSourceAdvisor(DependencyObject depObj, IDragSourceAdvisor advisor) {
            depObj.SetValue(DragSourceAdvisorProperty, advisor);
        }

        public static IDragSourceAdvisor GetDragSourceAdvisor(DependencyObject depObj) {
            return (IDragSourceAdvisor)depObj.GetValue(DragSourceAdvisorProperty);
        }

        public static void SetDropTargetAdvisor(DependencyObject depObj, IDropTargetAdvisor advisor) {
            depObj.SetValue(DropTargetAdvisorProperty, advisor);
        }

        public static IDropTargetAdvisor GetDropTargetAdvisor(DependencyObject depObj) {
            return (IDropTargetAdvisor)depObj.GetValue(DropTargetAdvisorProperty);
        }

        private static void OnDragSourceAdvisorChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e) {
            UIElement sourceElt = (UIElement)depObj;
            if (e.OldValue != null) {
                sourceElt.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
                sourceElt.PreviewMouseMove -= DragSource_PreviewMouseMove;
                sourceElt.PreviewMouseLeftButtonUp -= DragSource_PreviewMouseLeftButtonUp;
            }
            if (e.NewValue != null) {
                ((IDragSourceAdvisor)e.NewValue).SourceUI = sourceElt;
                sourceElt.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                sourceElt.PreviewMouseMove += DragSource_PreviewMouseMove;
                sourceElt.PreviewMouseLeftButtonUp += DragSource_PreviewMouseLeftButtonUp;
            }
        }

        private static void OnDropTargetAdvisorChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e) {
            UIElement targetElt = (UIElement)depObj;
            if (e.OldValue != null) {
                targetElt.AllowDrop = false;
                targetElt.PreviewDragEnter -= DropTarget_PreviewDragOver;
                targetElt.PreviewDragOver -= DropTarget_PreviewDragOver;
                targetElt.PreviewDragLeave -= DropTarget_PreviewDragLeave;
                targetElt.PreviewDrop -= DropTarget_PreviewDrop;
            }
            if (e.NewValue != null) {
                ((IDropTargetAdvisor)e.NewValue).TargetUI = targetElt;
                targetElt.AllowDrop = true;
                targetElt.PreviewDragEnter += DropTarget_PreviewDragOver;
                targetElt.PreviewDragOver += DropTarget_PreviewDragOver;
                targetElt.PreviewDragLeave += DropTarget_PreviewDragLeave;
                targetElt.PreviewDrop += DropTarget_PreviewDrop;
            }
        }

        private static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            IDragSourceAdvisor advisor = GetDragSourceAdvisor((DependencyObject)sender);
            UIElement topContainer = advisor.GetTopContainer();
            _dragStartPoint = e.GetPosition(topContainer);
            UIElement element = advisor.GetElementToDrag(topContainer, _dragStartPoint);
            _draggedElt = null;
            if (advisor.IsDraggable(element)) {
                _draggedElt = element;
                _offsetInElement = e.GetPosition(element);
            }
        }

        /// <summary>
        /// Starts the system drag once the held button has moved the mouse far enough; the call
        /// returns when the drag ends, with the effects the drop target chose.
        /// </summary>
        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (_draggedElt == null || e.LeftButton != MouseButtonState.Pressed) {
                return;
            }
            IDragSourceAdvisor advisor = GetDragSourceAdvisor((DependencyObject)sender);
            Vector moved = e.GetPosition(advisor.GetTopContainer()) - _dragStartPoint;
            if (Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance) {
                UIElement draggedElt = _draggedElt;
                DragDropEffects effects = System.Windows.DragDrop.DoDragDrop(advisor.SourceUI, advisor.GetDataObject(draggedElt), advisor.SupportedEffects);
                _draggedElt = null;
                advisor.FinishDrag(draggedElt, effects);
            }
        }

        private static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            _draggedElt = null;
        }

        /// <summary>
        /// Serves both DragEnter and DragOver: a drop is offered only for data the advisor accepts,
        /// as a Copy unless Shift asks for a Move or the source allows no Copy.
        /// </summary>
        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e) {
            IDropTargetAdvisor advisor = GetDropTargetAdvisor((DependencyObject)sender);
            e.Effects = OfferedEffects(advisor, e);
            if (e.Effects != DragDropEffects.None) {
                UIElement topContainer = advisor.GetTopContainer();
                if (_adorner == null) {
                    _adorner = new FeedbackAdorner(topContainer, advisor.GetVisualFeedback(e.Data));
                    AdornerLayer.GetAdornerLayer(topContainer).Add(_adorner);
                }
                Point position = e.GetPosition(topContainer);
                if (_draggedElt != null && advisor.ApplyMouseOffset) {
                    position -= (Vector)_offsetInElement;
                }
                _adorner.MoveTo(position);
            }
            e.Handled = true;
        }

        private static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e) {
            RemoveFeedback();
            e.Handled = true;
        }

        /// <summary>
        /// The drop counts as done, with the offered effects, only when the advisor takes it.
        /// </summary>
        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e) {
            IDropTargetAdvisor advisor = GetDropTargetAdvisor((DependencyObject)sender);
            RemoveFeedback();
            DragDropEffects effects = OfferedEffects(advisor, e);
            if (effects != DragDropEffects.None && !advisor.OnDropCompleted(e.Data, e.GetPosition(advisor.TargetUI))) {
                effects = DragDropEffects.None;
            }
            e.Effects = effects;
            e.Handled = true;
        }

        private static DragDropEffects OfferedEffects(IDropTargetAdvisor advisor, DragEventArgs e) {
            if (!advisor.IsValidDataObject(e.Data)) {
                return DragDropEffects.None;
            }
            bool move = (e.AllowedEffects & DragDropEffects.Move) != 0
                && ((e.KeyStates & DragDropKeyStates.ShiftKey) != 0 || (e.AllowedEffects & DragDropEffects.Copy) == 0);
            return move ? DragDropEffects.Move : DragDropEffects.Copy;
        }

        private static void RemoveFeedback() {
            if (_adorner != null) {
                AdornerLayer.GetAdornerLayer(_adorner.AdornedElement).Remove(_adorner);
                _adorner = null;
            }
        }

        /// <summary>
        /// Draws the drop target's feedback element at a point of its top container.
        /// </summary>
        private class FeedbackAdorner : Adorner {
            private UIElement _feedback;
            private Point _position;

            public FeedbackAdorner(UIElement adornedElt, UIElement feedback) : base(adornedElt) {
                _feedback = feedback;
                AddVisualChild(feedback);
            }

            public void MoveTo(Point position) {
                _position = position;
                InvalidateArrange();
            }

            protected override int VisualChildrenCount {
                get { return 1; }
            }

            protected override Visual GetVisualChild(int index) {
                return _feedback;
            }

            protected override Size MeasureOverride(Size constraint) {
                _feedback.Measure(constraint);
                return _feedback.DesiredSize;
            }

            protected override Size ArrangeOverride(Size finalSize) {
                _feedback.Arrange(new Rect(_position, _feedback.DesiredSize));
                return finalSize;
            }
        }
    }
}
