/*
 * Attribute placed once on a class and inherited by subclasses. It stores three names: an ID
 * field, a caption field and an estimated child count field.
 */
using System;

namespace OlapFramework.Olap.Attributes
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class MetadataObjectAttribute : Attribute
	{
		private string fCaptionField;
		private string fEstimatedChildCountField;
		private string fIDField;


		/// <summary>
		/// Sets EstimatedChildCountField to string.Empty when only the ID and caption names are
		/// given.
		/// </summary>
		public MetadataObjectAttribute(string aIDField, string aCaptionField) : this(aIDField, aCaptionField, string.Empty) 
		{
		}
		public MetadataObjectAttribute(string aIDField, string aCaptionField, string aEstimatedChildCountField)
		{
			fCaptionField = aCaptionField;
			fIDField = aIDField;
			fEstimatedChildCountField = aEstimatedChildCountField;
		}


		public string CaptionField
		{
			get
			{
				return fCaptionField;
			}
		}

		public string EstimatedChildCountField
		{
			get
			{
				return fEstimatedChildCountField;
			}
		}
		
		public string IDField
		{
			get
			{
				return fIDField;
			}
		}
	}
}
