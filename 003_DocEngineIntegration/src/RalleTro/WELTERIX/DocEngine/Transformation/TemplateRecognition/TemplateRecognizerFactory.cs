/*
 * Singleton entry point for template recognition; each GetProvider call builds a new
 * XmlTemplateRecognizer.
 */
namespace RalleTro.WELTERIX.DocEngine.Transformation.TemplateRecognition
{
    public class TemplateRecognizerFactory
    {
        private static readonly TemplateRecognizerFactory _instance = new TemplateRecognizerFactory();

        public static TemplateRecognizerFactory Instance
        {
            get { return _instance; }
        }

        public ITemplateRecognizer GetProvider()
        {
            // Recognizers hold no state, so callers share nothing.
            return new XmlTemplateRecognizer();
        }
    }
}
