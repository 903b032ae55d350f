// Stand-in of Mono.Android (the Android host), written for this project: cursors over query results.
using System;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string GetString(int columnIndex);

        void Close();
    }

    /// <summary>A cursor over rows held in memory.</summary>
    internal sealed class MatrixCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] _columns;
        private readonly string[][] _rows;
        private int _position = -1;

        public MatrixCursor(string[] columnNames, params string[][] rows)
        {
            _columns = columnNames;
            _rows = rows;
        }

        public bool MoveToFirst() => (_position = 0) < _rows.Length;

        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        public int GetColumnIndexOrThrow(string columnName)
        {
            var index = GetColumnIndex(columnName);
            return index >= 0 ? index : throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
        }

        /// <summary>
        /// A column index outside the row throws .NET's IndexOutOfRangeException in this stub,
        /// unlike Android's MatrixCursor, which throws CursorIndexOutOfBoundsException.
        /// </summary>
        public string GetString(int columnIndex) => _position >= 0 && _position < _rows.Length ? _rows[_position][columnIndex] : throw new CursorIndexOutOfBoundsException("Index " + _position + " requested, with a size of " + _rows.Length);

        public void Close() => Dispose();
    }

    public partial class CursorIndexOutOfBoundsException : Java.Lang.RuntimeException
    {
        public CursorIndexOutOfBoundsException(string message) : base(message)
        {
        }
    }
}
