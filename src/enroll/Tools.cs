namespace enroll {
    public static class Tools {
        /// <summary>
        /// Turns the dialog's finger number (0-4 right thumb to little finger, 5-9 left thumb to
        /// little finger) into the ANSI 381 finger position that WinBio takes as the sub-factor
        /// (1-5 right, 6-10 left).
        /// </summary>
        public static byte FingerToAnsi(byte finger) {
            return (byte)(finger + 1);
        }
    }
}
