/*
 * Managed-side view of an axis status manager. Reads go through a callback interface attached by
 * InitCallbackInterface, and status changes reach listeners through three events raised by the
 * public On... methods. With no callback, both statuses return their type's default and the
 * history list is empty. History is read by asking for the count, then fetching each index. Any
 * entry whose fetch fails is skipped, so the list can be shorter than the count. Every property
 * read queries the callback again.
 */
using System.Collections.Generic;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.StatusManager.Definitions;
using CommonNetLib.ManagedProxy.StatusManager.Events;
using ObdeVik.ManagedProxy.StatusManager.Definitions;
using ObdeVik.ManagedProxy.StatusManager.Interfaces;
using System;

namespace ObdeVik.ManagedProxy.StatusManager
{
    public class AxisStatusManagerProxy : IInteropCallbackInit
    {
        /// Proxy callback.
        private IAxisStatusManagerProxyCallback _proxyCallback;

        /// <summary>
        /// Initialize callback interface.
        /// </summary>
        /// <param name="callback">Proxy callback interface.</param>
        /// <returns>Success of operation.</returns>
        public bool InitCallbackInterface( IInteropCallback callback )
        {
            var retVal = false;

            // A callback of any other type returns false and keeps any previously stored callback.
            if ( callback is IAxisStatusManagerProxyCallback )
            {
                _proxyCallback = (IAxisStatusManagerProxyCallback)callback;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Reset callback interface.
        /// </summary>
        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        /// <summary>
        /// Gets callback interface.
        /// </summary>
        /// <returns>Callback interface or null.</returns>
        public IInteropCallback GetCallbackInterface()
        {
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Gets communication status.
        /// </summary>
        public CommunicationStatus CommunicationStatus
        {
            get
            {
                // Starts at the type's default and is passed by ref for the callback to overwrite,
                // so without a callback the caller gets that default. Cia402Status below follows
                // the same pattern.
                var communicationStatus = default( CommunicationStatus );
                if ( _proxyCallback != null )
                {
                    _proxyCallback.GetCommunicationStatus( ref communicationStatus );
                }

                return communicationStatus;
            }
        }

        /// <summary>
        /// Gets CIA 402 status.
        /// </summary>
        public Cia402Status Cia402Status
        {
            get
            {
                var cia402Status = default( Cia402Status );
                if ( _proxyCallback != null )
                {
                    _proxyCallback.GetCia402Status( ref cia402Status );
                }

                return cia402Status;
            }
        }

        /// <summary>
        /// Gets history messages.
        /// </summary>
        public List<HistoryMessage> HistoryMessageItems
        {
            get
            {
                // A new list is built on every read. Example: with a count of 3 and a failed fetch
                // at index 1, the list holds two messages, from indices 0 and 2.
                var items = new List<HistoryMessage>();
                var count = GetHistoryMessageCount();

                for ( var index = 0; index < count; index++ )
                {
                    // These values are reset on every pass, so nothing carries over from the
                    // previous message. Any field the callback leaves untouched stays Info, an
                    // empty string or error code 0.
                    var type = HistoryMessageType.Info;
                    var source = "";
                    var message = "";
                    var description = "";
                    // Passed by value, not by ref, so the callback fills this instance. Each
                    // HistoryMessage keeps its own solutions list.
                    var solutions = new List<HistoryMessageSolution>();
                    ushort errorCode = 0;
                    if ( GetHistoryMessage( index, ref type, ref source, ref message, ref description, solutions, ref errorCode ) )
                    {
                        items.Add( new HistoryMessage
                                       {
                                           Type = type,
                                           Source = source,
                                           Message = message,
                                           Description = description,
                                           SolutionItems = solutions,
                                           ErrorCode = errorCode,
                                       } );
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Communication state changed event.
        /// </summary>
        public event EventHandler<CommunicationStatusChangedEventArgs> CommunicationStatusChanged;

        /// <summary>
        /// CIA 402 state changed event.
        /// </summary>
        public event EventHandler<Cia402StatusChangedEventArgs> Cia402StatusChanged;

        /// <summary>
        /// Message history changed event.
        /// </summary>
        public event EventHandler MessageHistoryChanged;

        /// <summary>
        /// Gets history message count.
        /// </summary>
        /// <returns>Count.</returns>
        private int GetHistoryMessageCount()
        {
            // Without a callback this returns 0, and the HistoryMessageItems loop does not run.
            var count = 0;

            if ( _proxyCallback != null )
            {
                count = _proxyCallback.GetHistoryMessageCount();
            }

            return count;
        }

        /// <summary>
        /// Gets history message.
        /// </summary>
        /// <param name="index">Index of message to get.</param>
        /// <param name="type">History message type.</param>
        /// <param name="source">Source.</param>
        /// <param name="message">Message.</param>
        /// <param name="description">Description.</param>
        /// <param name="solutions">Message solution.</param>
        /// <param name="errorCode">Error descriptive code (same as shown on local/remote control)</param>
        /// <returns>Operation success.</returns>
        private bool GetHistoryMessage( int index, ref HistoryMessageType type, ref string source, ref string message,
                                        ref string description, List<HistoryMessageSolution> solutions,
                                        ref ushort errorCode )
        {
            var result = false;
            if ( _proxyCallback != null )
            {
                result = _proxyCallback.GetHistoryMessage( index, ref type, ref source, ref message, ref description, solutions,
                                                           ref errorCode );
            }

            return result;
        }

        #region Event invocation

        /// <summary>
        /// The handler is copied to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null reference. The event args carry both the old and
        /// the new status.
        /// </summary>
        public virtual void OnCommunicationStatusChanged( CommunicationStatus oldStatus, CommunicationStatus newStatus )
        {
            var handler = CommunicationStatusChanged;
            if ( handler != null ) handler( this, new CommunicationStatusChangedEventArgs( oldStatus, newStatus ) );
        }

        /// <summary>
        /// Same pattern as OnCommunicationStatusChanged, for the CIA 402 status event.
        /// </summary>
        public virtual void OnCia402StatusChanged( Cia402Status oldStatus, Cia402Status newStatus )
        {
            var handler = Cia402StatusChanged;
            if ( handler != null ) handler( this, new Cia402StatusChangedEventArgs( oldStatus, newStatus ) );
        }

        /// <summary>
        /// Raised with EventArgs.Empty, so listeners get no message data and must read
        /// HistoryMessageItems to see the new history.
        /// </summary>
        public virtual void OnMessageHistoryChanged()
        {
            var handler = MessageHistoryChanged;
            if ( handler != null ) handler( this, EventArgs.Empty );
        }

        #endregion Event invocation
    }
}
