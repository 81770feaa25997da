using System;

namespace garsavan.Components909.Installer.Annotations
{
  /// <summary>
  /// Specify what is considered to be used implicitly when marked with <see cref="UsedAttribute"/> or <see cref="AllowNullAttribute"/>.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default value.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary>
    /// Only entity marked with attribute considered used.
    /// </summary>
    Access = 1,

    /// <summary>
    /// Indicates implicit assignment to a member.
    /// </summary>
    Assign = 2,

    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,

    /// <summary>
    /// Indicates implicit instantiation of a type.
    /// </summary>
    InstantiatedNoFixedConstructorSignature = 8
  }
}
