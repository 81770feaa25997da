using System;

namespace garsavan.Components909.Installer.Annotations
{
  /// <summary>
  /// Specifies types of element container access.
  /// </summary>
  [Flags]
  public enum CollectionAccessType
  {
    /// <summary>
    /// Specifies no access.
    /// </summary>
    None = 0,

    /// <summary>
    /// Specifies read access exclusively to elements of an element container.
    /// </summary>
    Read = 1,

    /// <summary>
    /// Specifies access to modify the content of an element container.
    /// </summary>
    ModifyExistingContent = 2,

    /// <summary>
    /// Specifies access to updated the place of the element container (assign operation, cleanup operation, etc.).
    /// </summary>
    UpdatedContent = ModifyExistingContent | 4
  }
}
