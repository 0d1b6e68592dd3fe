namespace Jalmevo.Zip
{
    /// <summary>
    /// Уровень сжатия файлов в Zip-архиве.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// Без сжатия.
        /// </summary>
        None = 0,

        /// <summary>
        /// Минимальное время процессорного времени.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// Максимальное сжатие.
        /// </summary>
        BestCompression = 9,        
    }
}
