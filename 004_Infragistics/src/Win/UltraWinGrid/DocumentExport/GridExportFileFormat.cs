using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public enum GridExportFileFormat
    {
        /// <summary>
        /// Portable Document Format
        /// </summary>
        PDF,
        /// <summary>
        /// XML Paper Specification
        /// </summary>
        XPS,
    }
}
