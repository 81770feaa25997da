// ReSharper disable UnusedMember.Global

namespace garsavan.Components909.Installer.Annotations
{
  /// <summary>
  /// Specifies the condition type which is asserted by the decorated method (<see cref="AssertionMethodAttribute"/>).
  /// </summary>
  public enum AssertionConditionType
  {
    /// <summary>
    /// Specifies that IS TRUE condition will be asserted by the decorated method.
    /// </summary>
    IS_TRUE = 0,

    /// <summary>
    /// Specifies that IS FALSE condition will be asserted by the decorated method.
    /// </summary>
    IS_FALSE = 1,

    /// <summary>
    /// Specifies that IS NULL condition will be asserted by the decorated method.
    /// </summary>
    IS_NULL = 2,

    /// <summary>
    /// Specifies that IS NOT NULL condition will be asserted by the decorated method.
    /// </summary>
    IS_NOT_NULL = 3
  }
}
