namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// What the data portal does with one request.
	/// </summary>
	public enum DataPortalCommand
	{
		/// <summary>Reads rows (a record or a collection).</summary>
		Fetch,
		/// <summary>Writes a record; the scalar result is the record's ID.</summary>
		Update,
		/// <summary>Inserts a record; the scalar result is the new ID.</summary>
		Insert,
		/// <summary>Deletes a record.</summary>
		Delete,
		/// <summary>Runs a statement and returns its rows.</summary>
		ExecuteSQL,
		/// <summary>Runs a statement without rows.</summary>
		ExecuteNonQuerry,
		/// <summary>Runs a statement and returns its first value.</summary>
		ExecuteScalar,
		/// <summary>Fills a DataSet, returned as the only value of the only row.</summary>
		DataSetGet,
	}
}
