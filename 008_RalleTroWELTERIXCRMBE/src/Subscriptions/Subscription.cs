using System;
using System.Collections.Generic;

namespace RalleTro.WELTERIX.CRM.BE.Subscriptions
{
    /// <summary>
    /// Подписка на рассылку
    /// </summary>
    public class Subscription
    {
        /// <summary>
        /// Идентификатор подписки
        /// </summary>
        public long SubscriptionId { get; set; }
        /// <summary>
        /// Адрес канала рассылки (почтовый адрес, URL в зависимости от типа канала)
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// Идентификатор канала
        /// </summary>
        public int ChannelId { get; set; }
        /// <summary>
        /// Имя канала
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// Статус подписки (активна/не активна)
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// Идентификатор контрагента в ЭДО
        /// </summary>
        public Guid AbonentId { get; set; }
        /// <summary>
        /// Логин контрагента в ЭДО
        /// </summary>
        public string AbonentLogin { get; set; }
        /// <summary>
        /// Список типов событий подписки
        /// </summary>
        public IEnumerable<int> ProcessTypeIds { get; set; }
    }
}
