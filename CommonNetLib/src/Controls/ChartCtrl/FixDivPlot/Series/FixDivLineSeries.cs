using System;
using System.Collections.Generic;
using System.Globalization;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.ChartCtrl.Series;
using CommonNetLib.Common;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Legend;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series
{
    /// <summary>
    /// Line series with its own scaling on a fixed-division plot. On each axis a value v is drawn
    /// at division (v - offset) / gain, so series with different units share one grid: offset is
    /// the value at division 0 and gain the units per division. The series also holds its tracker
    /// values and its legend entry.
    /// </summary>
    public class FixDivLineSeries : LineSeries
    {
        #region Nested Types

        /// <summary>
        /// Scaling of the series on one axis.
        /// </summary>
        private class AxisScaling
        {
            public double Gain = double.NaN;
            public double Offset = double.NaN;
            public string Unit = string.Empty;
            public int DecimalPlaces;
            public bool Autoscaling;
            public bool IsZoomed;
            public double UnzoomedGain;
            public double UnzoomedOffset;

            public bool IsValid
            {
                get { return !double.IsNaN(Offset) && Gain > 0 && !double.IsInfinity(Gain); }
            }
        }

        #endregion

        #region Constants and Fields

        private readonly AxisScaling _x = new AxisScaling();
        private readonly AxisScaling _y = new AxisScaling();
        private readonly FixDivSerieInfo _serieInfo = new FixDivSerieInfo();
        private NumberStyles _yNumberStyle = NumberStyles.Float;
        private uint _yDataSize;
        private double _yVariableMinimum;
        private double _yVariableMaximum;
        private double _trackerXValue = double.NaN;
        private double _trackerYValue = double.NaN;

        #endregion

        #region Events

        public event EventHandler<GenericEventArgs<FixDivAxisGainOffsetScaling>> YAxisScalingGainChanged;

        public event EventHandler<GenericEventArgs<FixDivAxisGainOffsetScaling>> YAxisScalingOffsetChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The legend entry, filled by UpdateLegend.
        /// </summary>
        public FixDivSerieInfo SerieInfo
        {
            get { return _serieInfo; }
        }

        public ScreenPoint DraglineTrackerPosition { get; set; }

        /// <summary>
        /// Index of the channel selected in the recorder settings; 0, the first channel, until set.
        /// </summary>
        public int SelectedIndex { get; set; }

        public bool IsXAxisZoomed
        {
            get { return _x.IsZoomed; }
        }

        private bool IsSampleAndHold
        {
            get
            {
                var fixDivPlotModel = PlotModel as FixDivPlotModel;
                return fixDivPlotModel != null && fixDivPlotModel.IsSampleAndHold;
            }
        }

        #endregion

        #region Points

        public void ClearPoints()
        {
            Points.Clear();
        }

        public void AddPoint(DataPoint point)
        {
            Points.Add(point);
        }

        #endregion

        #region X Axis Scaling

        public void SetXAxisAutoscaling(bool autoscaling)
        {
            _x.Autoscaling = autoscaling;
        }

        /// <summary>
        /// Spreads min..max over all divisions of the x axis and ends a zoom.
        /// </summary>
        public void SetXAxisMinMaxValue(double minimum, double maximum)
        {
            _x.Offset = minimum;
            _x.Gain = (maximum - minimum) / GetNbOfDivs(XAxis);
            _x.IsZoomed = false;
        }

        public void GetXAxisMinMaxValue(out double minimum, out double maximum, out string unit)
        {
            minimum = _x.Offset;
            maximum = _x.Offset + _x.Gain * GetNbOfDivs(XAxis);
            unit = _x.Unit;
        }

        public void SetXAxisUnit(string unit)
        {
            _x.Unit = unit ?? string.Empty;
        }

        public void SetXAxisDecimalPlaces(int decimalPlaces)
        {
            _x.DecimalPlaces = decimalPlaces;
        }

        public void GetXAxisScalingGain(out double gain, out string unit)
        {
            gain = _x.Gain;
            unit = _x.Unit;
        }

        public void GetXAxisScalingOffset(out double offset, out string unit)
        {
            offset = _x.Offset;
            unit = _x.Unit;
        }

        #endregion

        #region Y Axis Scaling

        public void SetYAxisAutoscaling(bool autoscaling)
        {
            _y.Autoscaling = autoscaling;
        }

        public bool IsYAxisAutoscaling()
        {
            return _y.Autoscaling;
        }

        public void SetYAxisScalingGain(double gain)
        {
            SetYScaling(gain, _y.Offset);
        }

        public void SetYAxisScalingOffset(double offset)
        {
            SetYScaling(_y.Gain, offset);
        }

        public void GetYAxisScalingGain(out double gain, out string unit)
        {
            gain = _y.Gain;
            unit = _y.Unit;
        }

        public void GetYAxisScalingOffset(out double offset, out string unit)
        {
            offset = _y.Offset;
            unit = _y.Unit;
        }

        public void SetYAxisUnit(string unit)
        {
            _y.Unit = unit ?? string.Empty;
        }

        public void SetYAxisDecimalPlaces(int decimalPlaces)
        {
            _y.DecimalPlaces = decimalPlaces;
        }

        public void GetYAxisDecimalPlaces(out int decimalPlaces)
        {
            decimalPlaces = _y.DecimalPlaces;
        }

        /// <summary>
        /// HexNumber shows the tracker value in hex.
        /// </summary>
        public void SetYAxisNumberStyle(NumberStyles numberStyle)
        {
            _yNumberStyle = numberStyle;
        }

        /// <summary>
        /// Size of the recorded variable in bytes; gives the digits of a hex tracker value.
        /// </summary>
        public void SetYAxisDataSize(uint dataSize)
        {
            _yDataSize = dataSize;
        }

        /// <summary>
        /// Range of the recorded variable; autoscaling falls back to it while there are no points.
        /// </summary>
        public void SetYAxisVariableRange(double minimum, double maximum)
        {
            _yVariableMinimum = minimum;
            _yVariableMaximum = maximum;
        }

        /// <summary>
        /// The values at the first and the last division of the y axis.
        /// </summary>
        public bool GetYAxisMinMaxScaling(out FixDivAxisMinMaxScaling scaling)
        {
            scaling = new FixDivAxisMinMaxScaling
            {
                MinValue = _y.Offset,
                MaxValue = _y.Offset + _y.Gain * GetNbOfDivs(YAxis),
                DecimalPlaces = _y.DecimalPlaces,
                Unit = _y.Unit,
                Style = _yNumberStyle
            };
            return true;
        }

        /// <summary>
        /// Spreads MinValue..MaxValue over all divisions of the y axis; an empty or reversed
        /// range is ignored.
        /// </summary>
        public void SetYAxisMinMaxScaling(FixDivAxisMinMaxScaling scaling)
        {
            if (scaling != null && scaling.MaxValue > scaling.MinValue)
            {
                SetYScaling((scaling.MaxValue - scaling.MinValue) / GetNbOfDivs(YAxis), scaling.MinValue);
            }
        }

        /// <summary>
        /// Fits the y values of the points within the x range (without points: the variable
        /// range) into the divisions of the y axis. A single value is put in the middle.
        /// </summary>
        public void CalculateYAxisScaling()
        {
            double minimum = double.NaN;
            double maximum = double.NaN;
            double xMinimum, xMaximum;
            string unit;
            GetXAxisMinMaxValue(out xMinimum, out xMaximum, out unit);
            foreach (var point in Points)
            {
                if (double.IsNaN(point.Y) || (_x.IsValid && (point.X < xMinimum || point.X > xMaximum)))
                {
                    continue;
                }

                if (double.IsNaN(minimum) || point.Y < minimum) minimum = point.Y;
                if (double.IsNaN(maximum) || point.Y > maximum) maximum = point.Y;
            }

            if (double.IsNaN(minimum))
            {
                if (!(_yVariableMaximum > _yVariableMinimum))
                {
                    return;
                }

                minimum = _yVariableMinimum;
                maximum = _yVariableMaximum;
            }

            if (maximum == minimum)
            {
                double delta = minimum == 0.0 ? 1.0 : Math.Abs(minimum) / 2.0;
                minimum -= delta;
                maximum += delta;
            }

            SetYScaling((maximum - minimum) / GetNbOfDivs(YAxis), minimum);
        }

        /// <summary>
        /// Recomputes the scaling of the autoscaled (or, with force, of both) axes that are not
        /// zoomed: x spans the points, y fits them.
        /// </summary>
        public void RefreshAutoAxes(bool force)
        {
            if ((_x.Autoscaling || force) && !_x.IsZoomed && Points.Count > 1)
            {
                double minimum = double.MaxValue;
                double maximum = double.MinValue;
                foreach (var point in Points)
                {
                    minimum = Math.Min(minimum, point.X);
                    maximum = Math.Max(maximum, point.X);
                }

                if (maximum > minimum)
                {
                    SetXAxisMinMaxValue(minimum, maximum);
                }
            }

            if ((_y.Autoscaling || force) && !_y.IsZoomed)
            {
                CalculateYAxisScaling();
            }
        }

        private void SetYScaling(double gain, double offset)
        {
            var gainChanged = !gain.Equals(_y.Gain);
            var offsetChanged = !offset.Equals(_y.Offset);
            _y.Gain = gain;
            _y.Offset = offset;

            var scaling = new FixDivAxisGainOffsetScaling { Gain = gain, Offset = offset, DecimalPlaces = _y.DecimalPlaces, Unit = _y.Unit };
            var gainHandler = YAxisScalingGainChanged;
            if (gainChanged && gainHandler != null)
            {
                gainHandler(this, new GenericEventArgs<FixDivAxisGainOffsetScaling>(scaling));
            }

            var offsetHandler = YAxisScalingOffsetChanged;
            if (offsetChanged && offsetHandler != null)
            {
                offsetHandler(this, new GenericEventArgs<FixDivAxisGainOffsetScaling>(scaling));
            }
        }

        private static int GetNbOfDivs(Axis axis)
        {
            var fixDivAxis = axis as FixDivLinearAxis;
            return fixDivAxis != null ? fixDivAxis.GetNbOfDivs() : 1;
        }

        #endregion

        #region Zoom

        /// <summary>
        /// Shows only the divisions minimum..maximum of the given axis, spread over all its
        /// divisions. The scaling before the first zoom is kept for UndoZoom.
        /// </summary>
        public void SetZoomMinMax(double minimum, double maximum, FixDivLinearAxis axis)
        {
            var scaling = GetScaling(axis);
            if (scaling == null)
            {
                return;
            }

            if (!scaling.IsZoomed)
            {
                scaling.UnzoomedGain = scaling.Gain;
                scaling.UnzoomedOffset = scaling.Offset;
                scaling.IsZoomed = true;
            }

            var gain = (maximum - minimum) * scaling.Gain / axis.GetNbOfDivs();
            var offset = scaling.Offset + minimum * scaling.Gain;
            SetScaling(scaling, gain, offset);
        }

        /// <summary>
        /// Restores the scaling from before the first zoom on the given axis.
        /// </summary>
        public void UndoZoom(double unzoomMinimum, double unzoomMaximum, FixDivLinearAxis axis)
        {
            var scaling = GetScaling(axis);
            if (scaling != null && scaling.IsZoomed)
            {
                scaling.IsZoomed = false;
                SetScaling(scaling, scaling.UnzoomedGain, scaling.UnzoomedOffset);
            }
        }

        private AxisScaling GetScaling(Axis axis)
        {
            return axis == null ? null : axis == XAxis ? _x : axis == YAxis ? _y : null;
        }

        private void SetScaling(AxisScaling scaling, double gain, double offset)
        {
            if (scaling == _y)
            {
                SetYScaling(gain, offset);
            }
            else
            {
                scaling.Gain = gain;
                scaling.Offset = offset;
            }
        }

        #endregion

        #region Screen Mapping

        /// <summary>
        /// Screen position of a value pair of this series; unchanged without fixed-division axes.
        /// </summary>
        public void ValueToScreen(double x, double y, ref ScreenPoint position)
        {
            var xAxis = XAxis as FixDivLinearAxis;
            var yAxis = YAxis as FixDivLinearAxis;
            if (xAxis != null && yAxis != null)
            {
                position.X = xAxis.XValueToScreen((x - _x.Offset) / _x.Gain);
                position.Y = yAxis.YValueToScreen((y - _y.Offset) / _y.Gain);
            }
        }

        protected override ScreenPoint Transform(DataPoint point)
        {
            var position = new ScreenPoint(double.NaN, double.NaN);
            ValueToScreen(point.X, point.Y, ref position);
            return position;
        }

        protected override DataPoint InverseTransform(ScreenPoint point)
        {
            var xAxis = XAxis as FixDivLinearAxis;
            var yAxis = YAxis as FixDivLinearAxis;
            if (xAxis == null || yAxis == null)
            {
                return new DataPoint(double.NaN, double.NaN);
            }

            return new DataPoint(_x.Offset + xAxis.XScreenToValue(point.X) * _x.Gain, _y.Offset + yAxis.YScreenToValue(point.Y) * _y.Gain);
        }

        /// <summary>
        /// Nothing is drawn until both scalings are valid. With sample-and-hold each value is held
        /// until the next point (steps).
        /// </summary>
        protected override IList<ScreenPoint> GetScreenPoints()
        {
            var result = new List<ScreenPoint>();
            if (!_x.IsValid || !_y.IsValid || !(XAxis is FixDivLinearAxis) || !(YAxis is FixDivLinearAxis))
            {
                return result;
            }

            var hold = IsSampleAndHold;
            foreach (var point in Points)
            {
                var position = Transform(point);
                if (hold && result.Count > 0)
                {
                    result.Add(new ScreenPoint(position.X, result[result.Count - 1].Y));
                }

                result.Add(position);
            }

            return result;
        }

        #endregion

        #region Tracker

        /// <summary>
        /// Takes the tracker's x value from its screen position and reads the y value there.
        /// </summary>
        public void OnTrackerMoved(ScreenPoint position)
        {
            var xAxis = XAxis as FixDivLinearAxis;
            if (xAxis != null)
            {
                _trackerXValue = _x.Offset + xAxis.XScreenToValue(position.X) * _x.Gain;
            }

            UpdateYValuesAtCurrentTrackerPosition();
        }

        public double GetCurrentXValueOfDraglineTracker()
        {
            return _trackerXValue;
        }

        /// <summary>
        /// The trigger's x value is kept by the plot model; 0 on another model.
        /// </summary>
        public double GetCurrentXValueOfTriggerTracker()
        {
            var fixDivPlotModel = PlotModel as FixDivPlotModel;
            return fixDivPlotModel != null ? fixDivPlotModel.TriggerInfo.XValue : 0.0;
        }

        public void GetXAxisTrackerValue(out double x, out string unit)
        {
            x = _trackerXValue;
            unit = _x.Unit;
        }

        public void GetYAxisTrackerValue(out double y, out string unit)
        {
            y = _trackerYValue;
            unit = _y.Unit;
        }

        /// <summary>
        /// The y value at the tracker: held from the point before it with sample-and-hold,
        /// interpolated when allowed, else from the nearer point. NaN outside the points.
        /// </summary>
        public void UpdateYValuesAtCurrentTrackerPosition()
        {
            var x = _trackerXValue;
            _trackerYValue = double.NaN;
            for (int i = 0; i < Points.Count; i++)
            {
                var a = Points[i];
                if (a.X == x)
                {
                    _trackerYValue = a.Y;
                    break;
                }

                if (i + 1 < Points.Count && a.X < x && x < Points[i + 1].X)
                {
                    var b = Points[i + 1];
                    if (IsSampleAndHold)
                    {
                        _trackerYValue = a.Y;
                    }
                    else if (CanTrackerInterpolatePoints)
                    {
                        _trackerYValue = a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
                    }
                    else
                    {
                        _trackerYValue = (x - a.X <= b.X - x) ? a.Y : b.Y;
                    }

                    break;
                }
            }
        }

        #endregion

        #region Legend

        /// <summary>
        /// Fills the legend entry (title, colour, y scale and offset, tracker value) and the plot
        /// model's timebase info (x scale and tracker time).
        /// </summary>
        public void UpdateLegend()
        {
            _serieInfo.Title = Title;
            _serieInfo.Color = Color;
            _serieInfo.Scale = FormatValue(_y.Gain, _y.DecimalPlaces, false) + " " + _y.Unit + "/div";
            _serieInfo.Offset = FormatValue(_y.Offset, _y.DecimalPlaces, false) + " " + _y.Unit;
            _serieInfo.TrackerName = FormatValue(_trackerYValue, _y.DecimalPlaces, _yNumberStyle == NumberStyles.HexNumber) + " " + _y.Unit;

            var fixDivPlotModel = PlotModel as FixDivPlotModel;
            if (fixDivPlotModel != null)
            {
                fixDivPlotModel.TimebaseInfo.Timebase = FormatValue(_x.Gain, _x.DecimalPlaces, false) + " " + _x.Unit + "/div";
                fixDivPlotModel.TimebaseInfo.TrackerPosition = FormatValue(_trackerXValue, _x.DecimalPlaces, false) + " " + _x.Unit;
            }
        }

        /// <summary>
        /// NaN gives an empty text; hex shows two digits per byte of the variable.
        /// </summary>
        private string FormatValue(double value, int decimalPlaces, bool hex)
        {
            if (double.IsNaN(value))
            {
                return string.Empty;
            }

            return hex
                ? ((long)value).ToString("X" + (2 * _yDataSize), CultureInfo.CurrentCulture)
                : value.ToString("F" + Math.Max(decimalPlaces, 0), CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
