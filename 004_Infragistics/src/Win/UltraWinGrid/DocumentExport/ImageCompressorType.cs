namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
	public enum ImageCompressorType
	{
        /// <summary>
        /// The flat type which provides good overall compression but is CPU intensive
        /// </summary>
		Flate,
        /// <summary>
        /// The JPEG type which provides medium compression but can lose color
        /// </summary>
		JPEG,

	}
}
