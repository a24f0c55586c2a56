using System;
using System.Collections;
using System.Collections.Specialized;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Stored-procedure parameters in the order they were added, keyed by name without the @ (case-insensitive);
	/// enumerates DictionaryEntry items whose Value is the DBParameter. Adding a name again replaces the earlier parameter.
	/// </summary>
	[Serializable]
	public class DBParameterCollection : IEnumerable
	{
		#region Variables
		private readonly OrderedDictionary _Items;
		#endregion

		#region Construction
		public DBParameterCollection() { _Items = new OrderedDictionary(StringComparer.OrdinalIgnoreCase); }

		public DBParameterCollection(int aCapacity) { _Items = new OrderedDictionary(aCapacity, StringComparer.OrdinalIgnoreCase); }
		#endregion

		#region Methods
		private static string KeyGet(string aName)
		{
			return aName.TrimStart('@');
		}

		public void Add(DBParameter aParameter)
		{
			_Items[KeyGet(aParameter.Name)] = aParameter;
		}

		public void Add(string aName, object aValue)
		{
			Add(new DBParameter(aName, aValue));
		}

		public void Clear()
		{
			_Items.Clear();
		}

		public bool Contains(string aName)
		{
			return _Items.Contains(KeyGet(aName));
		}

		public IEnumerator GetEnumerator()
		{
			return _Items.GetEnumerator();
		}
		#endregion

		#region Properties
		public int Count { get { return _Items.Count; } }

		/// <summary>
		/// The parameter of that name (with or without @), or null.
		/// </summary>
		public DBParameter this[string aName] { get { return (DBParameter)_Items[KeyGet(aName)]; } }
		#endregion
	}
}
