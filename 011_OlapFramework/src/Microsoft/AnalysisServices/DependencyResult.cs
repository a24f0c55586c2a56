#region Using directives
using System;
#endregion

namespace Microsoft.AnalysisServices 
{

/// <summary>
/// Dependency between an object in Analysis Services and a set of dependants.
/// </summary>
public sealed class DependencyResult
{
	private object dependent;
	private string description;
	private DependencyType type;

	/// <summary>
	/// Null dependent or description is rejected, so Dependent and Description never return null;
	/// type is stored unchecked. Fields are assigned only here, so a result never changes after
	/// construction.
	/// </summary>
	internal DependencyResult(object dependent, DependencyType type, string description)
	{
		if (dependent == null)
			throw new ArgumentNullException("dependent");
		if (description == null)
			throw new ArgumentNullException("description");

		this.dependent = dependent;
		this.type = type;
		this.description = description;
	}

	/// <summary>
	/// The dependent object.
	/// </summary>
	public object Dependent
	{
		get
		{
			return dependent;
		}
	}

	/// <summary>
	/// A text description of the dependency relationship.
	/// </summary>
	public string Description
	{
		get
		{
			return description;
		}
	}

	/// <summary>
	/// A <see cref="Microsoft.AnalysisServices.DependencyType"/> value indicating the type of dependant.
	/// </summary>
	public DependencyType Type
	{
		get
		{
			return type;
		}
	}
}

} // namespace Microsoft.AnalysisServices
