using CommonNetLib.InteropFramework;
using CommonNetLib.InteropFramework.Interfaces;
using CommonNetLib.ManagedProxy.UserLevelManager.Definitions;
using CommonNetLib.ManagedProxy.UserLevelManager.Events;
using ObdeVik.ManagedProxy.ConfigurationFile.EddFile.ParameterDictionary;
using ObdeVik.ManagedProxy.UserLevelManager.Interfaces;

namespace ObdeVik.ManagedProxy.UserLevelManager
{
    public class AxisUserLevelManagerProxy : IInteropCallbackInit
    {
        private IAxisUserLevelManagerProxyCallback _proxyCallback;

        /// <summary>
        /// Inits the callback interface
        /// </summary>
        /// <param name="callback">Callback interface</param>
        /// <returns>True if successful, otherwise false</returns>
        public bool InitCallbackInterface(IInteropCallback callback)
        {
            bool retVal = false;

            // A callback that does not implement IAxisUserLevelManagerProxyCallback is still
            // accepted and stores null, so any non-null callback returns true.
            var comInterface = callback as IAxisUserLevelManagerProxyCallback;
            if (callback != null)
            {
                _proxyCallback = comInterface;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Resets the callback interface
        /// </summary>
        public void ResetCallbackInterface()
        {
            _proxyCallback = null;
        }

        /// <summary>
        /// Gets the callback interface
        /// </summary>
        /// <returns>IInteropCallback</returns>
        public IInteropCallback GetCallbackInterface()
        {
            // Returns null after a reset or when the stored callback is not an IInteropCallback.
            return _proxyCallback as IInteropCallback;
        }

        /// <summary>
        /// Get the user access level for the specified function data
        /// </summary>
        /// <param name="functionId">The unique registered function Id</param>
        /// <param name="functionData">The function data (user level manager functions only)</param>
        /// <returns>UserAccessLevel</returns>
        public UserAccessLevel GetUserAccessLevel(int functionId, string functionData)
        {
            // Stays 0 when there is no callback or the callback reports failure.
            UserAccessLevel level = 0;

            if (_proxyCallback != null)
            {
                UserAccessLevel levelResult = 0;
                if (_proxyCallback.GetUserAccessLevel(functionId, functionData, ref levelResult))
                {
                    level = levelResult;
                }
            }

            return level;
        }

        /// <summary>
        /// Create the parameter filter for the specified function ID and function data
        /// </summary>
        /// <param name="functionId">The unique registered function Id</param>
        /// <param name="functionData">The function data (user level manager functions only)</param>
        /// <returns>ParameterFilterProxy</returns>
        public ParameterFilterProxy CreateParameterFilter(int functionId, string functionData)
        {
            // Stays null when there is no callback or the callback reports failure, so callers
            // must be ready for null.
            ParameterFilterProxy filter = null;

            if (_proxyCallback != null)
            {
                ParameterFilterProxy filterResult = null;
                if (_proxyCallback.CreateParameterFilter(functionId, functionData, ref filterResult))
                {
                    filter = filterResult;
                }
            }

            return filter;
        }

        public virtual void OnUserAccessLevelChanged(CommonNetLib.ManagedProxy.UserLevelManager.Definitions.UserAccessLevel oldLevel, CommonNetLib.ManagedProxy.UserLevelManager.Definitions.UserAccessLevel newLevel)
        {
            // The handler is copied first so that a subscriber removed on another thread cannot
            // null it between the check and the call.
            var handler = UserAccessLevelChanged;
            if (handler != null)
                handler(this, new UserAccessLevelChangedEventArgs(oldLevel, newLevel));
        }

        public event System.EventHandler<UserAccessLevelChangedEventArgs> UserAccessLevelChanged;
    }
}
