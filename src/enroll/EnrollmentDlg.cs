/*
 * Runs one fingerprint enrollment on a background worker while the window shows its progress.
 * Loading the window starts DoEnrollment with the chosen finger. DoEnrollment begins enrollment on
 * the given unit, repeats captures until the service stops asking for more data, then commits or
 * discards the template. Each step is sent through ReportProgress as a state number and a message,
 * which the UI-thread handler turns into an icon, message text and a bar width. Closing the window
 * while the worker runs cancels the session, the worker finishing closes the window, and the
 * caller reads Success afterwards.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace enroll {
    public partial class EnrollmentDlg : Window, INotifyPropertyChanged {
        /// <summary>
        /// Result codes compared against the values the WinBio calls in DoEnrollment return; any
        /// other non-zero code is treated as a failure.
        /// </summary>
        private const uint E_ACCESSDENIED = 0x80070005u;
        private const uint WINBIO_E_BAD_CAPTURE = 0x80098008u;
        private const uint WINBIO_E_CANCELED = 0x80098004u;
        private const uint WINBIO_E_DUPLICATE_TEMPLATE = 0x8009802Bu;
        private const uint WINBIO_I_MORE_DATA = 0x00090001u;
        private const uint BAD_SWIPE = 0x80FBFBDAu;

        private int _finger;
        private uint _unitId;
        private bool _areaSensor;
        private bool _success;
        /// <summary>
        /// Session handle used by every WinBio call here; this class never assigns it, so the
        /// caller must set it before the window loads and the worker starts.
        /// </summary>
        public uint mhSession;
        /// <summary>
        /// Percentage of the bar filled, from 0 to 100, summed on the UI thread from each report's
        /// ProgressPercentage.
        /// </summary>
        private int _progress;
        private Visibility[] _visibility;
        private Visibility _rhand;
        private Visibility _lhand;
        /// <summary>
        /// Reject detail of the latest capture, filled by WinBioEnrollCapture or CaptureCallback
        /// and read to choose the reject message.
        /// </summary>
        private uint _rejectDetail;
        private int _operationStatus;
        private BackgroundWorker _backgroundWorker;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (PropertyChanged != null) {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Converts the percentage to pixels of the bar's current width, e.g. 30% of a 200-pixel
        /// bar gives 60; the SizeChanged handler re-raises it so the filled rectangle follows
        /// resizing.
        /// </summary>
        public int Progress {
            get { return (int)(_progress / 100d * _progressBar.ActualWidth); }
        }

        public int Finger {
            get { return _finger; }
            set { _finger = value; }
        }

        public bool Success {
            get { return _success; }
        }

        public Visibility[] FingerVisible {
            get { return _visibility; }
            set { _visibility = value; }
        }

        public Visibility RHandVis {
            get { return _rhand; }
            set { _rhand = value; }
        }

        public Visibility LHandVis {
            get { return _lhand; }
            set { _lhand = value; }
        }

        /// <summary>
        /// Finger must be 0 to 9 because it indexes the ten-entry visibility array; indices above 4
        /// show the left-hand grid, the others the right-hand one, and only the chosen finger's
        /// marker is visible.
        /// </summary>
        public EnrollmentDlg(int finger, uint unitId, bool boAreaSensor) {
            _unitId = unitId;
            _areaSensor = boAreaSensor;
            _finger = finger;
            _success = false;
            _visibility = new Visibility[10];
            for (int i = 0; i < 10; i++) {
                _visibility[i] = Visibility.Hidden;
            }
            _visibility[finger] = Visibility.Visible;
            if (finger > 4) {
                _rhand = Visibility.Hidden;
                _lhand = Visibility.Visible;
            } else {
                _lhand = Visibility.Hidden;
                _rhand = Visibility.Visible;
            }
            InitializeComponent();
            _progressBar.SizeChanged += (obj, args) => OnPropertyChanged(new PropertyChangedEventArgs("Progress"));
            // The worker reports progress so that each step's state reaches the UI thread through
            // ProgressChanged.
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += DoEnrollment;
            _backgroundWorker.RunWorkerCompleted += OnComplete;
            _backgroundWorker.ProgressChanged += _backgroundWorker_ProgressChanged;
            _backgroundWorker.WorkerReportsProgress = true;
        }

        /// <summary>
        /// Hides every feedback icon, then shows only the one for the state: 0, 2 and 4 share one
        /// icon, 1 is the place or swipe prompt chosen by sensor type, 3 a rejected capture and 11
        /// the lift-finger hint. Any unlisted state gets the same icon as state 1 on a swipe
        /// sensor.
        /// </summary>
        private void ProgressToIcon(int state) {
            _feedback0.Visibility = Visibility.Hidden;
            _feedback0b.Visibility = Visibility.Hidden;
            _feedback1.Visibility = Visibility.Hidden;
            _feedback2.Visibility = Visibility.Hidden;
            _feedback3.Visibility = Visibility.Hidden;
            _feedback4.Visibility = Visibility.Hidden;
            _feedback5.Visibility = Visibility.Hidden;
            _feedback6.Visibility = Visibility.Hidden;
            _feedback11.Visibility = Visibility.Hidden;
            switch (state) {
            case 0:
                _feedback5.Visibility = Visibility.Visible;
                break;
            case 1:
                if (_areaSensor) {
                    _feedback0b.Visibility = Visibility.Visible;
                } else {
                    _feedback0.Visibility = Visibility.Visible;
                }
                break;
            case 2:
                _feedback5.Visibility = Visibility.Visible;
                break;
            case 3:
                _feedback6.Visibility = Visibility.Visible;
                break;
            case 4:
                _feedback5.Visibility = Visibility.Visible;
                break;
            case 5:
                _feedback4.Visibility = Visibility.Visible;
                break;
            case 11:
                _feedback11.Visibility = Visibility.Visible;
                break;
            default:
                _feedback0.Visibility = Visibility.Visible;
                break;
            }
        }

        /// <summary>
        /// Turns a capture's reject detail into a localized message; codes without a case,
        /// including 0, get the skewed-finger text.
        /// </summary>
        private string RejectDetailToMessage(ulong rejectDetail) {
            switch (rejectDetail) {
            case 1:
                return InfraTools.GetString("Toohigh");
            case 2:
                return InfraTools.GetString("Toolow");
            case 3:
                return InfraTools.GetString("Tooleft");
            case 4:
                return InfraTools.GetString("Tooright");
            case 5:
                return InfraTools.GetString("Toofastmovement");
            case 9:
                return InfraTools.GetString("Tooshortswipe");
            case 11:
                return InfraTools.GetString("Liftfinger");
            default:
                return InfraTools.GetString("Tooskewed");
            }
        }

        private void DoEnrollment(object sender, DoWorkEventArgs e) {
            try {
                BackgroundWorker worker = (BackgroundWorker)sender;
                Thread.CurrentThread.Priority = ThreadPriority.Highest;
                int finger = (int)e.Argument;
                // A zero percentage leaves the bar unchanged, so reports like this one only switch
                // the icon and message.
                worker.ReportProgress(0, new ProgressState(0, InfraTools.GetString("Initialization")));
                uint hr = WinBio.WinBioEnrollBegin(mhSession, Tools.FingerToAnsi((byte)finger), _unitId);
                // A failed begin returns without a discard, because no enrollment was started;
                // access denied gets its own policy message, and other codes show the unit, the
                // system text and the code.
                if (hr != 0u) {
                    if (hr == E_ACCESSDENIED) {
                        MessageBox.Show(InfraTools.GetString("BioDisPol"));
                    } else {
                        MessageBox.Show(string.Format(InfraTools.GetString("BioDisPol2"), _unitId, WinBio.FormatMessage(hr), hr));
                    }
                    return;
                }

                bool canceled = false;
                // The worker's own tally of the percentages it has reported, because _progress is
                // only summed on the UI thread once queued reports are handled.
                int reported = 0;
                // Each pass prompts, blocks in WinBioEnrollCapture until a sample arrives or the
                // session is canceled, then sorts the result. Rejected samples and requests for
                // more data loop again, while cancel, success or any other code leave the loop.
                while (true) {
                    worker.ReportProgress(0, new ProgressState(1, _areaSensor ? InfraTools.GetString("put") : InfraTools.GetString("swipe")));
                    hr = WinBio.WinBioEnrollCapture(mhSession, out _rejectDetail);
                    worker.ReportProgress(0, new ProgressState(2, InfraTools.GetString("processing")));
                    if (hr == WINBIO_E_BAD_CAPTURE) {
                        // Only an area sensor with reject detail 11 shows the lift hint, held for
                        // 2.5 seconds instead of 0.5 so the user can read it.
                        bool liftFinger = _areaSensor && _rejectDetail == 11u;
                        worker.ReportProgress(0, new ProgressState(liftFinger ? 11 : 3, RejectDetailToMessage(_rejectDetail)));
                        Thread.Sleep(liftFinger ? 2500 : 500);
                    } else if (hr == BAD_SWIPE) {
                        worker.ReportProgress(0, new ProgressState(3, InfraTools.GetString("badswipe")));
                        Thread.Sleep(500);
                    } else if (hr == WINBIO_E_CANCELED) {
                        canceled = true;
                        break;
                    } else if (hr == WINBIO_I_MORE_DATA) {
                        // Advances the bar by 30% of what remains: from 0 it adds 30, and from 30
                        // it adds 21.
                        int step = (int)((100 - reported) * 0.3);
                        reported += step;
                        worker.ReportProgress(step, new ProgressState(4, InfraTools.GetString("processing")));
                        Thread.Sleep(500);
                    } else {
                        break;
                    }
                }

                // A non-zero code that is not a cancel is reported and then marked canceled, so
                // the partial enrollment is discarded below.
                if (hr != 0u && !canceled) {
                    canceled = true;
                    MessageBox.Show(string.Format(InfraTools.GetString("capturefail"), WinBio.FormatMessage(hr), hr));
                }

                if (!canceled) {
                    // Reports whatever is left so the bar ends at 100 while the template is
                    // committed.
                    worker.ReportProgress(100 - reported, new ProgressState(4, InfraTools.GetString("commit")));
                    WinBio.WINBIO_IDENTITY identity;
                    byte isNewTemplate;
                    hr = WinBio.WinBioEnrollCommit(mhSession, out identity, out isNewTemplate);
                    // A canceled commit and other errors discard the pending template, while a
                    // duplicate only shows a message; Success is set only on a clean commit, for
                    // the caller to read after the window closes.
                    if (hr == WINBIO_E_CANCELED) {
                        WinBio.WinBioEnrollDiscard(mhSession);
                    } else if (hr == WINBIO_E_DUPLICATE_TEMPLATE) {
                        MessageBox.Show(InfraTools.GetString("enrolledfinger"));
                    } else if (hr != 0u) {
                        MessageBox.Show(string.Format(InfraTools.GetString("enrolledfingererr"), WinBio.FormatMessage(hr), hr));
                        WinBio.WinBioEnrollDiscard(mhSession);
                    } else {
                        _success = true;
                    }
                } else {
                    WinBio.WinBioEnrollDiscard(mhSession);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stores the reject detail and operation status in the fields shared with DoEnrollment and
        /// returns 0.
        /// </summary>
        public int CaptureCallback([In] IntPtr EnrollCallbackContext, int OperationStatus, uint RejectDetail) {
            _rejectDetail = RejectDetail;
            _operationStatus = OperationStatus;
            return 0;
        }

        /// <summary>
        /// Runs after DoEnrollment returns by any path, so the dialog closes whenever the attempt
        /// ends.
        /// </summary>
        private void OnComplete(object sender, RunWorkerCompletedEventArgs e) {
            Close();
        }

        private void _backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            // Runs on the UI thread: adds the step's percentage, refreshes the bound bar width,
            // then shows the state's icon and message.
            _progress += e.ProgressPercentage;
            OnPropertyChanged(new PropertyChangedEventArgs("Progress"));
            ProgressState state = (ProgressState)e.UserState;
            ProgressToIcon(state.icon);
            _message.Text = state.text;
        }

        private void OnCancel(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Cancelling the session makes a pending capture return WINBIO_E_CANCELED, so the loop
        /// exits and the enrollment is discarded.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e) {
            if (_backgroundWorker.IsBusy) {
                WinBio.WinBioCancel(mhSession);
            }
        }

        /// <summary>
        /// Resets the bar and starts the worker with the chosen finger, which DoEnrollment reads
        /// from e.Argument.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            _progress = 0;
            _backgroundWorker.RunWorkerAsync(_finger);
        }

        private void OnUnload(object sender, RoutedEventArgs e) {
            if (_backgroundWorker.IsBusy) {
                WinBio.WinBioCancel(mhSession);
            }
        }

        /// <summary>
        /// Carries a feedback state number for ProgressToIcon and the message text from the worker
        /// to the UI thread.
        /// </summary>
        private class ProgressState {
            public int icon;
            public string text;
            public ProgressState(int iconIn, string textIn) {
                icon = iconIn;
                text = textIn;
            }
        }
    }
}
