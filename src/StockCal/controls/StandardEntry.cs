/*
 * Entry with plain, non-bindable border, corner and padding properties; nothing here draws them.
 */
using Xamarin.Forms;

namespace StockCal.controls
{
    public class StandardEntry : Entry
    {
        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }
        public int CornerRadius { get; set; }
        public Thickness Padding { get; set; }
    }
}
