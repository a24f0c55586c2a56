using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// When a mapped property is written to the database (a property without it is written on insert and update).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class UpdatableAttribute : Attribute
	{
		private readonly UpdateType _UpdateType;

		public UpdatableAttribute(UpdateType aUpdateType) { _UpdateType = aUpdateType; }

		public UpdateType UpdateType { get { return _UpdateType; } }
	}
}
