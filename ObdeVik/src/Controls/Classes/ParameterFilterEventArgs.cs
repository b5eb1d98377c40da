/*
 * Event data that carries a parameter filter's name and status, both fixed at construction and
 * read-only afterwards.
 */
using System;


namespace ObdeVik.Controls.Classes
{
    public class ParameterFilterEventArgs : EventArgs
    {
        #region Properties and indexers

        private readonly string _name;
        public string Name
        {
            get { return _name; }
        }

        private readonly ParameterFilterEventStatus _status;
        public ParameterFilterEventStatus Status
        {
            get { return _status; }
        }

        #endregion Properties and indexers

        #region Constructors

        /// <summary>
        /// Neither argument is checked, so a null name is stored and returned unchanged.
        /// </summary>
        public ParameterFilterEventArgs(string name, ParameterFilterEventStatus status)
        {
            _name = name;
            _status = status;
        }

        #endregion Constructors
    }
}
