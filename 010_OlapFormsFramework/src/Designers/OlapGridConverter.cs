/*
 * Type converter that lets the designer show OlapGridProperties as an expandable property and
 * write it out as code. Conversion from text is refused, conversion to text yields an empty
 * string, and conversion to an InstanceDescriptor maps the object onto a fourteen-argument
 * constructor, so that generated code can rebuild it with the same settings.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using OlapFormsFramework.Windows.Forms.Grid;
using System.Drawing;


namespace OlapFormsFramework.Designers
{
	/// <summary>
	/// Object converter for OlapGridProperties level 0 and 1
	/// </summary>
	public class OlapGridConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// default constructor
		/// </summary>
		public OlapGridConverter()
			: base()
		{
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="aContext"></param>
		/// <param name="aType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext aContext, Type aType)
		{
			// Refusing string input means the property cannot be typed as a single line in the
			// grid; its sub-properties are edited by expanding it instead.
			if (aType == typeof(string))
				return(false);
			return(base.CanConvertFrom(aContext, aType));
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aContext"></param>
		/// <param name="aType"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext aContext, Type aType)
		{
			if((aType == typeof(string)) || (aType == typeof(InstanceDescriptor)))
				return(true);
			return(base.CanConvertTo(aContext, aType));
		}

		/// <summary>
		/// Source code generation method
		/// </summary>
		/// <param name="aContext"></param>
		/// <param name="aCulture"></param>
		/// <param name="aValue"></param>
		/// <param name="aType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext aContext, CultureInfo aCulture, object aValue, Type aType)
		{
			if(aType == typeof(InstanceDescriptor))
			{
				OlapGridProperties p = (OlapGridProperties)aValue;

				InstanceDescriptor ins;
				try
				{
					// The type list must match a public constructor of OlapGridProperties,
					// position by position; if that signature changes, GetConstructor returns
					// null.
					ConstructorInfo ci = typeof(OlapGridProperties).GetConstructor(new Type[]
								{
									typeof(Color), typeof(Color),
									typeof(Color), typeof(bool),
									typeof(Font),
									typeof(OlapFormsFramework.Windows.Forms.Grid.Formatting.Orientation),
									typeof(StringAlignment), typeof(StringAlignment),
									typeof(StringFormatFlags), typeof(StringTrimming),
									typeof(System.Drawing.Text.HotkeyPrefix),
									typeof(System.Collections.Generic.IEnumerable<int>), typeof(System.Collections.Generic.IEnumerable<int>),
									typeof(Color)
								});
					// Values follow the same order as the types above, so UseMnemonic fills the
					// HotkeyPrefix position, and RowSizes and ColSizes fill the two integer
					// sequences.
					object[] parameters = new object[]
					{
						p.ColorGrid, p.ColorCell,
						p.ColorItem, p.ToolTipsShow,
						p.Font, p.Orientation,
						p.TextAlignment, p.LineAlignment,
						p.FormatFlags, p.Trimming,
						p.UseMnemonic, p.RowSizes, p.ColSizes,
						p.ColorHotTrack
					};

					ins = new InstanceDescriptor(ci, parameters);
					return(ins);
				}
				catch(Exception e)
				{
					// A failure is shown in a message box instead of propagating, and control then
					// falls through to the base conversion.
					MessageBox.Show(e.Message, "InstanceDescriptor");
				}
			}
			else if((aType == typeof(string)))
				return(string.Empty);
			// All other target types, and an InstanceDescriptor request that failed above, go to
			// the base converter.
			return(base.ConvertTo(aContext, aCulture, aValue, aType));
		}
	}
}
