using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Collections.Specialized;
using ControlCenter.DragDrop;

namespace ControlCenter {
    public class Hands : Control, IDragSourceAdvisor, IDropTargetAdvisor {
        private UIElement _sourceAndTargetElt;

        /// <summary>
        /// Enables or disables the text boxes
        /// </summary>
        public static DependencyProperty TBXEnabledProperty;
        /// <summary>
        /// Which component to get an array of finger placements from
        /// </summary>
        public static DependencyProperty FingersNameProperty;
        /// <summary>
        /// Which component to get an array of ids from for the TBX
        /// </summary>
        public static DependencyProperty TBXFingersNameProperty;

        /// <summary>
        /// Bitfield that represents what which fingers are placed
        /// </summary>
        public static DependencyProperty FingersProperty;
        /// <summary>
        /// An array of dependency properties that represent if each finger is placed
        /// </summary>
        public static List<DependencyProperty> FingerProperty;

        /// <summary>
        /// Bitfield that represents which fingers are visible
        /// </summary>
        public static DependencyProperty FingersVisibilityProperty;
        /// <summary>
        /// An array of dependency properties that represent if each finger is visible
        /// </summary>
        public static List<DependencyProperty> FingerVisibilityProperty;

        /// <summary>
        /// Bitfield that represents which fingers are enabled
        /// </summary>
        public static DependencyProperty FingersEnableProperty;
        /// <summary>
        /// An array of dependency properties that represent if each finger is enabled
        /// </summary>
        public static List<DependencyProperty> FingerEnableProperty;

        /// <summary>
        /// Bitfield that represents which fingers can be dragged onto
        /// </summary>
        public static DependencyProperty FingersAllowDropProperty;
        /// <summary>
        /// An array of dependency properties that represent if each finger is dragable
        /// </summary>
        public static List<DependencyProperty> FingerAllowDropProperty;

        /// <summary>
        /// Array of strings that represent the tooltips of the fingers
        /// </summary>
        public static DependencyProperty FingersToolTipProperty;
        /// <summary>
        /// An array of dependency properties that represent each fingers' tooltip string
        /// </summary>
        public static List<DependencyProperty> FingerToolTipProperty;

        /// <summary>
        /// Array of images and their current source
        /// </summary>
        public static DependencyProperty FingersImagesProperty;
        /// <summary>
        /// An array of dependency properties that represent each fingers' image source
        /// </summary>
        public static List<DependencyProperty> FingerImageProperty;

        public static DependencyProperty TBXFingersProperty;
        public static List<DependencyProperty> TBXFingerProperty;

        public static DependencyProperty TBXFingersVisibilityProperty;
        public static List<DependencyProperty> TBXFingerVisibilityProperty;

        public static DependencyProperty TBXFingersEnableProperty;
        public static List<DependencyProperty> TBXFingerEnableProperty;

        public static DependencyProperty TBXFingersImagesProperty;
        public static List<DependencyProperty> TBXFingerImageProperty;

        /// <summary>
        /// A routed event for when a finger is added
        /// </summary>
        public static readonly RoutedEvent FingerAddedEvent;
        /// <summary>
        /// A routed event that occurs before the fingeradded event
        /// </summary>
        public static readonly RoutedEvent PreviewFingerAddedEvent;
        /// <summary>
        /// A routed event for when a finger is removed
        /// </summary>
        public static readonly RoutedEvent FingerRemovedEvent;
        /// <summary>
        /// A routed event that occurs before the fingerremoved event
        /// </summary>
        public static readonly RoutedEvent PreviewFingerRemovedEvent;
        /// <summary>
        /// Routed event for when a file is dropped onto a fingerprint
        /// </summary>
        public static readonly RoutedEvent DropFileEvent;

        /// <summary>
        /// Routed event for when a text box is added
        /// </summary>
        public static readonly RoutedEvent TBXAddedEvent;

        /// <summary>
        /// Routed event for when a text box is removed
        /// </summary>
        public static readonly RoutedEvent TBXRemovedEvent;

        /// <summary>
        /// The finger activation routed command
        /// </summary>
        public static readonly ICommand Activated;
        /// <summary>
        /// The text box activation routed command
        /// </summary>
        public static readonly ICommand TBXActivated;

        /// <summary>
        /// Routed event for dealing with when a finger is added
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte> FingerAdded {
            add { AddHandler(FingerAddedEvent, value); }
            remove { RemoveHandler(FingerAddedEvent, value); }
        }

        /// <summary>
        /// Routed event that is before the fingeradded event for dealing with when a finger is added
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte> PreviewFingerAdded {
            add { AddHandler(PreviewFingerAddedEvent, value); }
            remove { RemoveHandler(PreviewFingerAddedEvent, value); }
        }

        /// <summary>
        /// Routed event for dealing with when a finger is removed
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte> FingerRemoved {
            add { AddHandler(FingerRemovedEvent, value); }
            remove { RemoveHandler(FingerRemovedEvent, value); }
        }

        /// <summary>
        /// Routed event that is before the fingerremoved event for dealing with when a finger is removed
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte> PreviewFingerRemoved {
            add { AddHandler(PreviewFingerRemovedEvent, value); }
            remove { RemoveHandler(PreviewFingerRemovedEvent, value); }
        }

        /// <summary>
        /// Routed event for dealing with when a file is dropped onto a fingerprint
        /// </summary>
        public event RoutedPropertyChangedEventHandler<DropType> DropFile {
            add { AddHandler(DropFileEvent, value); }
            remove { RemoveHandler(DropFileEvent, value); }
        }

        /// <summary>
        /// The payload of the DropFile event: the finger id (0-9) that was hit and the dropped
        /// data.
        /// </summary>
        public struct DropType {
            public byte sender;
            public IDataObject data;
        }

