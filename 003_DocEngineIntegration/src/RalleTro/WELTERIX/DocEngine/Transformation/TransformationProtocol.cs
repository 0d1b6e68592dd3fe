/*
 * Collects transformation errors and derives the status from them instead of storing it.
 */
using System.Collections.Generic;

namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    /// <summary>
    /// Протокол импорта или экспорта: ошибки, возникшие при преобразовании
    /// </summary>
    public class TransformationProtocol
    {
        private readonly List<TransformationMessage> _errors = new List<TransformationMessage>();

        public TransformationStatus Status
        {
            // Any recorded message turns the status to Errors; for example, one ReportError call
            // during PDF export yields Errors.
            get { return _errors.Count > 0 ? TransformationStatus.Errors : TransformationStatus.Success; }
        }

        public List<TransformationMessage> Errors
        {
            get { return _errors; }
        }
    }
}
