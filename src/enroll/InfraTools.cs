using System.Resources;

namespace enroll {
    public static class InfraTools {
        private static readonly ResourceManager Strings = new ResourceManager("enroll.Strings", typeof(InfraTools).Assembly);

        /// <summary>
        /// The text for a key of the program's string table (Strings.resx).
        /// </summary>
        public static string GetString(string key) {
            return Strings.GetString(key);
        }
    }
}
