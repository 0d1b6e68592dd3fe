using System;
using System.Collections;
using System.Collections.Generic;
using Jalmevo.Zip.Interfaces;

namespace Jalmevo.Zip.Impl
{
    internal class ZipItemEnumerator : IEnumerator<IZipItem>
    {
        #region Поля

        private readonly IEnumerator<Ionic.Zip.ZipEntry> _original;

        #endregion

        #region Конструкторы

        internal ZipItemEnumerator (IEnumerator<Ionic.Zip.ZipEntry> original)
        {
            _original = original;
        }

        #endregion

        #region IEnumerator<IZipItem> members

        /// <see cref="IDisposable.Dispose"/>
        public void Dispose ()
        {
            _original.Dispose();
        }

        /// <see cref="IEnumerator.MoveNext"/>
        public bool MoveNext ()
        {
            return _original.MoveNext();
        }

        /// <see cref="IEnumerator.Reset"/>
        public void Reset ()
        {
            _original.Reset();
        }

        /// <summary>
        /// Gets the element at the current position of the enumerator.
        /// </summary>
        /// <returns>
        /// The element in the collection at the current position of the enumerator.
        /// </returns>
        public IZipItem Current
        {
            get { return new ZipItem(_original.Current); }
        }

        /// <see cref="IEnumerator.Current"/>
        object IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion
    }
}
