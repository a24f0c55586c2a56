namespace Microsoft.AnalysisServices {
	using System;
	using System.Runtime.InteropServices;

	/// <summary>Provides methods for navigating and manipulating a group of
	/// <see cref='Aggregation'/> objects.</summary>
    [Guid("4A78CC70-9330-43e6-8C00-B257E91999C6")]
	public sealed class AggregationCollection : NamedComponentCollection {

		/// <summary>
		/// Internal, so only code in this assembly creates the collection; the owning design is
		/// handed to the base as parent.
		/// </summary>
		internal AggregationCollection(AggregationDesign parent) : base(parent) {}

		/// <summary>Adds a new <see cref='Aggregation'/> to the
		/// collection.</summary>
		public Aggregation Add() {
			return Add(GetNewName(),GetNewID());
		}

		/// <summary>Adds the specified <see cref='Aggregation'/> to the
		/// collection.</summary>
		public int Add(Aggregation item) {
			return base.Add(item);
		}

		/// <summary>Adds a new <see cref='Aggregation'/> to the
		/// collection with the specified name.</summary>
		public Aggregation Add(string name) {
			// The ID is generated from the given name, whereas Add() generates the name and ID
			// separately.
			return Add(name,GetNewID(name));
		}

		/// <summary>Adds a new <see cref='Aggregation'/> to the
		/// collection with the specified name and ID.</summary>
		public Aggregation Add(string name, string id) {
			Aggregation item = new Aggregation(name,id);
			// The base return value is dropped; callers get the new item itself.
			base.Add(item);
			return item;
		}

		/// <summary>Returns true if the specified <see cref='Aggregation'/>
		/// is present in this collection.</summary>
		public bool Contains(Aggregation item) {
			return base.Contains(item);
		}

		/// <summary>Returns true if an <see cref='Aggregation'/> with
		/// the specified ID is present in this collection.</summary>
		public bool Contains(string id) {
			return base.Contains(id);
		}

		/// <summary>Locates an <see cref='Aggregation'/> with
		/// the specified ID in this collection.</summary>
		public Aggregation Find(string id) {
			return (Aggregation) GetItem(id,false,null);
		}

		/// <summary>Locates an <see cref='Aggregation'/> with
		/// the specified name in this collection.</summary>
		public Aggregation FindByName(string name) {
			// Passing false, unlike GetByName, means a missing name does not raise.
			return (Aggregation) BaseGetByName(name,false);
		}

		/// <summary>Locates an <see cref='Aggregation'/> with the
		/// specified name in this collection (raises exception if not
		/// found).</summary>
		public Aggregation GetByName(string name) {
			return (Aggregation) BaseGetByName(name,true);
		}

		/// <summary>Returns the zero-based index of the specified
		/// <see cref='Aggregation'/> in this collection.</summary>
		public int IndexOf(Aggregation item) {
			return base.IndexOf(item);
		}

		/// <summary>Returns the zero-based index of the item with the
		/// specified ID in this collection.</summary>
		public int IndexOf(string id) {
			return base.IndexOf(id);
		}

		/// <summary>Adds a new <see cref='Aggregation'/> to the
		/// collection at the specified index.</summary>
		public Aggregation Insert(int index) {
			// Checked here, before GetNewName and GetNewID run, so a bad index throws without
			// generating a name or ID. The valid range is 0 to Count inclusive: with 3 items,
			// index 3 appends at the end and index 4 throws.
			if ((index < 0) || (index > Count))
				throw new ArgumentOutOfRangeException("index",index,SR.Collections_IndexOutOfRangeException);
			return Insert(index,GetNewName(),GetNewID());
		}

		/// <summary>Inserts the specified <see cref='Aggregation'/> into
		/// the collection at the specified index.</summary>
		public void Insert(int index, Aggregation item) {
			base.Insert(index,item);
		}

		/// <summary>Adds a new <see cref='Aggregation'/> to the
		/// collection with the specified name at the specified index.</summary>
		public Aggregation Insert(int index, string name) {
			// Same range check as above, made before GetNewID derives an ID from the name.
			if ((index < 0) || (index > Count))
				throw new ArgumentOutOfRangeException("index",index,SR.Collections_IndexOutOfRangeException);
			return Insert(index,name,GetNewID(name));
		}

		/// <summary>Adds a new <see cref='Aggregation'/> to the
		/// collection with the specified name and ID at the specified
		/// index.</summary>
		public Aggregation Insert(int index, string name, string id) {
			// Repeated because callers can reach this overload directly; the item is built only
			// after the index passes.
			if ((index < 0) || (index > Count))
				throw new ArgumentOutOfRangeException("index",index,SR.Collections_IndexOutOfRangeException);
			Aggregation item = new Aggregation(name,id);
			base.Insert(index,item);
			return item;
		}

		/// <summary>Moves the specified <see cref='Aggregation'/> to the
		/// specified index.</summary>
		public void Move(Aggregation item, int toIndex) {
			base.Move(item,toIndex);
		}

		/// <summary>Moves the <see cref='Aggregation'/> at the specified
		/// index to the specified index.</summary>
		public Aggregation Move(int fromIndex, int toIndex) {
			return (Aggregation) base.Move(fromIndex,toIndex);
		}

		/// <summary>Moves the <see cref='Aggregation'/> with the specified
		/// ID to the specified index.</summary>
		public Aggregation Move(string id, int toIndex) {
			return (Aggregation) base.Move(id,toIndex);
		}

		/// <summary>Removes the specified <see cref='Aggregation'/> from
		/// the collection.</summary>
		public void Remove(Aggregation item) {
			// The overloads without a cleanUp argument always pass true.
			base.Remove(item,true);
		}

		/// <summary>Removes the <see cref='Aggregation'/> with the
		/// specified ID from the collection.</summary>
		public void Remove(string id) {
			base.Remove(id,true);
		}

		/// <summary>Removes the specified <see cref='Aggregation'/> from
		/// the collection.</summary>
		public void Remove(Aggregation item, bool cleanUp) {
			base.Remove(item,cleanUp);
		}

		/// <summary>Removes the <see cref='Aggregation'/> with the
		/// specified ID from the collection.</summary>
		public void Remove(string id, bool cleanUp) {
			base.Remove(id,cleanUp);
		}

		/// <summary>Gets the <see cref='Aggregation'/> at the specified
		/// index.</summary>
		public Aggregation this[int index] {
			get {
				return (Aggregation) base[index];
			}
		}

		/// <summary>Gets the <see cref='Aggregation'/> with the specified
		/// ID.</summary>
		public Aggregation this[string id] {
			get {
				// Passing true, unlike Find, makes a missing ID raise an exception; "ID" names the
				// key in that error.
				return (Aggregation) GetItem(id,true,"ID");
			}
		}

		/// <include file='doc\NamedComponentCollection.uex' path='docs/doc[@for="NamedComponentCollection.ItemsType"]/*' />
		protected override Type ItemsType {get {return typeof(Aggregation);}}
	}
}
