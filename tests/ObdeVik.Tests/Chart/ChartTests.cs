/*
 * Checks the fixed-division chart's scaling without any WPF type. A helper builds a model with a
 * 10-division x axis and an 8-division y axis, attaches one line series and fills it with points.
 * Each test then drives the series or an axis through its scaling setters and reads the result
 * back. The model is updated after the axes and series are added and before any point goes in.
 */
using System.Collections.Generic;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using Xunit;
using FixDivPlotModel = CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel.FixDivPlotModel;

namespace ObdeVik.Tests
{
    /// <summary>
    /// The chart's scaling paths (no WPF type in them): a fixed-division plot as the recorder
    /// panel builds it (10 x divisions, 8 y divisions).
    /// </summary>
    public class ChartTests
    {
        /// <summary>
        /// Points get x = 0, 1, 2, … in input order, and the x range is set from 0 to the point
        /// count, so four values span 0 to 4; with no values the series stays empty and the x range
        /// is 0 to 0.
        /// </summary>
        private static FixDivLineSeries RecorderSeries(params double[] yValues)
        {
            var model = new FixDivPlotModel();
            var xAxis = new FixDivLinearAxis(model, AxisPosition.Bottom);
            xAxis.SetNbOfDivs(10);
            var yAxis = new FixDivLinearAxis(model, AxisPosition.Left);
            yAxis.SetNbOfDivs(8);
            model.Axes.Add(xAxis);
            model.Axes.Add(yAxis);
            var series = new FixDivLineSeries();
            model.Series.Add(series);
            model.Update(true);
            for (int i = 0; i < yValues.Length; i++)
            {
                series.AddPoint(new DataPoint(i, yValues[i]));
            }

            series.SetXAxisMinMaxValue(0, yValues.Length);
            return series;
        }

        [Fact]
        public void GainAndOffsetGiveTheValuesAtTheFirstAndLastDivision()
        {
            var series = RecorderSeries();
            var gains = new List<double>();
            series.YAxisScalingGainChanged += (sender, args) => gains.Add(args.Parameter.Gain);

            // The offset is the value at the first y division and the gain is the step per
            // division, so the last of the 8 divisions sits at -10 + 8 × 2.5 = 10. Only the gain
            // setter is expected to raise the handler, so gains holds exactly one entry.
            series.SetYAxisScalingGain(2.5);
            series.SetYAxisScalingOffset(-10);
            FixDivAxisMinMaxScaling scaling;
            series.GetYAxisMinMaxScaling(out scaling);

            Assert.Equal(-10, scaling.MinValue);
            Assert.Equal(10, scaling.MaxValue);
            Assert.Equal(new[] { 2.5 }, gains);
        }

        [Fact]
        public void AutoscaleFitsThePointsIntoTheDivisionsAndMinMaxSetsTheGain()
        {
            var series = RecorderSeries(1, -3, 5, 2);
            series.SetYAxisAutoscaling(true);

            // Autoscaling takes the lowest and highest y of the points 1, -3, 5 and 2, which are
            // -3 and 5.
            series.RefreshAutoAxes(false);
            FixDivAxisMinMaxScaling scaling;
            series.GetYAxisMinMaxScaling(out scaling);
            Assert.Equal(-3, scaling.MinValue);
            Assert.Equal(5, scaling.MaxValue);

            // A range of 0 to 16 over the 8 y divisions gives a gain of (16 - 0) / 8 = 2 and an
            // offset of 0; the unit string is read but not checked.
            scaling.MinValue = 0;
            scaling.MaxValue = 16;
            series.SetYAxisMinMaxScaling(scaling);
            double gain, offset;
            string unit;
            series.GetYAxisScalingGain(out gain, out unit);
            series.GetYAxisScalingOffset(out offset, out unit);
            Assert.Equal(2, gain);
            Assert.Equal(0, offset);
        }

        [Fact]
        public void LinearAxisSplitsItsRangeIntoTheFixedDivisions()
        {
            var model = new FixDivPlotModel();
            var axis = new FixDivLinearAxis(model, AxisPosition.Bottom);
            // Five divisions give a default range of 0 to 5 before the bounds are changed to -4
            // and 6.
            axis.SetNbOfDivs(5);
            Assert.Equal(0, axis.Minimum);
            Assert.Equal(5, axis.Maximum);
            axis.Minimum = -4;
            axis.Maximum = 6;
            model.Axes.Add(axis);
            model.Update(false);

            // Measure and the model update both run before GetTickValues. The range 6 - (-4) = 10
            // over 5 divisions gives a major step of 2 and six ticks from -4 to 6.
            axis.Measure(null);
            IList<double> labels, ticks, minorTicks;
            axis.GetTickValues(out labels, out ticks, out minorTicks);

            Assert.Equal(2, axis.ActualMajorStep);
            Assert.Equal(new double[] { -4, -2, 0, 2, 4, 6 }, ticks);
        }
    }
}
