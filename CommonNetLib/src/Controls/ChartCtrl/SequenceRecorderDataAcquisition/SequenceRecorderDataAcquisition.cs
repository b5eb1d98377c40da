using System.Collections.Generic;
using CommonNetLib.ChartCtrl;
using CommonNetLib.ChartCtrl.Axes;
using CommonNetLib.ChartCtrl.Series;

namespace CommonNetLib.Controls.ChartCtrl.SequenceRecorderDataAcquisition
{
    /// <summary>
    /// Shows the values a target sequence recorded (demand, actual, error per sample) in the plot
    /// models the regulation pages describe: one line series per axis settings entry, with the
    /// sample number and value scaled by the entry's multipliers.
    /// </summary>
    public class SequenceRecorderDataAcquisition
    {
        #region Nested Types

        /// <summary>
        /// ActualDemandPlotModel and TwoDimension show actual then demand values, ErrorPlotModel
        /// the error values.
        /// </summary>
        public enum PlotModelTypes
        {
            TwoDimension,
            ActualDemandPlotModel,
            ErrorPlotModel
        }

        /// <summary>
        /// Title and scaling of one curve: x = sample * _multiplierXAxis, y = value *
        /// _multiplierYAxis.
        /// </summary>
        public class SAxisSettings
        {
            public string _name;
            public int _decimalPlacesXAxis;
            public int _decimalPlacesYAxis;
            public double _multiplierXAxis = 1.0;
            public double _multiplierYAxis = 1.0;
            public string _unitXAxis;
            public string _unitYAxis;
        }

        /// <summary>
        /// A plot model, what it shows, the property name it is published under and one axis
        /// settings entry per curve.
        /// </summary>
        public class SPlotModel
        {
            public CommonNetLib.ChartCtrl.PlotModel _plotModel;
            public PlotModelTypes _plotModelType;
            public string _plotModelTypeName;
            public List<SAxisSettings> _axisSettings = new List<SAxisSettings>();
        }

        #endregion

        /// <summary>
        /// Curve colours in the order of the axis settings.
        /// </summary>
        private static readonly OxyColor[] CurveColors = { OxyColors.Blue, OxyColors.Red, OxyColors.DarkGreen };

        #region Properties

        public SPlotModel ActualDemandPlotModelDescription { get; set; }

        public SPlotModel ErrorPlotModelDescription { get; set; }

        public CommonNetLib.ChartCtrl.PlotModel ActualDemandPlotModel
        {
            get { return ActualDemandPlotModelDescription != null ? ActualDemandPlotModelDescription._plotModel : null; }
        }

        public CommonNetLib.ChartCtrl.PlotModel ErrorPlotModel
        {
            get { return ErrorPlotModelDescription != null ? ErrorPlotModelDescription._plotModel : null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives each described plot model a time and a value axis (units and decimal places of
        /// the first curve) and one empty line series per curve.
        /// </summary>
        public void InitPlotModels()
        {
            InitPlotModel(ActualDemandPlotModelDescription);
            InitPlotModel(ErrorPlotModelDescription);
        }

        /// <summary>
        /// Replaces the curves with the recorded values; a curve gets as many points as both its
        /// value list and the sample list hold.
        /// </summary>
        public void UpdatePlotModels(List<int> demandValues, List<int> actualValues, List<int> errorValues, List<int> samples)
        {
            UpdatePlotModel(ActualDemandPlotModelDescription, demandValues, actualValues, errorValues, samples);
            UpdatePlotModel(ErrorPlotModelDescription, demandValues, actualValues, errorValues, samples);
        }

        public void ClearPlotModels()
        {
            foreach (var description in new[] { ActualDemandPlotModelDescription, ErrorPlotModelDescription })
            {
                if (description != null && description._plotModel != null)
                {
                    foreach (var series in description._plotModel.Series)
                    {
                        var lineSeries = series as LineSeries;
                        if (lineSeries != null)
                        {
                            lineSeries.Points.Clear();
                        }
                    }

                    description._plotModel.InvalidatePlot(true);
                }
            }
        }

        private static void InitPlotModel(SPlotModel description)
        {
            if (description == null || description._plotModel == null || description._axisSettings.Count == 0)
            {
                return;
            }

            var model = description._plotModel;
            var first = description._axisSettings[0];
            model.Axes.Clear();
            model.Series.Clear();
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Bottom, Title = first._unitXAxis, StringFormat = "F" + first._decimalPlacesXAxis });
            model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = first._unitYAxis, StringFormat = "F" + first._decimalPlacesYAxis });
            for (int i = 0; i < description._axisSettings.Count; i++)
            {
                model.Series.Add(new LineSeries { Title = description._axisSettings[i]._name, StrokeThickness = 1, Color = CurveColors[i % CurveColors.Length] });
            }

            model.InvalidatePlot(true);
        }

        private static void UpdatePlotModel(SPlotModel description, List<int> demandValues, List<int> actualValues, List<int> errorValues, List<int> samples)
        {
            if (description == null || description._plotModel == null)
            {
                return;
            }

            var values = description._plotModelType == PlotModelTypes.ErrorPlotModel
                ? new[] { errorValues }
                : new[] { actualValues, demandValues };
            var model = description._plotModel;
            for (int i = 0; i < values.Length && i < description._axisSettings.Count && i < model.Series.Count; i++)
            {
                var lineSeries = model.Series[i] as LineSeries;
                if (lineSeries == null || values[i] == null || samples == null)
                {
                    continue;
                }

                var settings = description._axisSettings[i];
                var points = new List<DataPoint>();
                for (int k = 0; k < values[i].Count && k < samples.Count; k++)
                {
                    points.Add(new DataPoint(samples[k] * settings._multiplierXAxis, values[i][k] * settings._multiplierYAxis));
                }

                lineSeries.Points.Clear();
                lineSeries.Points.AddRange(points);
            }

            model.InvalidatePlot(true);
        }

        #endregion
    }
}
