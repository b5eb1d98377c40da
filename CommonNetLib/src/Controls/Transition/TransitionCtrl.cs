using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CommonNetLib.Controls.Transition
{
    /// <summary>
    /// Shows one page at a time. A new page replaces the current one; unless TransitionType is None
    /// it fades in.
    /// </summary>
    public class TransitionCtrl : ContentControl
    {
        private static readonly Duration TransitionDuration = new Duration(TimeSpan.FromMilliseconds(250));

        public TransitionType TransitionType { get; set; }

        public UserControl CurrentPage { get; private set; }

        public void ShowPage(UserControl page)
        {
            CurrentPage = page;
            Content = page;

            if ((null != page) && (TransitionType.None != TransitionType))
            {
                page.BeginAnimation(OpacityProperty, new DoubleAnimation(0.0, 1.0, TransitionDuration));
            }
        }
    }
}
