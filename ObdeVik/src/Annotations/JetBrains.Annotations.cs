using System;

// ReSharper disable once CheckNamespace
namespace ObdeVik.Annotations
{
  /// <summary>
  /// Bit flags: each member is a distinct power of two so members can be combined with bitwise OR
  /// and tested with HasFlag.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default behaviour (access, assignment and instantiation with a fixed constructor signature).
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    /// <summary>
    /// The value is accessed.
    /// </summary>
    Access = 1,
    /// <summary>
    /// The value is assigned to something.
    /// </summary>
    Assign = 2,
    /// <summary>
    /// Value is instantiated via implicit fixed-args constructor.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,
    /// <summary>
    /// Value is instantiated by container.
    /// The number and types of arguments is not restricted and will depend on the container.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8,
  }

  /// <summary>
  /// Bit flags; WithMembers is the OR of Itself and Members.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default is Itself (1), so members are not covered unless Members or WithMembers is given.
    /// </summary>
    Default = Itself,
    Itself = 1,
    Members = 2,
    /// <summary>
    /// Equals 1 | 2 = 3.
    /// </summary>
    WithMembers = Itself | Members
  }

  /// <summary>
  /// Marks a method that raises INotifyPropertyChanged.PropertyChanged for the property named by
  /// its string argument (or for the calling property, through CallerMemberName).
  /// </summary>
  [AttributeUsage(AttributeTargets.Method)]
  public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
  {
    public NotifyPropertyChangedInvocatorAttribute() { }

    public NotifyPropertyChangedInvocatorAttribute(string parameterName)
    {
      ParameterName = parameterName;
    }

    public string ParameterName { get; private set; }
  }
}
