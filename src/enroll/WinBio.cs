/*
 * The calls of the Windows Biometric Framework (winbio.dll) that the program makes. Each returns
 * its HRESULT as an unsigned code; 0 is success.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace enroll {
    public static class WinBio {
        public const uint WINBIO_TYPE_FINGERPRINT = 8;
        public const uint WINBIO_POOL_SYSTEM = 1;
        public const uint WINBIO_FLAG_DEFAULT = 0;
        /// <summary>
        /// The default database, passed where a database GUID pointer is expected.
        /// </summary>
        public static readonly IntPtr WINBIO_DB_DEFAULT = new IntPtr(1);

        private const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200u;
        private const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000u;

        /// <summary>
        /// A 32-bit identity type followed by a 72-byte union, 76 bytes in all; the program reads
        /// none of it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 76)]
        public struct WINBIO_IDENTITY {
            public uint Type;
        }

        [DllImport("winbio.dll")]
        public static extern uint WinBioOpenSession(uint Factor, uint PoolType, uint Flags, IntPtr UnitArray, UIntPtr UnitCount, IntPtr DatabaseId, out uint SessionHandle);

        [DllImport("winbio.dll")]
        public static extern uint WinBioCloseSession(uint SessionHandle);

        [DllImport("winbio.dll")]
        public static extern uint WinBioEnrollBegin(uint SessionHandle, byte SubFactor, uint UnitId);

        [DllImport("winbio.dll")]
        public static extern uint WinBioEnrollCapture(uint SessionHandle, out uint RejectDetail);

        [DllImport("winbio.dll")]
        public static extern uint WinBioEnrollCommit(uint SessionHandle, out WINBIO_IDENTITY Identity, out byte IsNewTemplate);

        [DllImport("winbio.dll")]
        public static extern uint WinBioEnrollDiscard(uint SessionHandle);

        [DllImport("winbio.dll")]
        public static extern uint WinBioCancel(uint SessionHandle);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "FormatMessageW")]
        private static extern uint FormatMessageW(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, uint nSize, IntPtr Arguments);

        /// <summary>
        /// The system's text for a code, or an empty text when the system has none.
        /// </summary>
        public static string FormatMessage(uint hr) {
            StringBuilder text = new StringBuilder(1024);
            uint length = FormatMessageW(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, hr, 0, text, (uint)text.Capacity, IntPtr.Zero);
            return text.ToString(0, (int)length).Trim();
        }
    }
}
