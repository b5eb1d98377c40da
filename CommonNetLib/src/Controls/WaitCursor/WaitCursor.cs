using System;
using System.Windows.Input;

namespace CommonNetLib.Controls.WaitCursor
{
    /// <summary>
    /// Shows the given cursor (the wait cursor by default) over the whole application until it is
    /// disposed; Dispose restores the cursor that was overridden before. Calling Dispose again does
    /// nothing.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        #region private fields

        private readonly Cursor _previousCursor;

        private bool _disposed;

        #endregion // private fields

        #region constructor

        public WaitCursor()
            : this(Cursors.Wait)
        {
        }

        public WaitCursor(Cursor cursor)
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        #endregion // constructor

        #region methods

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                Mouse.OverrideCursor = _previousCursor;
            }
        }

        #endregion // methods
    }
}
