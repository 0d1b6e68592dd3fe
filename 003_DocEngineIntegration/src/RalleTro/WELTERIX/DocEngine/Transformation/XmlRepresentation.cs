namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    /// <summary>
    /// Распознанный документ: форма по КНД, версия формата, имя файла и его содержимое
    /// </summary>
    public class XmlRepresentation
    {
        public string Knd { get; set; }

        public string FormatVersion { get; set; }

        public string FileName { get; set; }

        public byte[] Content { get; set; }
    }
}
