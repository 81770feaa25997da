using System;

namespace garsavan.Components909.Installer.Annotations
{
  /// <summary>
  /// Specifies the details of implicitly used symbol when it is marked with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedAttribute"/>.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Specifies the default value.
    /// </summary>
    Default = Itself,

    /// <summary>
    /// Indicates that the marked symbol is implicitly used.
    /// When applied to a method it means the method should be considered used int the following cases:
    /// when a method has a body the implicitly used attribute makes it to be not highlighted as unused;
    /// when an interface method is marked the ‘true' value for this property allows all implementations to be marked as used;
    /// when a base virtual/abstract method is decorated the ‘true’ value makes all overrides to be considered as used.
    /// </summary>
    Itself = 1,

    /// <summary>
    /// Members from the entire type are considered as used,
    /// the same way as their parent type. This way a type can receive the attribute,
    /// and the attribute can be used to determine how its child members are used
    /// </summary>
    Members = 2,

    /// <summary>
    /// Indicates that types and all the derived types and their members are considered used.
    /// </summary>
    WithInheritors = 4,

    /// <summary>
    /// The marked entity and all its members are considered used.
    /// </summary>
    WithMembers = Itself | Members
  }
}
