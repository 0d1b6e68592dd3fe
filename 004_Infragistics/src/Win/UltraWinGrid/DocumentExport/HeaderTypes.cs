namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
	/// <summary>
	/// Summary description for HeaderTypes.
	/// </summary>
	public enum HeaderTypes
	{
		/// <summary>
		/// Indicates that band headers should be exported.
		/// </summary>
		BandHeader,
		/// <summary>
		/// Indicates that group-by row headers should be exported.
		/// </summary>
		GroupHeader,
		/// <summary>
		/// Indicates that column headers should be exported.
		/// </summary>
		ColumnHeader
	}
}
