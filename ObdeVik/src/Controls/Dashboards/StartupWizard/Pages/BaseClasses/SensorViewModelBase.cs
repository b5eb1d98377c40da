/*
 * Adds four overridable lifecycle hooks on top of ViewModelBase; by default none of them does any
 * work.
 */
using CommonNetLib.MvvmFramework.ViewModels;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.BaseClasses
{
    public class SensorViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Returns true unconditionally, so a subclass that does not override it always reports
        /// success.
        /// </summary>
        public virtual bool Initialize()
        {
            return true;
        }

        public virtual bool Release()
        {
            return true;
        }

        public virtual bool Show()
        {
            return true;
        }

        public virtual bool Hide()
        {
            return true;
        }
    }
}
