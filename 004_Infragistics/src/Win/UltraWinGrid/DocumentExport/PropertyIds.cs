/*
 * Numbers export settings from 1 upward, so UseFileBuffer is 8 and the default value 0 matches no
 * member.
 */
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;

namespace Infragistics.Win.UltraWinGrid.DocumentExport
{
    public enum PropertyIds
    {
        AutoSize = 1,
        FileBuffer,
        ImageCompressorType,
        ImageTransparentMapColor,
        Margins,
        TargetPaperOrientation,
        TargetPaperSize,
        UseFileBuffer
    }
}
