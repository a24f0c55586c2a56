/*
 * Holds three values of independent types in one serializable object; the parameterless
 * constructor leaves all three at their type defaults, and each property reads and writes its
 * field directly.
 */
using System;

namespace FrameworkBase.Utils
{
  /// <summary>
  /// Three values kept together.
  /// </summary>
  [Serializable]
  public class Triplet<T1, T2, T3>
  {
    private T1 _First;
    private T2 _Second;
    private T3 _Third;

    public Triplet() { }

    public Triplet(T1 aFirst, T2 aSecond, T3 aThird)
    {
      _First = aFirst;
      _Second = aSecond;
      _Third = aThird;
    }

    public T1 First { get { return _First; } set { _First = value; } }

    public T2 Second { get { return _Second; } set { _Second = value; } }

    public T3 Third { get { return _Third; } set { _Third = value; } }
  }
}
