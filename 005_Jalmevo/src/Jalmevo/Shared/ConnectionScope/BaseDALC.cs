/*
 * Provides a base for data access classes that lazily resolves an open SqlConnection and converts
 * message bodies between raw and compressed bytes. The connection comes from an explicit scope or
 * else the thread's current ConnectionScopeBase, and is cached after first use. Writing compresses
 * only when UseCompression is on, the body exceeds a size threshold and it is not already an
 * archive, and it reports the method used so the reading overload can later be given it to
 * decompress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Jalmevo.Shared.Enums;
using Jalmevo.Shared.Extensions;
using RalleTro.WELTERIX.Common.DALC;

namespace Jalmevo.Shared.ConnectionScope
{
    /// <summary>
    /// Базовый класс для DALC
    /// </summary>
    public abstract class BaseDALC : IDisposable
    {
        private SqlConnection _explicitSqlConnection;
        private IConnectionScope _explicitConnectionScope;

        /// <summary>
        /// Cached once resolved; this class never closes or disposes it, because the scope that
        /// supplied it keeps ownership.
        /// </summary>
        private SqlConnection _connection;

        /// <summary>
        /// Bodies must be strictly longer than this many bytes to be compressed; the default 0 lets
        /// any non-empty body qualify once UseCompression is on.
        /// </summary>
        public int MinNonCompressedDatalength { get; set; }
        public bool UseCompression { get; set; }

        protected BaseDALC()
        {
            UseCompression = false;
        }

        /// <summary>
        /// Binds to a given scope, so Connection uses that scope's connection even when another
        /// scope is current on the thread.
        /// </summary>
        protected BaseDALC(IConnectionScope explicitConnectionScope)
        {
            _explicitConnectionScope = explicitConnectionScope;
            UseCompression = false;
        }

        /// <summary>
        /// Свойство доступа к SqlConnection.
        /// </summary>
        /// <remarks>
        /// При обращении к свойству Connection производится проверка состояния подключения.
        /// Если подключение ещё не открыто, то открывается.
        /// </remarks>
        protected SqlConnection Connection
        {
            get
            {
                // The first source found is cached, so scopes opened or closed on the thread later
                // do not change the connection this instance uses.
                if (_connection == null)
                {
                    if (_explicitSqlConnection != null)
                    {
                        _connection = _explicitSqlConnection;
                    }
                    else if (_explicitConnectionScope != null)
                    {
                        _connection = _explicitConnectionScope.Connection;
                    }
                    else
                    {
                        var scope = ConnectionScopeBase.Current;
                        if (scope == null)
                        {
                            throw new InvalidOperationException("No connection scope found.");
                        }
                        _connection = scope.Connection;
                    }
                }

                // Checked on every access, not only the first, so a cached connection that has
                // since been closed is opened again before being returned.
                if (_connection.State != ConnectionState.Open)
                {
                    _connection.Open();
                }

                return _connection;
            }
        }

        /// <summary>
        /// Decompresses only when the given method says so and the bytes carry the matching
        /// signature; Raw, or data without that signature, is returned unchanged.
        /// </summary>
        protected byte[] TransformBody(byte[] body, BodyStorageMethod method)
        {
            if (body == null || body.Length == 0)
            {
                return body;
            }

            switch (method)
            {
                case BodyStorageMethod.CompressedGzip:
                    if (body.IsGZipped())
                    {
                        return body.DecompressGZip();
                    }
                    break;

                case BodyStorageMethod.CompressedZip:
                    if (body.IsZipped())
                    {
                        return body.DecompressZip();
                    }
                    break;
            }
            return body;
        }

        /// <summary>
        /// реализация компрессации тела отправляемого сообщения
        /// </summary>
        /// <param name="body">тело</param>\
        /// <param name="methodUsed">этот параметр заполняется значением метода \
        /// поготавливаемым к записи в поле ResultRawDataCompressionMethod в БД лога МПВО</param>
        /// <returns>компрессированное тело исходного сообщения</returns>
        protected byte[] TransformBody(byte[] body, out BodyStorageMethod methodUsed)
        {
            // Starts as Raw so that callers record Raw whenever the body comes back uncompressed,
            // including null, empty or below-threshold bodies.
            methodUsed = BodyStorageMethod.Raw;
            if (body == null || body.Length == 0 || !ShouldCompress(body))
            {
                return body;
            }
            // With UseCompression on, threshold 100 and a 500-byte non-archive body, the default
            // gives CompressedGzip, so methodUsed is CompressedGzip and GZip bytes are returned.
            methodUsed = DefaultBodyStorageMethod;
            switch (methodUsed)
            {
                case BodyStorageMethod.CompressedGzip:
                    return body.CompressGZip();
                case BodyStorageMethod.CompressedZip:
                    return body.CompressZip();
            }
            return body;
        }

        /// <summary>
        /// Derived classes may override this to write Zip instead; reading uses the method passed
        /// in, not this value.
        /// </summary>
        protected virtual BodyStorageMethod DefaultBodyStorageMethod
        {
            get
            {
                return BodyStorageMethod.CompressedGzip;
            }
        }

        protected bool ShouldCompress(byte[] data)
        {
            // All three conditions must hold, so data already starting with a GZip, Zip or Rar
            // signature is stored as it is.
            return data.Length > MinNonCompressedDatalength && UseCompression && !data.IsArchive();
        }

        /// <summary>
        /// Создание пустой DataTable со столбцом "id" типа int, наполнение таблицы данными из values.
        /// </summary>
        /// <param name="values">Значения, которые необходимо использовать для наполнения таблицы.</param>
        /// <returns></returns>
        protected static DataTable CreateTableFromListOfInt(IEnumerable<int> values)
        {
            // The column is always named id, and a null list gives an empty table with that
            // column.
            var dataTable = new DataTable();
            dataTable.Columns.Add("id", typeof(int));
            if (values != null)
            {
                foreach (var value in values)
                {
                    dataTable.Rows.Add(new object[] { value });
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Создание пустой DataTable со столбцом "id" типа Guid, наполнение таблицы данными из values.
        /// </summary>
        /// <param name="values">Значения, которые необходимо использовать для наполнения таблицы.</param>
        /// <returns></returns>
        protected static DataTable CreateTableFromListOfGuids(IEnumerable<Guid> values)
        {
            // Same shape as the int variant but with a Guid id column; null values also give an
            // empty table.
            var dataTable = new DataTable();
            dataTable.Columns.Add("id", typeof(Guid));
            if (values != null)
            {
                foreach (var value in values)
                {
                    dataTable.Rows.Add(new object[] { value });
                }
            }
            return dataTable;
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only clears references; after this, a new access to Connection falls back to the
            // thread's current scope.
            _connection = null;
            _explicitConnectionScope = null;
            _explicitSqlConnection = null;
        }

        #endregion
    }
}
