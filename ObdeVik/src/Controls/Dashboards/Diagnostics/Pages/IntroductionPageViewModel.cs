/*
 * Sets up the introduction page of the diagnostics dashboard with a fixed help id; it has no
 * controls to prepare, so its first init does nothing.
 */
using System;
using CommonNetLib;
using CommonNetLib.Common;
using CommonNetLib.Controls;
using CommonNetLib.Controls.MessageBoxCtrl;
using CommonNetLib.MvvmFramework.Commands;
using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
{
	public class IntroductionPageViewModel : PageViewModelBase
	{
		public IntroductionPageViewModel( String pageLabel )
			: base( pageLabel ) {
			SetHelpId(48, 3, 0, 0);
		}

		#region PageViewModelBase interface methods

		public override void InitialInit() {
			InitControls();
		}
		#endregion

		/// <summary>
		/// Empty; InitialInit calls it as the page's only setup step.
		/// </summary>
		private void InitControls() {
		}
	} // class IntroductionPageViewModel
} // namespace ObdeVik.Controls.Dashboards.Diagnostics.Pages
