/*
 * One window with a Hands control: fingers 1 and 6 placed, every finger a drop target, the TBX
 * toggles on, and each event the control raises written into the log below it.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ControlCenter;

namespace HandsExample {
    public partial class MainWindow : Window {
        public MainWindow() {
            InitializeComponent();
            MyHands.Fingers = new ObservableCollection<byte> { 1, 6 };
            MyHands.FingersAllowDrop = new ObservableCollection<byte> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            MyHands.FingerAdded += (sender, e) => Write("FingerAdded " + e.NewValue);
            MyHands.FingerRemoved += (sender, e) => Write("FingerRemoved " + e.NewValue);
            MyHands.TBXAdded += (sender, e) => Write("TBXAdded " + e.NewValue);
            MyHands.TBXRemoved += (sender, e) => Write("TBXRemoved " + e.NewValue);
            MyHands.DropFile += (sender, e) => {
                string[] files = e.NewValue.data.GetData(DataFormats.FileDrop) as string[] ?? new string[0];
                Write("DropFile " + e.NewValue.sender + ": " + string.Join(", ", files));
                e.Handled = true;
            };
        }

        private void Write(string line) {
            Log.Text += line + "\n";
        }
    }
}
