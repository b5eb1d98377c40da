using CommonNetLib.Controls.Parameters;

namespace ObdeVik.Controls.Dashboards.StartupWizard.Pages.Classes
{
  /// <summary>
  /// Edits the motor's rated torque, which the motor page also calculates from the nominal current
  /// and the torque constant. The torque, velocity and position pages each hold one.
  /// </summary>
  public class RatedTorqueViewModel : ParameterEditViewModel
  {
  }
}
