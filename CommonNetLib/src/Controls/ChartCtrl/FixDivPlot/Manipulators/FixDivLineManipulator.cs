using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Wpf;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Wpf;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Manipulators
{
    /// <summary>
    /// A vertical line over the plot area that follows the manipulation: shown at Started, moved
    /// by Delta, removed at Completed.
    /// </summary>
    public abstract class FixDivLineManipulator : ManipulatorBase
    {
        private readonly Line _line;

        protected FixDivLineManipulator(FixDivPlot.Wpf.FixDivPlot plot, int zIndex, Brush stroke)
            : base(plot)
        {
            Plot = plot;
            _line = new Line { Stroke = stroke, StrokeThickness = 1, IsHitTestVisible = false };
            Panel.SetZIndex(_line, zIndex);
        }

        protected FixDivPlot.Wpf.FixDivPlot Plot { get; private set; }

        /// <summary>
        /// Screen position of the line.
        /// </summary>
        public ScreenPoint Position { get; set; }

        protected Line Line
        {
            get { return _line; }
        }

        public override void Started(ManipulationEventArgs e)
        {
            Delta(e);
        }

        /// <summary>
        /// Moves the line to the X of the position; a position that is not a number is ignored.
        /// </summary>
        public override void Delta(ManipulationEventArgs e)
        {
            var x = GetLineX(e.CurrentPosition);
            var model = Plot.ActualModel;
            if (double.IsNaN(x) || model == null)
            {
                return;
            }

            Position = new ScreenPoint(x, e.CurrentPosition.Y);
            _line.X1 = x;
            _line.X2 = x;
            _line.Y1 = model.PlotArea.Top;
            _line.Y2 = model.PlotArea.Bottom;
            Plot.ShowOverlay(_line);
        }

        public override void Completed(ManipulationEventArgs e)
        {
            Plot.HideOverlay(_line);
        }

        protected virtual double GetLineX(ScreenPoint position)
        {
            return position.X;
        }
    }
}
