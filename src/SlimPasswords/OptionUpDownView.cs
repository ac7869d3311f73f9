/*
 * Base for up-down option rows that supplies the cached decrement and increment images and passes
 * the value, range and patterns straight through.
 */
using AlneNex.Windows.Forms.Mobile;

namespace AlneNex.SlimPasswords {
    internal abstract class OptionUpDownView : UpDownView {
        public OptionUpDownView(int value, int minValue, int maxValue, string textPattern, string zeroPattern)
            : base(ImageCache.DecrementImages, ImageCache.IncrementImages, value, minValue, maxValue, textPattern, zeroPattern) {
        }
    }
}
