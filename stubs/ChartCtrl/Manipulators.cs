// Stand-in for the OxyPlot-2013 mouse manipulation types of the chart fork (ManipulatorBase,
// ManipulationEventArgs, OxyMouseEventArgs, ResetManipulator). Written from the callers;
// compiled into CommonNetLib.
namespace CommonNetLib.ChartCtrl
{
    /// <summary>
    /// Mouse data handed to the plot model.
    /// </summary>
    public class OxyMouseEventArgs
    {
        public ScreenPoint Position { get; set; }

        /// <summary>
        /// Set by a handler to stop further processing.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The position of a manipulation step.
    /// </summary>
    public class ManipulationEventArgs
    {
        public ManipulationEventArgs(ScreenPoint currentPosition)
        {
            CurrentPosition = currentPosition;
        }

        public ScreenPoint CurrentPosition { get; private set; }
    }

    /// <summary>
    /// A mouse gesture on a plot control: Started at button down, Delta while moving, Completed
    /// at button up.
    /// </summary>
    public abstract class ManipulatorBase
    {
        protected ManipulatorBase(IPlotControl plotControl)
        {
            PlotControl = plotControl;
        }

        public IPlotControl PlotControl { get; private set; }

        public virtual void Started(ManipulationEventArgs e)
        {
        }

        public virtual void Delta(ManipulationEventArgs e)
        {
        }

        public virtual void Completed(ManipulationEventArgs e)
        {
        }
    }

    /// <summary>
    /// Resets all axes of the plot (undoes zoom) when started.
    /// </summary>
    public class ResetManipulator : ManipulatorBase
    {
        public ResetManipulator(IPlotControl plotControl)
            : base(plotControl)
        {
        }

        public override void Started(ManipulationEventArgs e)
        {
            PlotControl.Reset(null);
        }
    }
}
