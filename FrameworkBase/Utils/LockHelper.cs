using System.Collections.Generic;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Keeps the declared order in which pairs of locks may be taken together; declaring both orders of a
  /// pair is an error (it could deadlock).
  /// </summary>
  public class LockHelper
  {
    private readonly bool _Enabled;
    private readonly List<KeyValuePair<object, object>> _Constraints = new List<KeyValuePair<object, object>>();

    /// <param name="aEnabled">False: constraints are not recorded.</param>
    public LockHelper(bool aEnabled) { _Enabled = aEnabled; }

    /// <summary>Declares that aFirst is always locked before aSecond.</summary>
    public void ConstraintAdd(object aFirst, object aSecond)
    {
      if (!_Enabled) return;
      lock (_Constraints)
      {
        foreach (KeyValuePair<object, object> lConstraint in _Constraints)
          if (lConstraint.Key == aSecond && lConstraint.Value == aFirst)
            throw new ExceptionLockHelper("The lock order contradicts a constraint declared before.");
        _Constraints.Add(new KeyValuePair<object, object>(aFirst, aSecond));
      }
    }
  }
}
