using System.Collections.Generic;
using Xunit;

namespace enroll.Tests {
    public class EnrollTests {
        [Fact]
        public void FingerToAnsiMapsTheDialogsFingersToAnsi381Positions() {
            Assert.Equal(1, Tools.FingerToAnsi(0));   // right thumb
            Assert.Equal(5, Tools.FingerToAnsi(4));   // right little finger
            Assert.Equal(6, Tools.FingerToAnsi(5));   // left thumb
            Assert.Equal(10, Tools.FingerToAnsi(9));  // left little finger
        }

        /// <summary>
        /// Every key that EnrollmentDlg and the start ask for has a text, and each string.Format call
        /// on it accepts its values and shows every one of them.
        /// </summary>
        [Fact]
        public void EveryKeyHasATextThatItsFormatCallFills() {
            Dictionary<string, int> values = new Dictionary<string, int> {
                { "Toohigh", 0 }, { "Toolow", 0 }, { "Tooleft", 0 }, { "Tooright", 0 }, { "Toofastmovement", 0 },
                { "Tooshortswipe", 0 }, { "Liftfinger", 0 }, { "Tooskewed", 0 }, { "Initialization", 0 },
                { "BioDisPol", 0 }, { "BioDisPol2", 3 }, { "put", 0 }, { "swipe", 0 }, { "processing", 0 },
                { "badswipe", 0 }, { "capturefail", 2 }, { "commit", 0 }, { "enrolledfinger", 0 },
                { "enrolledfingererr", 2 }, { "usage", 0 }, { "opensessionfail", 2 }, { "enrolled", 0 },
            };
            foreach (KeyValuePair<string, int> key in values) {
                string text = InfraTools.GetString(key.Key);
                Assert.False(string.IsNullOrWhiteSpace(text), key.Key + " has no text");
                object[] args = new object[key.Value];
                for (int i = 0; i < key.Value; i++) {
                    args[i] = 0xABC0u + (uint)i;
                }
                string shown = string.Format(text, args);
                for (int i = 0; i < key.Value; i++) {
                    Assert.True(shown.Contains((0xABC0 + i).ToString()) || shown.Contains((0xABC0 + i).ToString("X8")), key.Key + " shows no value " + i);
                }
            }
        }
    }
}
