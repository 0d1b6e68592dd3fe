using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;

namespace XmlToPdf.Helpers
{
    /// <summary>
    /// Описание общих параметров документа
    /// </summary>
    public class GlobalParams : IDisposable
    {
        /// <summary>
        /// Параметры формирования таблиц
        /// </summary>
        public TableParams TableParams { get; set; }

        /// <summary>
        /// Буфер временного файла
        /// </summary>
        public FileBuffer FileBuffer { get; set; }

        /// <summary>
        /// Обычный текст
        /// </summary>
        public Style NormalTextStyle { get; set; }

        /// <summary>
        /// Обычный текст 10px
        /// </summary>
        public Style NormalTextStyle10 { get; set; }

        /// <summary>
        /// Маленький текст 8px
        /// </summary>
        public Style LessTextStyle8 { get; set; }

        /// <summary>
        /// Маленький текст 7px
        /// </summary>
        public Style LessTextStyle { get; set; }

        /// <summary>
        /// Маленький текст 6px
        /// </summary>
        public Style LessTextStyle6 { get; set; }

        /// <summary>
        /// Большой текст
        /// </summary>
        public Style BigTextStyle16 { get; set; }

        /// <summary>
        /// Жирный текст
        /// </summary>
        public Style BoldTextStyle { get; set; }

        /// <summary>
        /// Жирный текст 6px
        /// </summary>
        public Style BoldTextStyle6 { get; set; }

        /// <summary>
        /// Жирный текст 8px
        /// </summary>
        public Style BoldTextStyle8 { get; set; }

        /// <summary>
        /// Курсивный текст
        /// </summary>
        public Style ItalicTextStyle { get; set; }

        /// <summary>
        /// Курсивный текст 7px
        /// </summary>
        public Style ItalicTextStyle7 { get; set; }

        /// <summary>
        /// Заголовок
        /// </summary>
        public Style TitleTextStyle { get; set; }

        /// <summary>
        /// Маленький заголовок
        /// </summary>
        public Style LessTitleTextStyle { get; set; }

        /// <summary>
        /// Маленький текст
        /// </summary>
        public Style SmallTextStyle { get; set; }

        /// <summary>
        /// Картинки для отчета
        /// </summary>
        public Dictionary<int, Image> Images { get; set; }

        /// <summary>
        /// Карандаш
        /// </summary>
        public Pen LinePen { get; set; }

        /// <summary>
        /// Количество страниц в документе
        /// </summary>
        public int TotalPages { get; set; }


        /// <summary>
        /// Номер страницы (нумерация с 1)
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// Количество страниц в каждом отдельном pdf
        /// </summary>
        public int PdfLimitPages { get; set; }

        /// <summary>
        /// Количество файлов pdf на выходе
        /// </summary>
        public int TotalPdfFiles { get; set; }

        /// <summary>
        /// Вставлять пустые страницы
        /// </summary>
        public bool BlankPages { get; set; }

        /// <summary>
        /// Дата документа
        /// </summary>
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Высота страницы
        /// </summary>
        public float PageHeight { get; set; }

        /// <summary>
        /// Ширина страницы
        /// </summary>
        public float PageWidth { get; set; }

        /// <summary>
        /// Закрытие временного файла
        /// </summary>
        public void Dispose()
        {
            if (FileBuffer != null)
            {
                FileBuffer.Close();
            }
        }
    }
}
