// Stand-in for System.Windows.Interactivity (the Blend SDK assembly, not served): TriggerAction<T>,
// the base of an action attached to an element and run when its trigger fires.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An action attached to an element of type T; Invoke runs it.
    /// </summary>
    public abstract class TriggerAction<T> : DependencyObject where T : DependencyObject
    {
        /// <summary>
        /// The element the action is attached to; null while detached.
        /// </summary>
        protected T AssociatedObject { get; }

        protected abstract void Invoke(object parameter);
    }
}
