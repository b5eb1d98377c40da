/*
 * Gives WPF elements an attached uint help id and answers help requests with it. A class-wide
 * binding for the Help command runs CanExecute first, which searches the target and its visual
 * descendants and stores the id it finds in _executeHelpId. Executed then passes that stored id to
 * the root visual if the root implements IHelpSinkProviderView. Focus changes, button clicks and
 * Enter key-ups queue a deferred search instead, and that search also climbs ancestors before
 * calling RefreshDynamicHelp on the sink. The top byte of an id marks object (0x10) and error
 * (0x60) help, which ordinary lookups ignore.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CommonNetLib.HelpFramework.Interfaces;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CommonNetLib.HelpFramework
{
    public class HelpRequestHandler
    {
        /// <summary>
        /// These are compared with the top byte of a help id (bits 24–31). The matching Start
        /// constants below place that byte when ids are built.
        /// </summary>
        private const byte ObjectCategory = 0x10;
        private const byte ErrorCategory = 0x60;
        private const uint ObjectHelpIdStart = 0x10000000;
        private const uint ErrorHelpIdStart = 0x60000000;

        /// <summary>
        /// No metadata is supplied, so an element with no value set reads as 0. Every search treats
        /// 0 as "no help here".
        /// </summary>
        public static readonly DependencyProperty HelpIdProperty;
        /// <summary>
        /// Shared between the two command callbacks: CanExecute writes it and Executed reads it.
        /// Executed therefore shows whatever the most recent CanExecute found.
        /// </summary>
        private static uint _executeHelpId;
        private static Dispatcher _dispatcher;

        static HelpRequestHandler()
        {
            _executeHelpId = 0;

            HelpIdProperty =
                DependencyProperty.RegisterAttached("HelpId", typeof (uint), typeof (HelpRequestHandler));

            // Registering at class level means every FrameworkElement handles
            // ApplicationCommands.Help without any wiring on the element itself.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement),
                                                       new CommandBinding(ApplicationCommands.Help, Executed,
                                                                          CanExecute));

            EventManager.RegisterClassHandler(typeof (FrameworkElement), FrameworkElement.GotKeyboardFocusEvent,
                                              new RoutedEventHandler(OnGotFocusEvent));
            // These class handlers fire for ButtonBase instances along the event route. Each one
            // refreshes dynamic help for the view that contains the button.
            EventManager.RegisterClassHandler(typeof(ButtonBase), ButtonBase.ClickEvent,
                                              new RoutedEventHandler(OnButtonClickEvent));

            EventManager.RegisterClassHandler(typeof(ButtonBase), ButtonBase.KeyUpEvent,
                                              new RoutedEventHandler(OnKeyUpEvent));
        }

        /// <summary>
        /// Enables the command only when an id is found. The element's own plain id is checked
        /// first, then its descendants, where focused children may also supply object or error ids.
        /// </summary>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var element = sender as FrameworkElement;

            if (element != null)
            {
                _executeHelpId = GetHelpId(element);

                if (_executeHelpId == 0)
                {
                    _executeHelpId = SearchChildren(element, true);
                }

                if (_executeHelpId != 0)
                {
                    e.CanExecute = true;
                }
            }
        }

        private static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ShowHelp(sender);
        }

        /// <summary>
        /// Acts only on the element along the focus route that is itself a sink. In that case
        /// e.OriginalSource is the newly focused element.
        /// </summary>
        private static void OnGotFocusEvent(object sender, RoutedEventArgs e)
        {
            var helpSinkProvider = sender as IHelpSinkProviderView;

            if (helpSinkProvider != null)
            {
                RequestDynamicHelpRefresh(helpSinkProvider, e);
            }
        }

        private static void OnButtonClickEvent(object sender, RoutedEventArgs e)
        {
            // Climbs from the click source to the top of its visual tree. Nothing happens unless
            // that root implements the sink interface.
            var helpSinkProvider = GetRootView(e.OriginalSource as DependencyObject) as IHelpSinkProviderView;

            if (helpSinkProvider != null)
            {
                RequestDynamicHelpRefresh(helpSinkProvider, e);
            }
        }

        private static void OnKeyUpEvent(object sender, RoutedEventArgs e)
        {
            var keyEventArgs = e as KeyEventArgs;

            if (keyEventArgs != null)
            {
                // Only Enter key-ups count; every other key is ignored.
                if (keyEventArgs.Key == Key.Return)
                {
                    var helpSinkProvider = GetRootView(e.OriginalSource as DependencyObject) as IHelpSinkProviderView;

                    if (helpSinkProvider != null)
                    {
                        RequestDynamicHelpRefresh(helpSinkProvider, e);
                    }
                }
            }
        }

        private static void ShowHelp(object sender)
        {
            var element = sender as DependencyObject;
            // Help is shown by the topmost visual ancestor of the command target, not by the
            // target itself.
            var rootView = GetRootView(element) as IHelpSinkProviderView;

            if (rootView != null)
            {
                rootView.ShowHelp(_executeHelpId);
            }
        }

        private static void RequestDynamicHelpRefresh(IHelpSinkProviderView helpSinkView, RoutedEventArgs e)
        {
            if (helpSinkView != null)
            {
                // Skipped when the event started on the sink view itself, for example when the
                // whole view receives focus.
                if (!IsOriginalSourceHelpSinkProvider(e))
                {
                    // seek for help in child context and search up the visual tree
                    _dispatcher = Dispatcher.CurrentDispatcher;

                    // Queued at ContextIdle priority so the search runs once higher-priority
                    // dispatcher work has finished. The event args are kept and read later.
                    _dispatcher.BeginInvoke(new Action<IHelpSinkProviderView, RoutedEventArgs>(RefreshDynamicHelp),
                                            DispatcherPriority.ContextIdle,
                                            new object[] {helpSinkView, e});
                    
                }
            }
        }

        /// <summary>
        /// Searches in this order: the source's own plain id, then its descendants (plain ids
        /// only), then each ancestor together with that ancestor's subtree. It stops at the first
        /// nonzero id, and the sink is left untouched if nothing is found.
        /// </summary>
        private static void RefreshDynamicHelp(IHelpSinkProviderView helpSinkView, RoutedEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;

            uint helpId = GetHelpId(element);

            if (helpId == 0)
            {
                helpId = SearchChildren(element,false);
            }
            
            if (helpId == 0)
            {
                                
                helpId = SearchParents(element);
            }

            if (helpId > 0)
            {
                helpSinkView.RefreshDynamicHelp(helpId);
            }
        }

        /// <summary>
        /// Walks up one visual parent at a time until an id is found or the root is passed. Each
        /// ancestor's subtree is searched again, including the branch already searched by the
        /// caller.
        /// </summary>
        private static uint SearchParents(FrameworkElement element)
        {
            uint helpId = 0;

            DependencyObject nextParent = element;

            while (nextParent != null && (helpId == 0))
            {
                nextParent = VisualTreeHelper.GetParent(nextParent);

                if (nextParent != null)
                {
                    helpId = GetHelpId(nextParent);

                    if (helpId == 0)
                    {
                        helpId = SearchChildren(nextParent as FrameworkElement, false);
                    }
                }
            }

            return helpId;
        }

        /// <summary>
        /// Depth-first and pre-order: each child's id is checked before its own children, and the
        /// first nonzero id wins. A child that is not a FrameworkElement is still checked, but its
        /// descendants are not searched, because the recursion receives null and returns 0.
        /// </summary>
        private static uint SearchChildren(FrameworkElement element, bool findObjectErrorHelpId)
        {
            uint helpId = 0;

            if (element != null)
            {
                DependencyObject depObj = element;

                int childCount = VisualTreeHelper.GetChildrenCount(depObj);

                for (int k = 0; k < childCount; k++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, k);

                    helpId = GetHelpId(child);

                    if (findObjectErrorHelpId && helpId == 0)
                    {
                        var frameworkElement = child as FrameworkElement;

                        if (frameworkElement != null)
                        {
                            if (frameworkElement.IsKeyboardFocusWithin)
                            {
                                helpId = GetObjectErrorHelpId(child);
                            }
                        }
                    }

                    if (helpId > 0)
                    {
                        break;
                    }
                    else
                    {
                        helpId = SearchChildren(child as FrameworkElement, findObjectErrorHelpId);

                        if (helpId > 0)
                        {
                            break;
                        }
                    }
                }
            }

            return helpId;
        }

        /// <summary>
        /// Returns the topmost visual ancestor. The input is returned unchanged when it has no
        /// parent, and null stays null.
        /// </summary>
        private static DependencyObject GetRootView(DependencyObject dependencyObject)
        {
            if (dependencyObject != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(dependencyObject);

                while (parent != null)
                {
                    dependencyObject = parent;
                    parent = VisualTreeHelper.GetParent(dependencyObject);
                }
            }

            return dependencyObject;
        }

        private static bool IsOriginalSourceHelpSinkProvider(RoutedEventArgs e)
        {
            bool isHelpSinkProvider = false;
            IHelpSinkProviderView helpSinkView = e.OriginalSource as IHelpSinkProviderView;

            if (helpSinkView != null)
            {
                isHelpSinkProvider = true;
            }

            return isHelpSinkProvider;
        }

        private static uint GetHelpId(DependencyObject obj)
        {
            var helpId = (uint)obj.GetValue(HelpIdProperty);

            // Example: 0x10000502 has top byte 0x10 and so reads as 0 here, while 0x00000042 is
            // returned as is.
            var categoryByte = (byte)(helpId >> 24);

            if (categoryByte == ObjectCategory || categoryByte == ErrorCategory)
            {
                helpId = 0;
            }

            return helpId;
        }

        private static uint GetObjectErrorHelpId(DependencyObject obj)
        {
            var helpId = (uint)obj.GetValue(HelpIdProperty);

            // This is the reverse filter of GetHelpId: only object or error ids pass, and
            // everything else becomes 0.
            switch ((byte)(helpId >> 24))
            {
                case ObjectCategory:
                    break;
                case ErrorCategory:
                    break;
                default:
                    helpId = 0;
                    break;
            }

            return helpId;
        }

        public static void SetHelpId(DependencyObject obj, uint value)
        {
            obj.SetValue(HelpIdProperty, value);
        }

        public static void SetObjectHelpId(DependencyObject obj, ushort index, byte subIndex = 0)
        {
            // An index of 0 leaves any existing value in place.
            if (index > 0)
            {
                uint helpId = ObjectHelpIdStart;
                // Example: index 5 and subIndex 2 give 0x10000000 + 0x500 + 2 = 0x10000502. A
                // ushort shifted by 8 fits in bits 8–23, so the category byte is never disturbed.
                helpId += (uint)index << 8;
                helpId += subIndex;

                obj.SetValue(HelpIdProperty, helpId);
            }
        }

        public static void SetErrorHelpId(DependencyObject obj, ushort errorCode)
        {
            if (errorCode > 0)
            {
                uint helpId = ErrorHelpIdStart;
                // Example: errorCode 0x1234 gives 0x60000000 + 0x123400 = 0x60123400. The low byte
                // stays 0.
                helpId += (uint)errorCode << 8;

                obj.SetValue(HelpIdProperty, helpId);
            }
        }
    }
}