        /// <summary>
        /// Routed event for dealing when a text box is added
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte> TBXAdded {
            add { AddHandler(TBXAddedEvent, value); }
            remove { RemoveHandler(TBXAddedEvent, value); }
        }

        /// <summary>
        /// Routed event for dealing when a text box is removed
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte> TBXRemoved {
            add { AddHandler(TBXRemovedEvent, value); }
            remove { RemoveHandler(TBXRemovedEvent, value); }
        }

        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger0 { get { return (bool)GetValue(FingerProperty[0]); } set { SetValue(FingerProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger1 { get { return (bool)GetValue(FingerProperty[1]); } set { SetValue(FingerProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger2 { get { return (bool)GetValue(FingerProperty[2]); } set { SetValue(FingerProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger3 { get { return (bool)GetValue(FingerProperty[3]); } set { SetValue(FingerProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger4 { get { return (bool)GetValue(FingerProperty[4]); } set { SetValue(FingerProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger5 { get { return (bool)GetValue(FingerProperty[5]); } set { SetValue(FingerProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger6 { get { return (bool)GetValue(FingerProperty[6]); } set { SetValue(FingerProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger7 { get { return (bool)GetValue(FingerProperty[7]); } set { SetValue(FingerProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger8 { get { return (bool)GetValue(FingerProperty[8]); } set { SetValue(FingerProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger property
        /// </summary>
        public bool Finger9 { get { return (bool)GetValue(FingerProperty[9]); } set { SetValue(FingerProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> Fingers { get { return (ObservableCollection<byte>)GetValue(FingersProperty); } set { SetValue(FingersProperty, value); } } // set all of the finger properties

        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility0 { get { return (Visibility)GetValue(FingerVisibilityProperty[0]); } set { SetValue(FingerVisibilityProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility1 { get { return (Visibility)GetValue(FingerVisibilityProperty[1]); } set { SetValue(FingerVisibilityProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility2 { get { return (Visibility)GetValue(FingerVisibilityProperty[2]); } set { SetValue(FingerVisibilityProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility3 { get { return (Visibility)GetValue(FingerVisibilityProperty[3]); } set { SetValue(FingerVisibilityProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility4 { get { return (Visibility)GetValue(FingerVisibilityProperty[4]); } set { SetValue(FingerVisibilityProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility5 { get { return (Visibility)GetValue(FingerVisibilityProperty[5]); } set { SetValue(FingerVisibilityProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility6 { get { return (Visibility)GetValue(FingerVisibilityProperty[6]); } set { SetValue(FingerVisibilityProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility7 { get { return (Visibility)GetValue(FingerVisibilityProperty[7]); } set { SetValue(FingerVisibilityProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility8 { get { return (Visibility)GetValue(FingerVisibilityProperty[8]); } set { SetValue(FingerVisibilityProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger visibility property
        /// </summary>
        public Visibility FingerVisibility9 { get { return (Visibility)GetValue(FingerVisibilityProperty[9]); } set { SetValue(FingerVisibilityProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> FingersVisibility { get { return (ObservableCollection<byte>)GetValue(FingersVisibilityProperty); } set { SetValue(FingersVisibilityProperty, value); } }

        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable0 { get { return (bool)GetValue(FingerEnableProperty[0]); } set { SetValue(FingerEnableProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable1 { get { return (bool)GetValue(FingerEnableProperty[1]); } set { SetValue(FingerEnableProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable2 { get { return (bool)GetValue(FingerEnableProperty[2]); } set { SetValue(FingerEnableProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable3 { get { return (bool)GetValue(FingerEnableProperty[3]); } set { SetValue(FingerEnableProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable4 { get { return (bool)GetValue(FingerEnableProperty[4]); } set { SetValue(FingerEnableProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable5 { get { return (bool)GetValue(FingerEnableProperty[5]); } set { SetValue(FingerEnableProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable6 { get { return (bool)GetValue(FingerEnableProperty[6]); } set { SetValue(FingerEnableProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable7 { get { return (bool)GetValue(FingerEnableProperty[7]); } set { SetValue(FingerEnableProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable8 { get { return (bool)GetValue(FingerEnableProperty[8]); } set { SetValue(FingerEnableProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger enable property
        /// </summary>
        public bool FingerEnable9 { get { return (bool)GetValue(FingerEnableProperty[9]); } set { SetValue(FingerEnableProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> FingersEnable { get { return (ObservableCollection<byte>)GetValue(FingersEnableProperty); } set { SetValue(FingersEnableProperty, value); } } // set all of the finger enable properties

        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop0 { get { return (bool)GetValue(FingerAllowDropProperty[0]); } set { SetValue(FingerAllowDropProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop1 { get { return (bool)GetValue(FingerAllowDropProperty[1]); } set { SetValue(FingerAllowDropProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop2 { get { return (bool)GetValue(FingerAllowDropProperty[2]); } set { SetValue(FingerAllowDropProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop3 { get { return (bool)GetValue(FingerAllowDropProperty[3]); } set { SetValue(FingerAllowDropProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop4 { get { return (bool)GetValue(FingerAllowDropProperty[4]); } set { SetValue(FingerAllowDropProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop5 { get { return (bool)GetValue(FingerAllowDropProperty[5]); } set { SetValue(FingerAllowDropProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop6 { get { return (bool)GetValue(FingerAllowDropProperty[6]); } set { SetValue(FingerAllowDropProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop7 { get { return (bool)GetValue(FingerAllowDropProperty[7]); } set { SetValue(FingerAllowDropProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop8 { get { return (bool)GetValue(FingerAllowDropProperty[8]); } set { SetValue(FingerAllowDropProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger AllowDrop property
        /// </summary>
        public bool FingerAllowDrop9 { get { return (bool)GetValue(FingerAllowDropProperty[9]); } set { SetValue(FingerAllowDropProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> FingersAllowDrop { get { return (ObservableCollection<byte>)GetValue(FingersAllowDropProperty); } set { SetValue(FingersAllowDropProperty, value); } } // set all of the finger allowdrop properties

        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger0 { get { return (bool)GetValue(TBXFingerProperty[0]); } set { SetValue(TBXFingerProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger1 { get { return (bool)GetValue(TBXFingerProperty[1]); } set { SetValue(TBXFingerProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger2 { get { return (bool)GetValue(TBXFingerProperty[2]); } set { SetValue(TBXFingerProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger3 { get { return (bool)GetValue(TBXFingerProperty[3]); } set { SetValue(TBXFingerProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger4 { get { return (bool)GetValue(TBXFingerProperty[4]); } set { SetValue(TBXFingerProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger5 { get { return (bool)GetValue(TBXFingerProperty[5]); } set { SetValue(TBXFingerProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger6 { get { return (bool)GetValue(TBXFingerProperty[6]); } set { SetValue(TBXFingerProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger7 { get { return (bool)GetValue(TBXFingerProperty[7]); } set { SetValue(TBXFingerProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger8 { get { return (bool)GetValue(TBXFingerProperty[8]); } set { SetValue(TBXFingerProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX property
        /// </summary>
        public bool TBXFinger9 { get { return (bool)GetValue(TBXFingerProperty[9]); } set { SetValue(TBXFingerProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> TBXFingers { get { return (ObservableCollection<byte>)GetValue(TBXFingersProperty); } set { SetValue(TBXFingersProperty, value); } } // set all of the finger properties

        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility0 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[0]); } set { SetValue(TBXFingerVisibilityProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility1 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[1]); } set { SetValue(TBXFingerVisibilityProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility2 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[2]); } set { SetValue(TBXFingerVisibilityProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility3 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[3]); } set { SetValue(TBXFingerVisibilityProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility4 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[4]); } set { SetValue(TBXFingerVisibilityProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility5 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[5]); } set { SetValue(TBXFingerVisibilityProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility6 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[6]); } set { SetValue(TBXFingerVisibilityProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility7 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[7]); } set { SetValue(TBXFingerVisibilityProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility8 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[8]); } set { SetValue(TBXFingerVisibilityProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX visibility property
        /// </summary>
        public Visibility TBXFingerVisibility9 { get { return (Visibility)GetValue(TBXFingerVisibilityProperty[9]); } set { SetValue(TBXFingerVisibilityProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> TBXFingersVisibility { get { return (ObservableCollection<byte>)GetValue(TBXFingersVisibilityProperty); } set { SetValue(TBXFingersVisibilityProperty, value); } } // set all of the finger TBX visibility properties

        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable0 { get { return (bool)GetValue(TBXFingerEnableProperty[0]); } set { SetValue(TBXFingerEnableProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable1 { get { return (bool)GetValue(TBXFingerEnableProperty[1]); } set { SetValue(TBXFingerEnableProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable2 { get { return (bool)GetValue(TBXFingerEnableProperty[2]); } set { SetValue(TBXFingerEnableProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable3 { get { return (bool)GetValue(TBXFingerEnableProperty[3]); } set { SetValue(TBXFingerEnableProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable4 { get { return (bool)GetValue(TBXFingerEnableProperty[4]); } set { SetValue(TBXFingerEnableProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable5 { get { return (bool)GetValue(TBXFingerEnableProperty[5]); } set { SetValue(TBXFingerEnableProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable6 { get { return (bool)GetValue(TBXFingerEnableProperty[6]); } set { SetValue(TBXFingerEnableProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable7 { get { return (bool)GetValue(TBXFingerEnableProperty[7]); } set { SetValue(TBXFingerEnableProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable8 { get { return (bool)GetValue(TBXFingerEnableProperty[8]); } set { SetValue(TBXFingerEnableProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX enable property
        /// </summary>
        public bool TBXFingerEnable9 { get { return (bool)GetValue(TBXFingerEnableProperty[9]); } set { SetValue(TBXFingerEnableProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<byte> TBXFingersEnable { get { return (ObservableCollection<byte>)GetValue(TBXFingersEnableProperty); } set { SetValue(TBXFingersEnableProperty, value); } } // set all of the finger TBX enable properties

        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage0 { get { return (BitmapSource)GetValue(FingerImageProperty[0]); } set { SetValue(FingerImageProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage1 { get { return (BitmapSource)GetValue(FingerImageProperty[1]); } set { SetValue(FingerImageProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage2 { get { return (BitmapSource)GetValue(FingerImageProperty[2]); } set { SetValue(FingerImageProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage3 { get { return (BitmapSource)GetValue(FingerImageProperty[3]); } set { SetValue(FingerImageProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage4 { get { return (BitmapSource)GetValue(FingerImageProperty[4]); } set { SetValue(FingerImageProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage5 { get { return (BitmapSource)GetValue(FingerImageProperty[5]); } set { SetValue(FingerImageProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage6 { get { return (BitmapSource)GetValue(FingerImageProperty[6]); } set { SetValue(FingerImageProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage7 { get { return (BitmapSource)GetValue(FingerImageProperty[7]); } set { SetValue(FingerImageProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage8 { get { return (BitmapSource)GetValue(FingerImageProperty[8]); } set { SetValue(FingerImageProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger image property
        /// </summary>
        public BitmapSource FingerImage9 { get { return (BitmapSource)GetValue(FingerImageProperty[9]); } set { SetValue(FingerImageProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<BitmapSource> FingersImages { get { return (ObservableCollection<BitmapSource>)GetValue(FingersImagesProperty); } set { SetValue(FingersImagesProperty, value); } } // set all of the finger image properties

        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage0 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[0]); } set { SetValue(TBXFingerImageProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage1 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[1]); } set { SetValue(TBXFingerImageProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage2 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[2]); } set { SetValue(TBXFingerImageProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage3 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[3]); } set { SetValue(TBXFingerImageProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage4 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[4]); } set { SetValue(TBXFingerImageProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage5 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[5]); } set { SetValue(TBXFingerImageProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage6 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[6]); } set { SetValue(TBXFingerImageProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage7 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[7]); } set { SetValue(TBXFingerImageProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage8 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[8]); } set { SetValue(TBXFingerImageProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger TBX image property
        /// </summary>
        public BitmapSource TBXFingerImage9 { get { return (BitmapSource)GetValue(TBXFingerImageProperty[9]); } set { SetValue(TBXFingerImageProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<BitmapSource> TBXFingersImages { get { return (ObservableCollection<BitmapSource>)GetValue(TBXFingersImagesProperty); } set { SetValue(TBXFingersImagesProperty, value); } } // set all of the finger TBX image properties

        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip0 { get { return (string)GetValue(FingerToolTipProperty[0]); } set { SetValue(FingerToolTipProperty[0], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip1 { get { return (string)GetValue(FingerToolTipProperty[1]); } set { SetValue(FingerToolTipProperty[1], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip2 { get { return (string)GetValue(FingerToolTipProperty[2]); } set { SetValue(FingerToolTipProperty[2], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip3 { get { return (string)GetValue(FingerToolTipProperty[3]); } set { SetValue(FingerToolTipProperty[3], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip4 { get { return (string)GetValue(FingerToolTipProperty[4]); } set { SetValue(FingerToolTipProperty[4], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip5 { get { return (string)GetValue(FingerToolTipProperty[5]); } set { SetValue(FingerToolTipProperty[5], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip6 { get { return (string)GetValue(FingerToolTipProperty[6]); } set { SetValue(FingerToolTipProperty[6], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip7 { get { return (string)GetValue(FingerToolTipProperty[7]); } set { SetValue(FingerToolTipProperty[7], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip8 { get { return (string)GetValue(FingerToolTipProperty[8]); } set { SetValue(FingerToolTipProperty[8], value); } }
        /// <summary>
        /// Convenience attribute for the finger tooltip property
        /// </summary>
        public string FingerToolTip9 { get { return (string)GetValue(FingerToolTipProperty[9]); } set { SetValue(FingerToolTipProperty[9], value); } }

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public ObservableCollection<string> FingersToolTip { get { return (ObservableCollection<string>)GetValue(FingersToolTipProperty); } set { SetValue(FingersToolTipProperty, value); } } // set all of the finger tooltip properties

        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public bool TBXEnabled { get { return (bool)GetValue(TBXEnabledProperty); } set { SetValue(TBXEnabledProperty, value); } }
        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public string FingersName { get { return (string)GetValue(FingersNameProperty); } set { SetValue(FingersNameProperty, value); } }
        /// <summary>
        /// Convenience property that passes info to the associated UI element
        /// </summary>
        public string TBXFingersName { get { return (string)GetValue(TBXFingersNameProperty); } set { SetValue(TBXFingersNameProperty, value); } }

        static Hands () {
            FingerAddedEvent = EventManager.RegisterRoutedEvent("FingerAdded", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<byte>), typeof(Hands));
            PreviewFingerAddedEvent = EventManager.RegisterRoutedEvent("PreviewFingerAdded", RoutingStrategy.Tunnel, typeof(RoutedPropertyChangedEventHandler<byte>), typeof(Hands));

            FingerRemovedEvent = EventManager.RegisterRoutedEvent("FingerRemoved", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<byte>), typeof(Hands));
            PreviewFingerRemovedEvent = EventManager.RegisterRoutedEvent("PreviewFingerRemoved", RoutingStrategy.Tunnel, typeof(RoutedPropertyChangedEventHandler<byte>), typeof(Hands));

            DropFileEvent = EventManager.RegisterRoutedEvent("DropFile", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<DropType>),typeof(Hands));

            TBXAddedEvent = EventManager.RegisterRoutedEvent("TBXAdded", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<byte>), typeof(Hands));
            TBXRemovedEvent = EventManager.RegisterRoutedEvent("TBXRemoved", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<byte>), typeof(Hands));

            Activated = new RoutedCommand("Activated", typeof(Hands));
            TBXActivated = new RoutedCommand("TBXActivated", typeof(Hands));

            // Makes the control pick up its template from the Hands style in the theme dictionary;
            // the named parts required by the code above live there.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Hands), new FrameworkPropertyMetadata(typeof(Hands)));

            TBXEnabledProperty = DependencyProperty.Register("TBXEnabled", typeof(bool), typeof(Hands));
            FingersNameProperty = DependencyProperty.Register("FingersName", typeof(string), typeof(Hands));
            TBXFingersNameProperty = DependencyProperty.Register("TBXFingersName", typeof(string), typeof(Hands));
            FingersProperty = DependencyProperty.Register("Fingers", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingersChanged)));
            FingerProperty = new List<DependencyProperty>(10);
            FingersVisibilityProperty = DependencyProperty.Register("FingersVisibility", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingersVisibilityChanged)));
            FingerVisibilityProperty = new List<DependencyProperty>(10);
            FingersEnableProperty = DependencyProperty.Register("FingersEnable", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingersEnableChanged)));
            FingerEnableProperty = new List<DependencyProperty>(10);
            FingersAllowDropProperty = DependencyProperty.Register("FingersAllowDrop", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingersAllowDropChanged)));
            FingerAllowDropProperty = new List<DependencyProperty>(10);
            FingersToolTipProperty = DependencyProperty.Register("FingersToolTip", typeof(ObservableCollection<string>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingersToolTipChanged)));
            FingerToolTipProperty = new List<DependencyProperty>(10);

            FingersImagesProperty = DependencyProperty.Register("FingersImages", typeof(ObservableCollection<BitmapSource>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingersImagesChanged)));
            FingerImageProperty = new List<DependencyProperty>(10);

            TBXFingersProperty = DependencyProperty.Register("TBXFingers", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTBXFingersChanged)));
            TBXFingerProperty = new List<DependencyProperty>(10);
            TBXFingersVisibilityProperty = DependencyProperty.Register("TBXFingersVisibility", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTBXFingersVisibilityChanged)));
            TBXFingerVisibilityProperty = new List<DependencyProperty>(10);
            TBXFingersEnableProperty = DependencyProperty.Register("TBXFingersEnable", typeof(ObservableCollection<byte>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTBXFingersEnableChanged)));
            TBXFingerEnableProperty = new List<DependencyProperty>(10);
            TBXFingersImagesProperty = DependencyProperty.Register("TBXFingersImages", typeof(ObservableCollection<BitmapSource>), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnTBXImagesChanged)));
            TBXFingerImageProperty = new List<DependencyProperty>(10);

            // loop to setup dependency properties
            for (byte i = 0; i < 10; i++) {
                FingerProperty.Insert(i, DependencyProperty.Register("Finger" + i, typeof(bool), typeof(Hands), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnFingerChanged))));
                FingerVisibilityProperty.Insert(i, DependencyProperty.Register("FingerVisibility" + i, typeof(Visibility), typeof(Hands), new FrameworkPropertyMetadata(Visibility.Visible)));
                // Enable flags default to true while placement and drop flags default to false, so
                // fingers start unplaced, visible, enabled and not accepting drops.
                FingerEnableProperty.Insert(i, DependencyProperty.Register("FingerEnable" + i, typeof(bool), typeof(Hands), new FrameworkPropertyMetadata(true)));
                FingerAllowDropProperty.Insert(i, DependencyProperty.Register("FingerAllowDrop" + i, typeof(bool), typeof(Hands), new FrameworkPropertyMetadata(false)));
                FingerToolTipProperty.Insert(i, DependencyProperty.Register("FingerToolTip" + i, typeof(string), typeof(Hands), new FrameworkPropertyMetadata(null)));
                FingerImageProperty.Insert(i, DependencyProperty.Register("FingerImg" + i, typeof(BitmapSource), typeof(Hands), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFingerImgChanged))));

                TBXFingerProperty.Insert(i, DependencyProperty.Register("TBXFinger" + i, typeof(bool), typeof(Hands), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnTBXFingerChanged))));
                TBXFingerVisibilityProperty.Insert(i, DependencyProperty.Register("TBXFingerVisibility" + i, typeof(Visibility), typeof(Hands), new FrameworkPropertyMetadata(Visibility.Visible)));
                TBXFingerEnableProperty.Insert(i, DependencyProperty.Register("TBXFingerEnable" + i, typeof(bool), typeof(Hands), new FrameworkPropertyMetadata(true)));
                TBXFingerImageProperty.Insert(i, DependencyProperty.Register("TBXFingerImg" + i, typeof(BitmapSource), typeof(Hands)));
            }
        }

        /// <summary>
        /// This is the reverse direction of OnFingerChanged: each id 0-9 present in the collection
        /// sets that finger's flag. Entries of 10 or more are ignored. The new value must not be
        /// null, because Contains and the handler subscription would throw.
        /// </summary>
        private static void OnFingersChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands) sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;
            
            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(FingerProperty[j], true);
                } else {
                    myHands.SetValue(FingerProperty[j], false);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.fingers_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.fingers_CollectionChanged);
        }

        /// <summary>
        /// Any add, remove or reset is handled by re-deriving all ten flags from the whole
        /// collection, so the action type in the event args does not matter.
        /// </summary>
        private void fingers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(FingerProperty[i], true);
                } else {
                    SetValue(FingerProperty[i], false);
                }
            }
        }

        /// <summary>
        /// This runs whenever one of the ten Finger flags changes. It rebuilds a new Fingers
        /// collection from all ten flags, so the bitfield and the individual flags stay in
        /// agreement. Example: if flags 1 and 4 are set, Fingers becomes {1, 4}.
        /// </summary>
        private static void OnFingerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = new ObservableCollection<byte>();
            for (byte i = 0; i < 10; i++) {
                if ((bool)myHands.GetValue(FingerProperty[i])) {
                    newFingers.Add(i);
                }
            }

            // Assigning the collection calls OnFingersChanged, which sets each flag again. Those
            // flags already hold these values, so no further change callbacks fire and the cycle
            // stops.
            myHands.Fingers = newFingers;
        }

        /// <summary>
        /// Ids in the collection are shown; every other finger is set to Hidden instead of
        /// Collapsed, so hiding a finger keeps its space in the layout. Unlike Fingers, there is no
        /// reverse callback, so setting FingerVisibilityN directly does not update this collection.
        /// </summary>
        private static void OnFingersVisibilityChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(FingerVisibilityProperty[j], Visibility.Visible);
                } else {
                    myHands.SetValue(FingerVisibilityProperty[j], Visibility.Hidden);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.fingersVisibility_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.fingersVisibility_CollectionChanged);
        }

        private void fingersVisibility_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(FingerVisibilityProperty[i], Visibility.Visible);
                } else {
                    SetValue(FingerVisibilityProperty[i], Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// Ids present in the collection are enabled and all others are disabled, so an empty
        /// collection disables every finger, even though each flag defaults to true. There is no
        /// reverse sync from the individual flags.
        /// </summary>
        private static void OnFingersEnableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(FingerEnableProperty[j], true);
                } else {
                    myHands.SetValue(FingerEnableProperty[j], false);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.fingersEnable_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.fingersEnable_CollectionChanged);
        }

        private void fingersEnable_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(FingerEnableProperty[i], true);
                } else {
                    SetValue(FingerEnableProperty[i], false);
                }
            }
        }

        /// <summary>
        /// Ids in the collection accept drops and all others are cleared. There is no reverse sync
        /// from the individual flags.
        /// </summary>
        private static void OnFingersAllowDropChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(FingerAllowDropProperty[j], true);
                } else {
                    myHands.SetValue(FingerAllowDropProperty[j], false);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.fingersAllowDrop_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.fingersAllowDrop_CollectionChanged);
        }

        private void fingersAllowDrop_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(FingerAllowDropProperty[i], true);
                } else {
                    SetValue(FingerAllowDropProperty[i], false);
                }
            }
        }

        /// <summary>
        /// The tooltip list is positional: entry j is finger j's tooltip. It must hold at least ten
        /// entries, or indexing throws ArgumentOutOfRangeException; entries beyond ten are ignored.
        /// </summary>
        private static void OnFingersToolTipChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<string> newFingers = (ObservableCollection<string>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                myHands.SetValue(FingerToolTipProperty[j], newFingers[j]);
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<string>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.fingersToolTip_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.fingersToolTip_CollectionChanged);
        }

        /// <summary>
        /// Any change copies all ten entries again, so removing an item that brings the list below
        /// ten throws.
        /// </summary>
        private void fingersToolTip_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<string> changedFingers = (ObservableCollection<string>)sender;
            for (byte i = 0; i < 10; i++) {
                SetValue(FingerToolTipProperty[i], changedFingers[i]);
            }
        }

        /// <summary>
        /// This mirrors OnFingersChanged for the text boxes, and OnTBXFingerChanged provides the
        /// reverse sync.
        /// </summary>
        private static void OnTBXFingersChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(TBXFingerProperty[j], true);
                } else {
                    myHands.SetValue(TBXFingerProperty[j], false);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.TBX_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.TBX_CollectionChanged);
        }

        private void TBX_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(TBXFingerProperty[i], true);
                } else {
                    SetValue(TBXFingerProperty[i], false);
                }
            }
        }

        /// <summary>
        /// The TBX flags are rebuilt into a new collection. Example: TBXFinger2 set alone gives
        /// TBXFingers {2}.
        /// </summary>
        private static void OnTBXFingerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = new ObservableCollection<byte>();
            for (byte i = 0; i < 10; i++) {
                if ((bool)myHands.GetValue(TBXFingerProperty[i])) {
                    newFingers.Add(i);
                }
            }

            myHands.TBXFingers = newFingers;
        }

        /// <summary>
        /// Ids not in the collection are Hidden, so their layout space is kept. There is no reverse
        /// sync.
        /// </summary>
        private static void OnTBXFingersVisibilityChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(TBXFingerVisibilityProperty[j], Visibility.Visible);
                } else {
                    myHands.SetValue(TBXFingerVisibilityProperty[j], Visibility.Hidden);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.tbxFingersVisibility_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.tbxFingersVisibility_CollectionChanged);
        }

        private void tbxFingersVisibility_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(TBXFingerVisibilityProperty[i], Visibility.Visible);
                } else {
                    SetValue(TBXFingerVisibilityProperty[i], Visibility.Hidden);
                }
            }
        }

        /// <summary>
        /// Ids absent from the collection are disabled, so an empty collection disables every text
        /// box.
        /// </summary>
        private static void OnTBXFingersEnableChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<byte> newFingers = (ObservableCollection<byte>)e.NewValue;

            // change each finger's properties
            for (byte j = 0; j < 10; j++) {
                if (newFingers.Contains(j)) {
                    myHands.SetValue(TBXFingerEnableProperty[j], true);
                } else {
                    myHands.SetValue(TBXFingerEnableProperty[j], false);
                }
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<byte>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.tbxFingersEnable_CollectionChanged);
            }

            // set new event handler
            newFingers.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.tbxFingersEnable_CollectionChanged);
        }

        private void tbxFingersEnable_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<byte> changedFingers = (ObservableCollection<byte>)sender;
            for (byte i = 0; i < 10; i++) {
                if (changedFingers.Contains(i)) {
                    SetValue(TBXFingerEnableProperty[i], true);
                } else {
                    SetValue(TBXFingerEnableProperty[i], false);
                }
            }
        }

        /// <summary>
        /// Like the tooltips, the image list is positional and must have at least ten entries. Each
        /// assignment calls OnFingerImgChanged, which writes to the template image.
        /// </summary>
        private static void OnFingersImagesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<BitmapSource> newImages = (ObservableCollection<BitmapSource>)e.NewValue;

            // change each finger's image
            for (byte j = 0; j < 10; j++) {
                myHands.SetValue(FingerImageProperty[j], newImages[j]);
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<BitmapSource>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.FingersImages_CollectionChanged);
            }

            // set new event handler
            newImages.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.FingersImages_CollectionChanged);
        }

        /// <summary>
        /// All ten images are copied again on every change. Assigning the same BitmapSource
        /// instance raises no property change, so only slots whose image actually changed update
        /// their template image.
        /// </summary>
        private void FingersImages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<BitmapSource> changedFingers = (ObservableCollection<BitmapSource>)sender;
            for (byte i = 0; i < 10; i++) {
                SetValue(FingerImageProperty[i], changedFingers[i]);
            }
        }

        /// <summary>
        /// Only finger images are pushed into the template this way. TBX images are registered
        /// without a callback, so the template has to bind to them itself.
        /// </summary>
        private static void OnFingerImgChanged (DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            myHands.ApplyTemplate();
            // The template must contain an Image named exactly like the property, "FingerImg0"
            // through "FingerImg9". ApplyTemplate is called first so that FindName can work even
            // before the control has been laid out; a missing element throws on the next line.
            Image imgFinger = (Image)myHands.Template.FindName(e.Property.Name, myHands);
            imgFinger.Source = (BitmapSource)e.NewValue;
        }

        /// <summary>
        /// The TBX image list is positional with at least ten entries. Setting these properties
        /// does not touch the template directly.
        /// </summary>
        private static void OnTBXImagesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            Hands myHands = (Hands)sender;
            ObservableCollection<BitmapSource> newImages = (ObservableCollection<BitmapSource>)e.NewValue;

            // change each finger's image
            for (byte j = 0; j < 10; j++) {
                myHands.SetValue(TBXFingerImageProperty[j], newImages[j]);
            }

            // remove old collection change event
            if (e.OldValue != null) {
                ((ObservableCollection<BitmapSource>)e.OldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(myHands.TBXFingersImages_CollectionChanged);
            }

            // set new event handler
            newImages.CollectionChanged += new NotifyCollectionChangedEventHandler(myHands.TBXFingersImages_CollectionChanged);
        }

        private void TBXFingersImages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            ObservableCollection<BitmapSource> changedFingers = (ObservableCollection<BitmapSource>)sender;
            for (byte i = 0; i < 10; i++) {
                SetValue(TBXFingerImageProperty[i], changedFingers[i]);
            }
        }

        /// <summary>
        /// The command bindings route the template buttons' Activated and TBXActivated commands to
        /// the handlers below. Registering this control as both drag source and drop target advisor
        /// lets one control both give and receive scans.
        /// </summary>
        public Hands() : base () {
            CommandBindings.Add(new CommandBinding(Activated, new ExecutedRoutedEventHandler(Activate)));
            CommandBindings.Add(new CommandBinding(TBXActivated, new ExecutedRoutedEventHandler(TBXActivate)));

            DragDropManager.SetDragSourceAdvisor(this, this);
            DragDropManager.SetDropTargetAdvisor(this, this);
        }

        public virtual void Activate(object sender, ExecutedRoutedEventArgs e) {
            ToggleButton button = (ToggleButton) e.OriginalSource;
            // The finger id comes from the second character of the button's Name, so toggle
            // buttons in the template must be named with a one-character prefix and then a single
            // digit 0-9. A longer or non-digit name makes Convert.ToByte throw here.
            byte fingerid = Convert.ToByte(button.Name.Substring(1, 1));

            // The old value is passed as 10, which lies outside the valid ids 0-9; handlers should
            // read NewValue for the finger id.
            RoutedPropertyChangedEventArgs<byte> args = new RoutedPropertyChangedEventArgs<byte>(10, fingerid);
            // This runs after the toggle has already changed Fingers, so a finger present in the
            // collection means it was just added and an absent one means it was just removed.
            if (Fingers.Contains(fingerid)) {
                args.RoutedEvent = Hands.PreviewFingerAddedEvent;

                RaiseEvent(args);

                if (!args.Handled) {
                    args.RoutedEvent = Hands.FingerAddedEvent;

                    RaiseEvent(args);
                } else {
                    // A handler that marks the preview event Handled vetoes the add; the button is
                    // unchecked to undo the toggle, and the bubbling FingerAdded event is not
                    // raised.
                    button.IsChecked = false;
                }
            } else {
                args.RoutedEvent = Hands.PreviewFingerRemovedEvent;

                // call event
                RaiseEvent(args);

                if (!args.Handled) {
                    args.RoutedEvent = Hands.FingerRemovedEvent;

                    RaiseEvent(args);
                } else {
                    // A vetoed removal re-checks the button so the finger shows as placed again;
                    // FingerRemoved is not raised.
                    button.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Text boxes have no preview event, so a text box toggle cannot be vetoed. The finger id
        /// is parsed from the button name in the same way as in Activate.
        /// </summary>
        public virtual void TBXActivate(object sender, ExecutedRoutedEventArgs e) {
            ToggleButton button = (ToggleButton)e.OriginalSource;
            byte fingerid = Convert.ToByte(button.Name.Substring(1, 1));

            RoutedPropertyChangedEventArgs<byte> args = new RoutedPropertyChangedEventArgs<byte>(10, fingerid);
            if (TBXFingers.Contains(fingerid)) {
                args.RoutedEvent = Hands.TBXAddedEvent;

                RaiseEvent(args);
            } else {
                args.RoutedEvent = Hands.TBXRemovedEvent;

                RaiseEvent(args);
            }
        }

        /// <summary>
        /// SourceUI and TargetUI share one backing field, because this control acts as both the
        /// drag source and the drop target.
        /// </summary>
        public UIElement SourceUI {
            get {
                return _sourceAndTargetElt;
            }
            set {
                _sourceAndTargetElt = value;
            }
        }

        /// <summary>
        /// Determine the valid effect of drag and drop operations
        /// </summary>
        public DragDropEffects SupportedEffects {
            get {
                return DragDropEffects.Move | DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Creates and returns a data object that represents the data that's being dragged
        /// </summary>
        /// <param name="draggedElt">The UI element that's being dragged</param>
        /// <returns>The data that represents what's being dragged</returns>
        public DataObject GetDataObject(UIElement draggedElt) {
            DataObject data = new DataObject();

            // The element is stored under "Visual" so that GetVisualFeedback can draw it while it
            // is being dragged.
            data.SetData("Visual", draggedElt);
            
            // if the dragged element is an image, set the images in datastream
            if (draggedElt is Image) {
                // The image is also put on the clipboard-format data so that other applications
                // can receive the scan. A Source that is not a BitmapSource becomes null here.
                data.SetImage(((Image)draggedElt).Source as BitmapSource);
            }

            return data;
        }

        /// <summary>
        /// Called when a drag-and-drop operation has completed.
        /// </summary>
        /// <param name="draggedElt">The visual element that is being dragged.</param>
        /// <param name="finalEffects">The effects of the drag-drop actions.</param>
        public void FinishDrag(UIElement draggedElt, DragDropEffects finalEffects) {
            // Only a Move takes the scan away from the finger, so only then is FingerRemoved
            // raised. A Copy leaves the finger as it was. No preview event is raised here, so this
            // removal cannot be vetoed.
            if ((finalEffects & DragDropEffects.Move) == DragDropEffects.Move) {
                // if move, remove the fingerprint and fire removed event
                string id = ((FrameworkElement)draggedElt).Name;
                // Dragged images are identified by the tenth character of their Name, so image
                // names need a nine-character prefix followed by one digit, matching the
                // "FingerImg" + i property names. Any other name length or layout throws or yields
                // the wrong finger.
                byte fingerid = Convert.ToByte(id.Substring(9, 1));

                RoutedPropertyChangedEventArgs<byte> args = new RoutedPropertyChangedEventArgs<byte>(10, fingerid);
                args.RoutedEvent = FingerRemovedEvent;

                RaiseEvent(args);
            }
        }

        /// <summary>
        /// Returns whether the given visual can be dragged, given its current state.
        /// </summary>
        public bool IsDraggable(UIElement dragElt) {
            // Only images, meaning the scans, can start a drag; buttons and text boxes cannot.
            return dragElt is Image;
        }

        /// <summary>
        /// The UI element this property is attached to.
        /// </summary>
        public UIElement TargetUI {
            get {
                return _sourceAndTargetElt;
            }
            set {
                _sourceAndTargetElt = value;
            }
        }

        /// <summary>
        /// Determines whether the dragged object can be dropped.
        /// </summary>
        /// <param name="obj">The dragged object from the drag data.</param>
        /// <returns></returns>
        public bool IsValidDataObject(IDataObject obj) {
            // Determine whether the user is dragging a file or a button
            if (obj.GetDataPresent("AppLaunchDnD") || obj.GetDataPresent(DataFormats.FileDrop)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the visual shown during drag-and-drop
        /// </summary>
        /// <param name="obj">Dragged object from the drag data</param>
        /// <returns></returns>
        public UIElement GetVisualFeedback(IDataObject obj) {
            Rectangle rect = new Rectangle();

            // Without "Visual" data, such as an external file drag, an empty rectangle is returned
            // and no preview is drawn.
            if (obj.GetDataPresent("Visual")) {
                UIElement data = obj.GetData("Visual") as UIElement;
                rect.Width = data.DesiredSize.Width;
                rect.Height = data.DesiredSize.Height;

                rect.Fill = new VisualBrush(data as Visual);
                rect.Opacity = 1;

                // Without this, the feedback rectangle would itself be hit-tested under the mouse
                // and would hide the real drop target.
                rect.IsHitTestVisible = false; // necessary to avoid problems during dragover
            }
            return rect;
        }

        /// <summary>
        /// This function is called when an object is released over the control.
        /// We find the finger under the drop point and raise the drop file event for it.
        /// </summary>
        /// <param name="obj">Dragged object from the drag data</param>
        /// <param name="dropPoint">The drop point</param>
        public bool OnDropCompleted(IDataObject obj, Point dropPoint) {
            // The drop point is hit-tested against this control's visual tree to find the finger
            // under the cursor.
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, dropPoint);

            if (hitResult != null && hitResult.VisualHit != null) {
                string id;
                if (hitResult.VisualHit is Image) {
                    // An Image hit is inside a named parent container, and that parent's Name
                    // carries the finger id. Any other visual is taken to be part of a templated
                    // control whose TemplatedParent carries the id. A visual that has neither
                    // throws a NullReferenceException.
                    id = ((FrameworkElement)((FrameworkElement)hitResult.VisualHit).Parent).Name;
                } else {
                    id = ((FrameworkElement)((FrameworkElement)hitResult.VisualHit).TemplatedParent).Name;
                }
                DropType drop;
                // As in Activate, the finger id is the second character of the container's name,
                // so the names of drop targets must follow the same one-letter-then-digit pattern.
                drop.sender = Convert.ToByte(id.Substring(1, 1));
                drop.data = obj;

                // DropType is passed as both the old and the new value because there is no
                // previous state; either one carries the finger id and the data.
                RoutedPropertyChangedEventArgs<DropType> args = new RoutedPropertyChangedEventArgs<DropType>(drop, drop);
                args.RoutedEvent = DropFileEvent;

                RaiseEvent(args);

                // The drop only counts as accepted when a DropFile handler marks the event
                // Handled; unhandled drops report failure to the drag-drop manager.
                return args.Handled;
            }
            return false;
        }

        /// <summary>
        /// Gets the UI element that should be dragged.
        /// </summary>
        /// <param name="element">topContainer which was returned by GetTopContainer</param>
        /// <param name="mouse">mouse position relative to topContainer</param>
        /// <returns></returns>
        public UIElement GetElementToDrag(UIElement element, Point mouse) {
            // The deepest visual under the mouse is returned, so IsDraggable receives the Image
            // itself rather than its container.
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, mouse);

            if (hitResult != null && hitResult.VisualHit != null) {
                return (UIElement)hitResult.VisualHit;
            }
            return element;
        }

        /// <summary>
        /// Returns whether the drag-drop framework should apply mouse-offset to the visual feedback, if the drop target specifies one.
        /// </summary>
        public bool ApplyMouseOffset {
            // False means the feedback visual is not shifted by the mouse offset inside the
            // dragged element.
            get {
                return false;
            }
        }

        /// <summary>
        /// Returns the top-level object that represents the whole UI.  This object will be queried for nearby 
        /// scrollable panels for auto-scrolling.
        /// </summary>
        /// <returns>The top-level UI object</returns>
        public UIElement GetTopContainer() {
            // This control is its own top container, so auto-scroll and hit-testing stay within
            // it.
            return this;
        }
    }
}
