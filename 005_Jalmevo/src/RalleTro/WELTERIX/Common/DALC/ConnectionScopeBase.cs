using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Jalmevo.Shared.QueryObjects.Interfaces;

namespace RalleTro.WELTERIX.Common.DALC
{
    /// <summary>
    /// Базовый класс для областей видимости подключения к базе данных. Кеширует подключения посредством стека.
    /// </summary>
    public abstract class ConnectionScopeBase : IConnectionScope, ISqlConnectionProvider
    {
        /// <summary>
        /// Стек для кеширования подключений, в тоже время может быть использован для проведения более сложных операций с подключениями.
        /// </summary>
        [ThreadStatic]
        private static Stack<ConnectionScopeBase> _theConnectionScopeStack;

        /// <summary>
        /// Подключение к базе данных
        /// </summary>
        public abstract SqlConnection Connection { get; }

        /// <summary>
        /// Гарантировано потокобезопасное свойство, доступное на чтение
        /// </summary>
        private static Stack<ConnectionScopeBase> ConnectionScopeStack
        {
            get { return _theConnectionScopeStack ?? (_theConnectionScopeStack = new Stack<ConnectionScopeBase>()); }
        }

        /// <summary>
        /// Помещение область видимости подключения в стек
        /// </summary>
        /// <param name="connectionScope">Область видимости подключения к базе данных</param>
        private static void PushToStack(ConnectionScopeBase connectionScope)
        {
            ConnectionScopeStack.Push(connectionScope);
        }

        private static void PopFromStack()
        {
            if (ConnectionScopeStack.Count > 0)
            {
                ConnectionScopeStack.Pop();
            }
        }

        protected ConnectionScopeBase()
        {
            PushToStack(this);
        }

        /// <summary>
        /// Текущая область видимости подключения или null, если она не объявлена.
        /// </summary>
        public static ConnectionScopeBase Current
        {
            get
            {
                if (ConnectionScopeStack.Count > 0)
                {
                    return ConnectionScopeStack.Peek();
                }
                return null;
            }
        }

        public virtual void Dispose()
        {
            PopFromStack();
        }
    }
}
