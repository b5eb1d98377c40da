/*
 * Provides a linear axis split into a fixed number of equal divisions. At construction the range
 * is 0 to the division count with a tick increment of 1, and Measure sets ActualMajorStep to the
 * range divided by that count. UpdateFromSeries caches the FixDivLineSeries passed in and all
 * FixDivLineSeries of the plot model. Zoom, undo-zoom and tracker queries work through those
 * cached series, which rescale themselves; the axis's own Minimum and Maximum are left alone.
 * Value-to-screen conversions map Minimum..Maximum onto the ScreenMin..ScreenMax pixel span with
 * flooring, and an optional discrete mode snaps each value to the centre of its tick cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.PlotModel;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Series;
using CommonNetLib.Controls.ChartCtrl.FixDivPlot.Render;

namespace CommonNetLib.Controls.ChartCtrl.FixDivPlot.Axes
{
    public class FixDivLinearAxis : Axis
    {
        /// <summary>
        /// Sets the rendering defaults: no labels, no tick marks, dotted major gridlines and no
        /// fractions. It then sets one division before calling InitTickIncrements, because that
        /// call derives the maximum from _nbOfDivs.
        /// </summary>
        public FixDivLinearAxis(FixDivPlotModel plotModel)
        {
            this.RenderLabels = false; // don't draw y-value labels
            this.MajorTickSize = 4.0; // very small tick marks
            this.MajorGridlineStyle = LineStyle.Dot; // dotted vertical gridlines
            this.FractionUnit = 1.0; // don't use fractions
            this.FractionUnitSymbol = null;
            this.FormatAsFractions = false;
            this.TickStyle = TickStyle.None; // don't draw small, orthogonal line markers for ticks at Axis

            this._fixDivPlotModel = plotModel;
            this._tickIncrement = 1.0; // trivial values
            this._firstTickValue = 0.0;
            this._decCount = 0;
            this._nbOfDivs = 1;

            this._zoomLimit = AbsoluteMaximum;

            this.InitTickIncrements();
        }

        /// <summary>
        /// Chains to the basic constructor first, so all defaults and the 0..1 range are in place
        /// before the position and title are set.
        /// </summary>
        public FixDivLinearAxis(FixDivPlotModel plotModel, AxisPosition pos, String title)
            : this(plotModel)
        {
            this.Position = pos;
            this.Title = title;
        }

        /// <summary>
        /// Passes NaN for both steps to the full constructor, and by default NaN for both bounds.
        /// It then hides minor ticks and minor gridlines and turns panning off.
        /// </summary>
        public FixDivLinearAxis(
            FixDivPlotModel plotModel,
            AxisPosition pos,
            double minimum = double.NaN, double maximum = double.NaN,
            String title = null)
            : this(plotModel, pos, minimum, maximum, double.NaN, double.NaN, title)
        {
            this.ShowMinorTicks = false; //minor ticks are not shown.
            this.MinorGridlineThickness = 0.0; //minor gridlines are not shown.
            this.IsPanEnabled = false; //pan is disabled.
        }

        /// <summary>
        /// These assignments run after the chained constructors, so they replace the range set by
        /// InitTickIncrements. _unzoomMin and _unzoomMax still hold 0 and the division count, which
        /// is what UndoZoom hands to the series.
        /// </summary>
        public FixDivLinearAxis(
            FixDivPlotModel plotModel,
            AxisPosition pos,
            double minimum, double maximum,
            double majorStep, double minorStep,
            String title = null)
            : this(plotModel, pos, title)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
            this.MajorStep = majorStep;
            this.MinorStep = minorStep;
        }

        public bool RenderLabels { get; set; }
        public bool FormatAsFractions { get; set; }
        public double FractionUnit { get; set; }
        public String FractionUnitSymbol { get; set; }

        /// <summary>
        /// When FormatAsFractions is set, the value is passed to FractionHelper with FractionUnit,
        /// FractionUnitSymbol, a tolerance of 1e-6 and ActualCulture. The constructor leaves this
        /// off, with a unit of 1.
        /// </summary>
        public override String FormatValue(double x)
        {
            if (this.FormatAsFractions)
            {
                return FractionHelper.ConvertToFractionString(x, this.FractionUnit, this.FractionUnitSymbol, 1e-6, this.ActualCulture);
            }

            return base.FormatValue(x);
        }

        public override Boolean IsXyAxis() { return true; }

        /// <summary>
        /// UpdateTransform removes the top and bottom padding from the bounds height; left and
        /// right padding are not used there.
        /// </summary>
        public OxyThickness Padding { get; set; }

        /// <summary>
        /// Both lists are cleared first, so repeated calls do not pile up duplicates. The visible
        /// list keeps only the FixDivLineSeries from the argument; the all list takes every
        /// FixDivLineSeries in PlotModel.Series. If PlotModel is null, the all list stays empty,
        /// and then zoom and undo-zoom reach no series.
        /// </summary>
        internal override void UpdateFromSeries(IEnumerable<CommonNetLib.ChartCtrl.Series.Series> series)
        {
            this._relatedVisibleSeries.Clear();
            FixDivLineSeries singleSeries;
            foreach (var s in series)
            {
                singleSeries = s as FixDivLineSeries;
                if (singleSeries != null) this._relatedVisibleSeries.Add(singleSeries);
            }

            this._relatedAllSeries.Clear();
            FixDivLineSeries allSeries;
            if (this.PlotModel != null)
            {
                foreach (var s in this.PlotModel.Series)
                {
                    allSeries = s as FixDivLineSeries;
                    if (allSeries != null) this._relatedAllSeries.Add(allSeries);
                }
            }
        }

        /// <summary>
        /// A new FixDivHorizontalAndVerticalAxisRenderer is created on every call; the axis layer
        /// argument is not passed to it.
        /// </summary>
        public override void Render(IRenderContext rc, CommonNetLib.ChartCtrl.PlotModel model, AxisLayer axisLayer, int pass)
        {
            var renderer = new FixDivHorizontalAndVerticalAxisRenderer(rc, model);
            renderer.Render(this, pass);
        }

        /// <summary>
        /// The major step is the range divided by the division count. For example, 0..10 with 5
        /// divisions gives 2, so the gridlines split the axis into exactly that many parts. With
        /// zero divisions the result is infinity, or NaN when the range is also zero.
        /// </summary>
        public override OxySize Measure(IRenderContext rc)
        {
            var min = this.ActualMinimum;
            var max = this.ActualMaximum;

            this.ActualMajorStep = Math.Abs(max - min) / this._nbOfDivs;

            return this.InternalMeasure(rc);
        }

        /// <summary>
        /// Label sizes count only when RenderLabels is set; it is off by default, so the size then
        /// comes from ticks and AxisTickToLabelDistance alone. Horizontal axes grow in height and
        /// other axes in width. TickStyle.None, the default here, adds nothing; Crossing adds three
        /// quarters of the tick size.
        /// </summary>
        public virtual OxySize InternalMeasure(IRenderContext rc)
        {
            IList<double> tmp, majorLabelValues, minorLabelValues;
            this.GetTickValues(out majorLabelValues, out tmp, out minorLabelValues);

            OxySize maximumTextSize = new OxySize();
            OxySize titleSize = new OxySize();

            if (this.RenderLabels)
            {
                foreach (double labelValue in majorLabelValues)
                {
                    var text = this.FormatValue(labelValue);
                    OxySize size = rc.MeasureText(text, this.ActualFont, this.ActualFontSize, this.ActualFontWeight);

                    if (size.Width > maximumTextSize.Width)
                    {
                        maximumTextSize.Width = size.Width;
                    }

                    if (size.Height > maximumTextSize.Height)
                    {
                        maximumTextSize.Height = size.Height;
                    }
                }

                // The title is measured with the axis label font, and only when labels are
                // rendered. Otherwise titleSize stays zero and no title distance is added.
                titleSize = rc.MeasureText(this.ActualTitle, this.ActualFont, this.ActualFontSize, this.ActualFontWeight);
            }

            var width = 0d;
            var height = 0d;
            if (this.IsHorizontal())
            {
                switch (this.TickStyle)
                {
                    case TickStyle.Outside:
                        height += this.MajorTickSize;
                        break;
                    case TickStyle.Crossing:
                        height += this.MajorTickSize * 0.75;
                        break;
                }

                height += this.AxisTickToLabelDistance;
                height += maximumTextSize.Height;

                if (titleSize.Height > 0)
                {
                    height += this.AxisTitleDistance;
                    height += titleSize.Height;
                }
            }
            else
            {
                switch (this.TickStyle)
                {
                    case TickStyle.Outside:
                        width += this.MajorTickSize;
                        break;
                    case TickStyle.Crossing:
                        width += this.MajorTickSize * 0.75;
                        break;
                }

                width += this.AxisTickToLabelDistance;
                width += maximumTextSize.Width;

                // For a non-horizontal axis the title's height, not its width, is added to the
                // width.
                if (titleSize.Height > 0)
                {
                    width += this.AxisTitleDistance;
                    width += titleSize.Height;
                }
            }

            return new OxySize(width, height);
        }

        /// <summary>
        /// Undoes the zoom before the base reset, so the series return to the unzoomed bounds
        /// first.
        /// </summary>
        public override void Reset()
        {
            this.UndoZoom();
            base.Reset();
        }

        /// <summary>
        /// Does nothing when zooming is disabled or Minimum equals Maximum. Also returns when
        /// maximum &gt;= minimum is false, which covers reversed bounds and NaN. Each series in
        /// _relatedAllSeries, including any that are hidden, applies the new range itself.
        /// </summary>
        public void SetZoomMinMax(double minimum, double maximum)
        {
            if ((this.IsZoomEnabled) && (this.Minimum != this.Maximum))
            {
                if (!(maximum >= minimum)) return; // Faulty values can result from mouse wheel actions. Simply ignore it.

                foreach (var s in this._relatedAllSeries)
                {
                    s.SetZoomMinMax(minimum, maximum, this); // The series adapts itself in order to show all points
                }
            }
        }

        /// <summary>
        /// Moves the trigger tracker to the screen point of the first visible series whose trigger
        /// tracker lies right of that series' x offset. Nothing moves if no series qualifies or the
        /// model is not a FixDivPlotModel.
        /// </summary>
        public void SetNewTriggerTrackerPositionWithinZoomRange()
        {
            ScreenPoint mousePosition = new ScreenPoint();
            if (this.GetCurrentMousePositionOfTriggerTrackerWithinZoomRange(ref mousePosition))
            {
                FixDivPlotModel fixDivPlotModel = this.PlotModel as FixDivPlotModel;
                if (fixDivPlotModel != null)
                {
                    fixDivPlotModel.SetNewTriggerTrackerPosition(mousePosition);
                }
            }
        }

        /// <summary>
        /// Same as the trigger version, using each series' ordinary tracker value.
        /// </summary>
        public void SetNewTrackerPositionWithinZoomRange()
        {
            ScreenPoint mousePosition = new ScreenPoint();
            if (this.GetCurrentMousePositionOfTrackerWithinZoomRange(ref mousePosition))
            {
                FixDivPlotModel fixDivPlotModel = this.PlotModel as FixDivPlotModel;
                if (fixDivPlotModel != null)
                {
                    fixDivPlotModel.SetNewTrackerPosition(mousePosition);
                }
            }
        }

        /// <summary>
        /// Hands the stored unzoom bounds to every series, then repositions both trackers. The
        /// trackers must be computed after the series have restored their scaling, or their screen
        /// positions would use the zoomed scale.
        /// </summary>
        public virtual void UndoZoom()
        {
            if (this.IsZoomEnabled)
            {
                foreach (var s in this._relatedAllSeries)
                {
                    s.UndoZoom(this._unzoomMin, this._unzoomMax, this); // The series adapts itself in order to show all points
                }

                this.SetNewTrackerPositionWithinZoomRange(); // Update the trackers position in case they are out of zoom range
                this.SetNewTriggerTrackerPositionWithinZoomRange();
            }
        }

        /// <summary>
        /// Overridable hook; this class answers false for every tick value.
        /// </summary>
        protected virtual Boolean IsLabelOnAxis(double tickVal)
        {
            return false;
        }

        /// <summary>
        /// For example, bounds with top 10 and height 200, with padding top 5 and bottom 15, become
        /// top 15 and height 180 before the base transform runs.
        /// </summary>
        internal override void UpdateTransform(OxyRect bounds)
        {
            bounds.Height -= (this.Padding.Bottom + this.Padding.Top);
            bounds.Top += this.Padding.Top;

            base.UpdateTransform(bounds);
        }

        /// <summary>
        /// Stores the bounds in Minimum/Maximum and also as the unzoom bounds that UndoZoom later
        /// passes to the series.
        /// </summary>
        private void SetMinMax(double minimum, double maximum)
        {
            this.Minimum = this._unzoomMin = minimum;
            this.Maximum = this._unzoomMax = maximum;
        }

        /// <summary>
        /// With 10 divisions this gives a 0..10 range with a fixed tick increment of 1 and no
        /// decimals.
        /// </summary>
        private void InitTickIncrements()
        {
            var maximum = (double)this._nbOfDivs;
            this.SetMinMax(0.0, maximum);
            this.SetTickIncrement(false, 1.0);
        }

        /// <summary>
        /// With a fixed increment, the decimal count comes from its power of ten. For 0.05, log10
        /// is -1.30, which floors to -2 and gives 2 decimals; for 1 it gives 0 decimals. With bAuto
        /// true, only the flag changes and the increment is kept.
        /// </summary>
        private void SetTickIncrement(bool bAuto, double newIncrement)
        {
            this._autoTicks = bAuto;
            if (!(this._autoTicks))
            {
                this._tickIncrement = newIncrement;
                var tickIncrementPowerOfTen = (int)Math.Floor(Math.Log10(this._tickIncrement));
                int decimals = 0;
                if (tickIncrementPowerOfTen < 0)
                {
                    decimals = (int)Math.Abs(tickIncrementPowerOfTen * 1.0);
                }
                this.SetDecimals(decimals);
            }
        }

        /// <summary>
        /// In discrete mode the first tick moves back one increment, so the first cell centre is
        /// not lost.
        /// </summary>
        private double GetFirstTickValue()
        {
            double firstTick = this._firstTickValue;
            if (this._discrete)
            {
                firstTick = this._firstTickValue - this._tickIncrement;
            }
            return firstTick;
        }

        /// <summary>
        /// A tick exactly at Maximum is still accepted. For example, with increment 1 and Maximum
        /// 10, the step from 9 to 10 is valid, but the next one to 11 returns false. A zero
        /// increment ends the sequence at once.
        /// </summary>
        private Boolean GetNextTickValue(double dCurrentTick, ref double dNextTick)
        {
            // No more major ticks
            if (this._tickIncrement == 0.0) return false;

            // Get next tick
            dNextTick = dCurrentTick + this._tickIncrement;
            if (dNextTick > this.Maximum) return false; // if it represents the last tick, stop here

            // A valid new tick has been found
            return true;
        }

        public void GetMinMax(out double minimum, out double maximum)
        {
            minimum = this.Minimum;
            maximum = this.Maximum;
        }

        /// <summary>
        /// Both this and GetAxisHeight take the absolute span between ScreenMax and ScreenMin, on X
        /// and on Y respectively.
        /// </summary>
        private double GetAxisLenght()
        {
            double axisLength;

            var sMax = this.ScreenMax;
            axisLength = Math.Abs((sMax.X - this.ScreenMin.X) * 1.0);

            return axisLength;
        }

        private double GetAxisHeight()
        {
            double axisHeight;

            var sMax = this.ScreenMax;
            axisHeight = Math.Abs((sMax.Y - this.ScreenMin.Y) * 1.0);

            return axisHeight;
        }

        /// <summary>
        /// Reverses the linear mapping over the X pixel span. On a horizontal, non-reversed axis
        /// with ScreenMin.X 100, ScreenMax.X 500 and range 0..10, a screen value of 300 gives 200 /
        /// 400 * 10 + 0 = 5. Equal bounds return Minimum, and a zero-length span returns 0.
        /// </summary>
        public double XScreenToValue(double screenVal)
        {
            if (this.Maximum == this.Minimum) return this.Minimum;

            double screenCoordinate;
            double screenLeft, screenRight;
            var sMin = this.ScreenMin;
            screenLeft = sMin.X;
            screenRight = this.ScreenMax.X;
            if (!this.IsHorizontal())
            {
                if (this.IsReversed)
                {
                    screenCoordinate = screenVal - screenRight;
                }
                else
                {
                    screenCoordinate = screenLeft - screenVal;
                }
            }
            else if (!this.IsReversed)
            {
                screenCoordinate = screenVal - screenLeft;
            }
            else
            {
                screenCoordinate = screenRight - screenVal;
            }

            var axisLength = this.GetAxisLenght();
            if (axisLength > 0.0)
            {
                return screenCoordinate * 1.0 / axisLength * (this.Maximum - this.Minimum) + this.Minimum;
            }

            return 0.0;
        }

        /// <summary>
        /// Works like XScreenToValue but over the Y span. The offset is measured from ScreenMax.Y
        /// or ScreenMin.Y depending on orientation and reversal, then scaled by the axis height.
        /// </summary>
        public double YScreenToValue(double screenVal)
        {
            if (this.Maximum == this.Minimum)
            {
                return this.Minimum;
            }

            double screenCoordinate;
            double screenTop, screenBottom;
            var sMax = this.ScreenMax;
            screenTop = sMax.Y;
            screenBottom = this.ScreenMin.Y;
            if (!this.IsHorizontal())
            {
                if (this.IsReversed)
                {
                    screenCoordinate = screenVal - screenBottom;
                }
                else
                {
                    screenCoordinate = screenTop - screenVal;
                }
            }
            else if (!this.IsReversed)
            {
                screenCoordinate = screenVal - screenTop;
            }
            else
            {
                screenCoordinate = screenBottom - screenVal;
            }

            var axisHeight = this.GetAxisHeight();
            return (axisHeight > 0.0) ? (screenCoordinate * 1.0 / axisHeight * (this.Maximum - this.Minimum) + this.Minimum)
                : 0.0;
        }

        /// <summary>
        /// Snaps to a tick cell by truncating, then returns the centre of that cell. The value is
        /// first nudged by 1e-10 away from zero, so a result that lands just below a multiple of
        /// the increment through rounding is not pushed into the cell before. For example, with
        /// increment 1, 2.7 maps to 2.5, while 2.99999999999 maps to 3.5. Truncation goes toward
        /// zero, so -0.3 gives 0.5.
        /// </summary>
        private double XValueToScreenDiscrete(double dValue)
        {

            double dComplement = 0.0000000001;
            if (dValue < 0) dComplement = -0.0000000001;

            int iTemp = (int)((dValue + dComplement) / this._tickIncrement);
            dValue = iTemp * this._tickIncrement;
            dValue += this._tickIncrement / 2.0;

            return this.XValueToScreenStandard(dValue);
        }

        /// <summary>
        /// Same cell snapping as the X version, but converted through the Y mapping.
        /// </summary>
        private double YValueToScreenDiscrete(double dValue)
        {
            double dComplement = 0.0000000001;
            if (dValue < 0) dComplement = -0.0000000001;

            int iTemp = (int)((dValue + dComplement) / this._tickIncrement);
            dValue = iTemp * this._tickIncrement;
            dValue += this._tickIncrement / 2.0;

            return this.YValueToScreenStandard(dValue);
        }

        /// <summary>
        /// Tick positions always use the standard X mapping, even in discrete mode.
        /// </summary>
        private double GetTickPos(double tickVal)
        {
            return this.XValueToScreenStandard(tickVal);
        }

        /// <summary>
        /// Acts only in auto mode. A zero range sets the increment to 0, which stops tick
        /// iteration. The length is a constant, not a measured one. Horizontal uses 100, whose
        /// power of ten is 2, giving 100 * 5 = 500. Otherwise it uses 5, whose floored log is 0,
        /// giving 1 * 5 = 5. Both cases use 0 decimals.
        /// </summary>
        private void RefreshTickIncrement()
        {
            if (!(this._autoTicks)) return;

            const double dPIXELS_PER_TEN_CHARS = 100;
            const double dPIXELS_PER_CHAR = 5;

            if (this.Maximum == this.Minimum)
            {
                this._tickIncrement = 0.0;
                return;
            }

            double axisLength = (this.IsHorizontal() ? dPIXELS_PER_TEN_CHARS : dPIXELS_PER_CHAR);

            int tickIncrementPowerOfTen = (int)Math.Floor(Math.Log10(axisLength));
            double axisIncrement = Math.Pow(10.0, tickIncrementPowerOfTen);
            var decimals = 0;
            if (tickIncrementPowerOfTen < 0)
            {
                decimals = (int)Math.Abs(tickIncrementPowerOfTen * 1.0);
            }

            this._tickIncrement = axisIncrement * (5.0);
            this.SetDecimals(decimals);
        }

        /// <summary>
        /// Finds the smallest multiple of the increment at or above Minimum.
        /// </summary>
        private void RefreshFirstTick()
        {
            // If no ticking is set, the first tick if the minimum one
            if (this._tickIncrement == 0.0)
            {
                this._firstTickValue = this.Minimum;
                return;
            }

            // With increment 1 and Minimum 2.3, truncation gives 2 and the loop raises it to 3.
            // With Minimum -2.3, truncation gives -2, the loop lowers it to -3, and because -3 is
            // not the minimum it goes back up to -2. With Minimum -3 the value stays at -3.
            if (this.Minimum == 0.0)
            {
                // If the minimum is equal to zero, the first tick is equal to 0
                this._firstTickValue = 0.0;
            }
            else if (this.Minimum > 0.0)
            {
                /* Calculation of the lowest acceptable value strictly higher than the minimum axis value
                 * and equal to a multiple of the tick "Increment" if the minimum is positive. */
                this._firstTickValue = (int)(this.Minimum / this._tickIncrement) * this._tickIncrement;

                while (this._firstTickValue < this.Minimum)
                {
                    this._firstTickValue += this._tickIncrement;
                }
            }
            else
            {
                /* Calculation of the highest acceptable value strictly lower than the minimum axis value
                 * and equal to a multiple of the tick "Increment" if the minimum is negative. */
                this._firstTickValue = (int)(this.Minimum / this._tickIncrement) * this._tickIncrement;

                while (this._firstTickValue > this.Minimum)
                {
                    this._firstTickValue -= this._tickIncrement;
                }

                if (this._firstTickValue != this.Minimum) this._firstTickValue += this._tickIncrement;
            }
        }

        private void SetDecimals(int decimals)
        {
            this._decCount = decimals;
        }

        public int GetNbOfDivs()
        {
            return this._nbOfDivs;
        }

        /// <summary>
        /// Resets the range to 0..nbOfDivs and the increment to 1, overwriting any Minimum/Maximum
        /// and unzoom bounds set earlier.
        /// </summary>
        public void SetNbOfDivs(int nbOfDivs)
        {
            this._nbOfDivs = nbOfDivs;

            this.InitTickIncrements();
        }

        /// <summary>
        /// Returns true as soon as one visible series has its tracker x left of its x offset.
        /// Series that are not visible are skipped.
        /// </summary>
        public Boolean AtLeastOneLineTrackerXPositionIsOutOfZoomRangeOnTheLeft()
        {
            Boolean bOutOfRange = false;
            double xTrackerValue, xOffset;
            string unit;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                if ((s != null) && (s.IsVisible))
                {
                    s.GetXAxisTrackerValue(out xTrackerValue, out unit);
                    s.GetXAxisScalingOffset(out xOffset, out unit);
                    if (xTrackerValue < xOffset)
                    {
                        bOutOfRange = true;
                        break;
                    }
                }
            }

            return bOutOfRange;
        }

        /// <summary>
        /// The right edge is offset + 10 * gain. For example, with offset 2 and gain 0.5, a tracker
        /// beyond 7 counts as out of range. The comparison is strict.
        /// </summary>
        public Boolean AtLeastOneLineTrackerXPositionIsOutOfZoomRangeOnTheRight()
        {
            Boolean bOutOfRange = false;
            double xTrackerValue, xOffset, xFactor;
            string unit;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                if (s.IsVisible)
                {
                    s.GetXAxisTrackerValue(out xTrackerValue, out unit);
                    s.GetXAxisScalingOffset(out xOffset, out unit);
                    s.GetXAxisScalingGain(out xFactor, out unit);
                    if (xTrackerValue > xOffset + (10.0 * xFactor))
                    {
                        bOutOfRange = true;
                        break;
                    }
                }
            }

            return bOutOfRange;
        }

        /// <summary>
        /// Only the first cached series is examined, because the loop always breaks after one pass;
        /// its IsVisible flag is not checked. Both edges count as out of range here, unlike the
        /// strict comparisons in the tracker checks.
        /// </summary>
        public Boolean TriggerTrackerPositionIsOutOfZoomRange()
        {
            Boolean bOutOfRange = false;
            double xTrackerValue, xOffset, xFactor;
            string unit;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                xTrackerValue = s.GetCurrentXValueOfTriggerTracker();
                s.GetXAxisScalingOffset(out xOffset, out unit);
                if (xTrackerValue <= xOffset)
                {
                    bOutOfRange = true;
                    break;
                }

                s.GetXAxisScalingGain(out xFactor, out unit);
                if (xTrackerValue >= xOffset + (10.0 * xFactor))
                {
                    bOutOfRange = true;
                }
                break;
            }

            return bOutOfRange;
        }

        /// <summary>
        /// Only the left bound (the x offset) is checked. The first visible series whose tracker
        /// lies right of it converts that x value, with y 0, into mousePosition. If none does,
        /// mousePosition is left as it was and false is returned.
        /// </summary>
        public Boolean GetCurrentMousePositionOfTrackerWithinZoomRange(ref ScreenPoint mousePosition)
        {
            Boolean bIsWithinZoomRange = false;
            double xTrackerValue, xOffset;
            string unit;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                s.GetXAxisTrackerValue(out xTrackerValue, out unit);
                s.GetXAxisScalingOffset(out xOffset, out unit);
                if (xTrackerValue > xOffset)
                {
                    s.ValueToScreen(xTrackerValue, 0, ref mousePosition);
                    bIsWithinZoomRange = true;
                    break;
                }
            }

            return bIsWithinZoomRange;
        }

        /// <summary>
        /// Same search as GetCurrentMousePositionOfTrackerWithinZoomRange, using the trigger
        /// tracker's x value.
        /// </summary>
        public Boolean GetCurrentMousePositionOfTriggerTrackerWithinZoomRange(ref ScreenPoint mousePosition)
        {
            Boolean bIsWithinZoomRange = false;
            double xTrackerValue, xOffset;
            string unit;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                xTrackerValue = s.GetCurrentXValueOfTriggerTracker();
                s.GetXAxisScalingOffset(out xOffset, out unit);
                if (xTrackerValue > xOffset)
                {
                    s.ValueToScreen(xTrackerValue, 0, ref mousePosition);
                    bIsWithinZoomRange = true;
                    break;
                }
            }

            return bIsWithinZoomRange;
        }

        /// <summary>
        /// Uses only the first cached series; it returns false only when that list is empty, in
        /// which case xyPosition is left as it was.
        /// </summary>
        public Boolean UpdateDraglineTrackerXyPosition(ref ScreenPoint xyPosition)
        {
            Boolean bFound = false;
            double xTrackerValue;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                xTrackerValue = s.GetCurrentXValueOfDraglineTracker();
                s.ValueToScreen(xTrackerValue, 0, ref xyPosition);
                bFound = true;
                break;
            }

            return bFound;
        }

        /// <summary>
        /// Like UpdateDraglineTrackerXyPosition, this takes the first cached series only and
        /// converts its trigger tracker x, with y 0, to screen.
        /// </summary>
        public Boolean UpdateTriggerTrackerPosition(ref ScreenPoint mousePosition)
        {
            Boolean bFound = false;
            double xTrackerValue;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                xTrackerValue = s.GetCurrentXValueOfTriggerTracker();
                s.ValueToScreen(xTrackerValue, 0, ref mousePosition);
                bFound = true;
                break;
            }

            return bFound;
        }

        /// <summary>
        /// The output is set to 0 first, so callers get 0 with false when no series is cached.
        /// </summary>
        public Boolean GetDraglineTrackerXValue(ref double xTrackerValue)
        {
            Boolean bFound = false;

            xTrackerValue = 0.0;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                xTrackerValue = s.GetCurrentXValueOfDraglineTracker();
                bFound = true;
                break;
            }

            return bFound;
        }

        /// <summary>
        /// Unlike the first-series-only helpers, this visits every cached series. It returns true
        /// if there was at least one.
        /// </summary>
        public Boolean UpdateXValueOfCurrentTrackerPosition()
        {
            Boolean bFound = false;
            foreach (FixDivLineSeries s in this._relatedVisibleSeries)
            {
                s.UpdateYValuesAtCurrentTrackerPosition();
                bFound = true;
            }

            return bFound;
        }

        /// <summary>
        /// A zero range places every value in the middle of the X span. For example, ScreenMin.X
        /// 100 and ScreenMax.X 500 give 300 on a horizontal axis; otherwise the half span is
        /// subtracted from ScreenMin.X. Any other range goes through the discrete or the standard
        /// mapping.
        /// </summary>
        public double XValueToScreen(double value)
        {
            double screenCoordinate;

            if (this.Maximum == this.Minimum)
            {
                double len;
                ScreenPoint sMax = this.ScreenMax;
                len = Math.Abs((sMax.X - this.ScreenMin.X) / 2.0);

                if (this.IsHorizontal())
                {
                    screenCoordinate = this.ScreenMin.X + len;
                }
                else
                {
                    screenCoordinate = this.ScreenMin.X - len;
                }
            }
            else if (!(this._discrete))
            {
                screenCoordinate = this.XValueToScreenStandard(value);
            }
            else
            {
                screenCoordinate = this.XValueToScreenDiscrete(value);
            }

            return screenCoordinate;
        }

        /// <summary>
        /// With a zero range the value sits half the Y span from ScreenMax.Y: below it on
        /// horizontal axes and above it otherwise.
        /// </summary>
        public double YValueToScreen(double value)
        {
            double screenCoordinate;

            if (this.Maximum == this.Minimum)
            {
                double len = Math.Abs((this.ScreenMin.Y - this.ScreenMax.Y) / 2.0);
                if (this.IsHorizontal())
                {
                    screenCoordinate = this.ScreenMax.Y + len;
                }
                else
                {
                    screenCoordinate = this.ScreenMax.Y - len;
                }
            }
            else if (!(this._discrete))
            {
                screenCoordinate = this.YValueToScreenStandard(value);
            }
            else
            {
                screenCoordinate = this.YValueToScreenDiscrete(value);
            }

            return screenCoordinate;
        }

        /// <summary>
        /// The pixel offset is floored, so positions snap to whole pixels; negative offsets floor
        /// toward minus infinity. For example, with range 0..10 and length 400, the value 2.5 gives
        /// an offset of 100. The offset is added to ScreenMin.X, or taken from ScreenMax.X when the
        /// axis is reversed.
        /// </summary>
        public double XValueToScreenStandard(double value)
        {
            double screenCoordinate;

            double position = Math.Floor((value - this.Minimum) * this.GetAxisLenght()
                / (this.Maximum - this.Minimum));

            //moves the ruler in opposite direction
            if (this.IsHorizontal())
            {
                if (!this.IsReversed)
                {
                    ScreenPoint sMin = this.ScreenMin;
                    screenCoordinate = sMin.X + position;
                }
                else
                {
                    ScreenPoint sMax = this.ScreenMax;
                    screenCoordinate = sMax.X - position;
                }
            }
            else if (!(this.IsReversed))
            {
                ScreenPoint sMin = this.ScreenMin;
                screenCoordinate = sMin.X - position;
            }
            else
            {
                ScreenPoint sMax = this.ScreenMax;
                screenCoordinate = sMax.X + position;
            }

            return screenCoordinate;
        }

        /// <summary>
        /// Orientation is tested with IsVertical here, rather than IsHorizontal as in the X
        /// version. For example, on a vertical axis with range 0..8 and height 400, the value 2
        /// lands 100 pixels above ScreenMax.Y.
        /// </summary>
        public double YValueToScreenStandard(double value)
        {
            double screenCoordinate;

            double position = double.NaN;

            position = Math.Floor((value - this.Minimum) * this.GetAxisHeight() /
                (this.Maximum - this.Minimum));

            //moves the the ruler in opposite direction
            if (!(this.IsVertical()))
            {
                if (!(this.IsReversed))
                {
                    ScreenPoint sMax = this.ScreenMax;
                    screenCoordinate = sMax.Y + position;
                }
                else
                {
                    ScreenPoint sMin = this.ScreenMin;
                    screenCoordinate = sMin.Y - position;
                }
            }
            else if (!(this.IsReversed))
            {
                ScreenPoint sMax = this.ScreenMax;
                screenCoordinate = sMax.Y - position;
            }
            else
            {
                ScreenPoint sMin = this.ScreenMin;
                screenCoordinate = sMin.Y + position;
            }

            return screenCoordinate;
        }


        /// <summary>
        /// Set by RefreshFirstTick, or to Minimum when the increment is zero; GetFirstTickValue
        /// reads it.
        /// </summary>
        private double _firstTickValue;         // First tick value
        private double _tickIncrement;          // increment in value between ticks
        private double _zoomLimit;
        private int _decCount;                  // number of decimal places for tick-labels
        /// <summary>
        /// Number of equal divisions. It sets the initial range 0..n and the ActualMajorStep
        /// computed in Measure.
        /// </summary>
        private int _nbOfDivs;
        /// <summary>
        /// Bounds restored by UndoZoom; they are written only through SetMinMax.
        /// </summary>
        private double _unzoomMin, _unzoomMax;
        private bool _autoTicks;                // automatical calculation of the tick increment
        /// <summary>
        /// When true, values map to the centre of their tick cell and the first tick moves back one
        /// increment.
        /// </summary>
        private bool _discrete;                 // discrete values over the axis
        private FixDivPlotModel _fixDivPlotModel;
        /// <summary>
        /// Filled from the series passed to UpdateFromSeries; all tracker queries read it.
        /// </summary>
        private readonly List<FixDivLineSeries> _relatedVisibleSeries = new List<FixDivLineSeries>();
        /// <summary>
        /// Every FixDivLineSeries of the plot model; zoom and undo-zoom act on this list.
        /// </summary>
        private readonly List<FixDivLineSeries> _relatedAllSeries = new List<FixDivLineSeries>();
    }
}
