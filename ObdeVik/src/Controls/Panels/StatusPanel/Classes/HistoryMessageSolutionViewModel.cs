/*
 * Wraps one history-message solution for binding and turns a button click into a SelectedSolution
 * event that carries that solution. The command is built lazily on first read and always reports
 * it can execute. A click raised before anyone subscribes to SelectedSolution is dropped without
 * effect.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.MvvmFramework.Models;
using ObdeVik.ManagedProxy.StatusManager.Definitions;

namespace ObdeVik.Controls.Panels.StatusPanel.Classes
{
    internal class HistoryMessageSolutionViewModel : ModelBase
    {
        #region Private Fields
        private ICommand _buttonSolutionClickedCommand;
        #endregion

        #region Public Properties

        public HistoryMessageSolution Solution { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the ButtonSolutionClickedCommand command.
        /// </summary>
        public ICommand ButtonSolutionClickedCommand
        {
            // Created on first access and cached, so every binding reads the same command
            // instance.
            get { return _buttonSolutionClickedCommand ?? (_buttonSolutionClickedCommand = new DelegateCommand<RoutedEventArgs>(OnButtonSolutionClicked, e => true)); }
        }
        #endregion

        #region Events

        public event EventHandler<HistoryMessageSolutionEventArg> SelectedSolution; 

        /// <summary>
        /// This event is invoked when <see cref="SelectedSolution"/> gets fired.
        /// </summary>
        /// <param name="e">Contains all event-relevant information.</param>
        protected virtual void OnSelectedSolution(HistoryMessageSolutionEventArg e)
        {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // causing a null invocation.
            var handler = SelectedSolution;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion


        #region Events Methods
        
        private void OnButtonSolutionClicked(RoutedEventArgs args)
        {
            // Sends Solution as it stands at click time, null if never set; the routed args are
            // ignored.
            OnSelectedSolution(new HistoryMessageSolutionEventArg(Solution));
        }
        
        #endregion Events Methods
    }
}
