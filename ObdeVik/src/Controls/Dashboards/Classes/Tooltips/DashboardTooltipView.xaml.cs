using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ObdeVik.Controls.Dashboards.Classes.Tooltips
{
    /// <summary>
    /// The view of a dashboard tooltip.
    /// </summary>
    /// <since>1.0.12.0</since>
    public partial class DashboardTooltipView : UserControl
    {
        #region Properties

        /// <summary>
        /// The dependency property of the header.
        /// </summary>
        /// <since>1.0.12.0</since>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header",
            typeof(string),
            typeof(DashboardTooltipView),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The dependency property of the description.
        /// </summary>
        /// <since>1.0.12.0</since>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "Description",
            typeof(string),
            typeof(DashboardTooltipView),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// The dependency property of the list of functions.
        /// </summary>
        /// <since>1.0.12.0</since>
        public static readonly DependencyProperty FunctionsProperty = DependencyProperty.Register(
            "Functions",
            typeof(IList),
            typeof(DashboardTooltipView),
            new PropertyMetadata(new List<string>()));

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardTooltipView"/> class.
        /// </summary>
        /// <since>1.0.12.0</since>
        public DashboardTooltipView()
        {
            // The metadata default is one list shared by every instance of this control. Assigning
            // a fresh list here keeps items added to one tooltip out of all the others.
            Functions = new List<string>();

            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>The header.</value>
        /// <remarks>Execution time is near zero.</remarks>
        /// <since>1.0.12.0</since>
        public string Header
        {
            get
            {
                // Defaults to an empty string rather than null, through the property metadata.
                return (string)GetValue(HeaderProperty);
            }

            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        /// <remarks>Execution time is near zero.</remarks>
        /// <since>1.0.12.0</since>
        public string Description
        {
            get
            {
                // Like Header, this defaults to an empty string through the property metadata.
                return (string)GetValue(DescriptionProperty);
            }

            set
            {
                SetValue(DescriptionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the functions.
        /// </summary>
        /// <value>The functions.</value>
        /// <remarks>Execution time is near zero.</remarks>
        /// <since>1.0.12.0</since>
        public IList Functions
        {
            get
            {
                return (IList)GetValue(FunctionsProperty);
            }

            set
            {
                SetValue(FunctionsProperty, value);
            }
        }

        #endregion
    }
}
