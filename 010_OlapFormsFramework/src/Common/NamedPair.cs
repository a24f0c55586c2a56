/*
 * Holds a name and two integers that do not change after construction, exposed through getter
 * methods rather than properties.
 */
namespace OlapFormsFramework.Common
{
	sealed class NamedPair
	{
		private readonly int second;
		private readonly int first;
		private readonly string name;

		public NamedPair(string aName, int aFirst, int aSecond)
		{
			name = aName;
			first = aFirst;
			second = aSecond;
		}

		public int GetSecond()
		{
			return second;
		}

		public int GetFirst()
		{
			return first;
		}

		public string GetName()
		{
			return name;
		}
	}
}
