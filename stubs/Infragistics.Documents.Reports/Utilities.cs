/*
 * Stand-in for Infragistics.Win.UltraWinGrid.DocumentExport.Utilities of the outside report
 * library: the pixel to point conversion the layout code uses (96 pixels and 72 points an inch).
 */
namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public static class Utilities
    {
        public static float PixelsToPoints(int pixels, bool isHorizontal)
        {
            return pixels * 72f / 96f;
        }
    }
}
