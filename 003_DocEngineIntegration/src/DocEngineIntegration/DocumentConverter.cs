using System;
using System.Text;
using System.IO;
using System.Xml;
using Jalmevo.WELTERIX.DocEngine.Interaction;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

using RalleTro.WELTERIX.DocEngine;
using RalleTro.WELTERIX.DocEngine.Transformation;
using RalleTro.WELTERIX.DocEngine.Transformation.TemplateRecognition;
using RalleTro.WELTERIX.DocEngine.Transformation.PDF;

namespace DocEngineIntegration
{
    public class DocumentConverter : MarshalByRefObject, IDocumentConverter
    {
        /// <summary>
        /// Если не переопределить, то объект будет разрушен через 5 минут простоя.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            var lease = base.InitializeLifetimeService() as System.Runtime.Remoting.Lifetime.ILease;
            if (lease != null && lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                // 20 минут отведено на выполнение задач
                System.TimeSpan lifeTime = System.TimeSpan.FromMinutes(20);

                // не менее 3-х минут дадим на запросы от клиента
                System.TimeSpan renewTimeout = System.TimeSpan.FromMinutes(3);

                lease.InitialLeaseTime = lifeTime;
                lease.RenewOnCallTime = renewTimeout;
            }
            return lease;
        }

        // Определять какой конвертер нужно возвращать по sourceFilePath где будет уже имя файла .
        private IDocumentConverter GetDocumentConverter(string sourceFilePath)
        {
            FileInfo sourceFileInfo = new FileInfo(sourceFilePath);
            if (!sourceFileInfo.Exists)
            {
                return new Xml2PdfConverter();
            }

            byte[] sourceContent = File.ReadAllBytes(sourceFilePath);

            try
            {
                using (MemoryStream fs = new MemoryStream(sourceContent))
                {
                    using (var xtr = new XmlTextReader(fs))
                    {
                        xtr.XmlResolver = null;
                        while (xtr.Read())
                        {
                            if (xtr.NodeType == XmlNodeType.Element)
                            {
                                if (xtr.Name.ToLower() == "уведомлениеоботказе")
                                {
                                    return new RejectNotificationConverter();
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }

            return new Xml2PdfConverter();
        }

        /// <summary>
        /// Конвертирует документ
        /// </summary>
        /// <param name="sourceFilePath">Путь к исходному файлу для конвертирования</param>
        /// <param name="resultFilePath">Путь к директории с результатами конвертирования по умолчанию</param>
        /// <param name="formatFileName">Формат конвертируемого документа</param>
        /// <param name="processProgress">Объект для отслеживания прогресса процесса конвертации</param>
        /// <returns>true - конвертация прошла успешно, false - конвертация завершилась с ошибкой</returns>
        [Obsolete("Работает только в том случае, если возвращаемый файл является pdf-документом")]
        public bool Convert(string sourceFilePath, string resultFilePath, string formatFileName, IProcessProgress processProgress)
        {
            IDocumentConverter documentConverter = GetDocumentConverter(sourceFilePath);
            return documentConverter.Convert(sourceFilePath, resultFilePath, formatFileName, processProgress);
        }

        /// <summary>
        /// Конвертирует документ в целевое расширение во временную директорию
        /// </summary>
        /// <param name="sourceFilePath">Путь к исходному файлу для конвертирования</param>
        /// <param name="resultDirectoryPath">Директория в которой нужно сохранить результат конвертации</param>
        /// <param name="formatFileName">Формат конвертируемого документа</param>
        /// <param name="processProgress">Объект для отслеживания прогресса процесса конвертации</param>
        /// <returns>Результат конвертации</returns>
        public IDocumentConverterResult ConvertToDirectory(string sourceFilePath, string resultDirectoryPath,
            string formatFileName, IProcessProgress processProgress)
        {
            IDocumentConverter documentConverter = GetDocumentConverter(sourceFilePath);
            return documentConverter.ConvertToDirectory(sourceFilePath, resultDirectoryPath, formatFileName, processProgress);
        }
    }
}
