/*
 * Closes a tooltip when the attached trigger fires. It takes the ToolTip of TargetObject if that
 * is a FrameworkElement, otherwise the ToolTip of the element the action is attached to. It then
 * sets that tooltip object's IsOpen property to false through reflection.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interactivity;


namespace ObdeVik.Common
{
    public class HideTooltipAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty TargetObjectProperty =
            DependencyProperty.Register("TargetObject", typeof(object), typeof(HideTooltipAction));
        
        public object TargetObject
        {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }

        protected override void Invoke(Object parameter)
        {
            object control = null;
            var targetElement = TargetObject as FrameworkElement;

            // A TargetObject that is not a FrameworkElement, or is unset, falls back to the
            // associated element.
            if (targetElement != null)
            {
                control = targetElement.ToolTip;
            }
            else if(AssociatedObject != null)
            {
                control = AssociatedObject.ToolTip;
            }

            if (control != null)
            {
                // Reflection lets any tooltip object with an IsOpen property be closed; a plain
                // string tooltip has none, so nothing happens.
                var property = control.GetType().GetProperty
                    ("IsOpen", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod);

                if (property != null)
                {
                    property.SetValue(control, false, null);
                }
            }
        }
    }
}
