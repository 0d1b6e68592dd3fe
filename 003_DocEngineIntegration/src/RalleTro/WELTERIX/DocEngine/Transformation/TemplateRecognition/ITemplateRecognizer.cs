using System.Collections.Generic;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace RalleTro.WELTERIX.DocEngine.Transformation.TemplateRecognition
{
    public interface ITemplateRecognizer
    {
        /// <summary>
        /// Возвращает импортеры распознанных форматов, лучший первым; пусто, если формат не распознан
        /// </summary>
        IEnumerable<FileImporterBase> RecognizeMulti(string fileName, byte[] content, IProcessProgress progress);
    }
}
