using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Text;

namespace XmlToPdf.Helpers
{
    /// <summary>
    /// Параметры таблицы
    /// </summary>
    public class TableParams
    {
        /// <summary>
        /// Границы ячеек для таблицы
        /// </summary>
        public Borders TableBorders { get; set; }

        /// <summary>
        /// Выравнивание ячеек
        /// </summary>
        public ContentAlignment CellAlignment { get; set; }

        /// <summary>
        /// Выравнивание текста в ячейке
        /// </summary>
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Ширина ячеек
        /// </summary>
        public Width CellWidth { get; set; }

        /// <summary>
        /// Высота ячеек
        /// </summary>
        public Height CellHeight { get; set; }

        /// <summary>
        /// Стиль текста в ячейках
        /// </summary>
        public Style TextStyle { get; set; }
    }
}
