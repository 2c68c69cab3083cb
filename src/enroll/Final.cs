/*
 * Shows the closing window with a caller-given title; its link opens further information in the
 * browser, and Finish shuts the whole application down.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace enroll {
    public partial class Final : Window {
        private string _title;

        public Final(string title) {
            _title = title;
            base.Title = title;
            InitializeComponent();
        }

        public new string Title {
            get { return _title; }
        }

        /// <summary>
        /// A failure to start the browser is shown as a message, and the event is marked handled
        /// either way.
        /// </summary>
        private void OnNavigate(object sender, RoutedEventArgs e) {
            try {
                Process.Start("http://www.vendor.example/learnmoreW7");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
            e.Handled = true;
        }

        private void OnClose(object sender, RoutedEventArgs e) {
            Application.Current.Shutdown();
        }
    }
}
