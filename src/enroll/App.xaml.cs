/*
 * The start: enroll FINGER UNIT area|swipe. Opens a WinBio session for fingerprints on the system
 * pool, runs EnrollmentDlg on it, closes it, and on success shows Final until it is finished or
 * closed.
 */
using System;
using System.Windows;

namespace enroll {
    public partial class App : Application {
        private void OnStartup(object sender, StartupEventArgs e) {
            int finger;
            uint unitId;
            if (e.Args.Length != 3 || !int.TryParse(e.Args[0], out finger) || finger < 0 || finger > 9
                || !uint.TryParse(e.Args[1], out unitId) || (e.Args[2] != "area" && e.Args[2] != "swipe")) {
                MessageBox.Show(InfraTools.GetString("usage"));
                Shutdown();
                return;
            }

            uint session;
            uint hr = WinBio.WinBioOpenSession(WinBio.WINBIO_TYPE_FINGERPRINT, WinBio.WINBIO_POOL_SYSTEM, WinBio.WINBIO_FLAG_DEFAULT, IntPtr.Zero, UIntPtr.Zero, WinBio.WINBIO_DB_DEFAULT, out session);
            if (hr != 0u) {
                MessageBox.Show(string.Format(InfraTools.GetString("opensessionfail"), WinBio.FormatMessage(hr), hr));
                Shutdown();
                return;
            }

            EnrollmentDlg dialog = new EnrollmentDlg(finger, unitId, e.Args[2] == "area");
            dialog.mhSession = session;
            dialog.ShowDialog();
            WinBio.WinBioCloseSession(session);
            if (!dialog.Success) {
                Shutdown();
                return;
            }

            Final final = new Final(InfraTools.GetString("enrolled"));
            final.Closed += (obj, args) => Shutdown();
            final.Show();
        }
    }
}
