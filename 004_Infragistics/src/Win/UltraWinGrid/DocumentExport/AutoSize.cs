namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public enum AutoSize
    {
        /// <summary>
        /// AutoSize is disabled.
        /// </summary>
        None,
        /// <summary>
        /// Sizes the columns the their widest cell's content.
        /// </summary>
        SizeColumnsToContent,
        /// <summary>
        /// Sizes the rows to their height's content.
        /// </summary>
        SizeRowsToContent,
        /// <summary>
        /// Sizes the columns to their widest cell's content and 
        /// sizes the rows to their height's content.
        /// (SizeColumnsToContent & SizeRowsToContent combine)
        /// </summary>
        SizeColumnsAndRowsToContent
    }
}
