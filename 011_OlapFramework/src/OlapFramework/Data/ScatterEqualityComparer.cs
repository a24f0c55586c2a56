/*
 * Treats lists of MemberItem as equal when they have the same length and the same UniqueName at
 * each index from the constructor's start index on; items before that index are ignored.
 */
using System.Collections.Generic;

namespace OlapFramework.Data
{
	// Для сравнения прокруток по кластеру
	public class ScatterEqualityComparer : IEqualityComparer<List<MemberItem>>
	{
		private readonly int _mStartCompareFrom;

		public ScatterEqualityComparer(int aStartCompareFrom)
		{
			_mStartCompareFrom = aStartCompareFrom;
		}

		public int GetHashCode(List<MemberItem> aList)
		{
			if (aList == null)
			{
				return int.MinValue;
			}

			int hash = 0;
			for (int i = _mStartCompareFrom; i < aList.Count; i++)
			{
				hash ^= aList[i].UniqueName.GetHashCode();
			}

			return hash;
		}

		public bool Equals(List<MemberItem> aFirst, List<MemberItem> aSecond)
		{
			if (ReferenceEquals(aFirst, aSecond))
			{
				return true;
			}

			// Counts must match even though the prefix is skipped, so lists of different length
			// never compare equal.
			if (aFirst == null || aSecond == null || aFirst.Count != aSecond.Count)
			{
				return false;
			}

			for (int i = _mStartCompareFrom; i < aFirst.Count; i++)
			{
				if (aFirst[i].UniqueName != aSecond[i].UniqueName)
				{
					return false;
				}
			}

			return true;
		}
	}
}
