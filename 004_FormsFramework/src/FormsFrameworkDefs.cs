using System;

namespace FormsFramework
{
  /// <summary>
  /// The class <see cref="FormsFrameworkDefs"/> we need for
  /// passing some default constant values for the framework.
  /// </summary>
  public sealed class FormsFrameworkDefs {
    #region Constructors

    /// <summary>
    /// Private, so no instance can be made; the class only holds the constants.
    /// IMAGE_INDEX_NOT_SPECIFIED matches the -1 "no image" used in ModuleInfoCollection.Add.
    /// </summary>
    FormsFrameworkDefs() {
    }

    #endregion

    #region Public constants

    /// <summary>
    /// Object size is not specified
    /// </summary>
    public const int OBJECT_SIZE_NOT_SPECIFIED = 0;
    /// <summary>
    /// Image index is not specified
    /// </summary>
    public const int IMAGE_INDEX_NOT_SPECIFIED = -1;

    #endregion
  }
}
