/*
 * Holds display data for one service: its type, unit and group names, status image and dates, all
 * as strings, with IsConnected the only typed value.
 */
namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Класс информации об услугах, доступных пользователю в EDM, и их статусах
    /// </summary>
    public class UserServicesInfo
    {
        public string ServiceType { get; set; }
        public string CUName { get; set; }
        public string DocGroupName { get; set; }
        public string StatusImg { get; set; }
        public string DateFrom { get; set; }
        public string DateTo { get; set; }
        public bool IsConnected { get; set; }
    }
}
