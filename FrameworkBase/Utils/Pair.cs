/*
 * Holds two values of any types in settable properties; the parameterless constructor leaves both
 * at their default values, such as null or 0.
 */
using System;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Two values kept together.
  /// </summary>
  [Serializable]
  public class Pair<T1, T2>
  {
    private T1 _First;
    private T2 _Second;

    public Pair() { }

    public Pair(T1 aFirst, T2 aSecond)
    {
      _First = aFirst;
      _Second = aSecond;
    }

    public T1 First { get { return _First; } set { _First = value; } }

    public T2 Second { get { return _Second; } set { _Second = value; } }
  }
}
