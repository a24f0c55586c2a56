/*
 * Binds an element to a data source view by its ID. It is cloned by copying the ID and is
 * validated against a view that the caller has already resolved.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    [Guid("3EF61487-13C3-46dc-8BBD-7E51B30DC991")]
    public sealed class DataSourceViewBinding : Binding
	{
        private string dataSourceViewID;

        /// <summary>
        /// Initializes a new instance of the DataSourceViewBinding class
        /// </summary>
        public DataSourceViewBinding()
        {
        }

        /// <summary>
        /// Initializes a new instance of the DataSourceViewBinding class
        /// </summary>
        public DataSourceViewBinding(string dataSourceViewId)
        {
            this.DataSourceViewID = dataSourceViewId;
        }

        public override Binding Clone()
        {
            // The new binding carries only the DataSourceViewID.
            return new DataSourceViewBinding(this.DataSourceViewID);
        }

        internal void Validate(ModelComponent obj, string propertyName, ValidationErrorCollection errors, DataSourceView dataSourceView, ServerEdition serverEdition)
        {
            // A null ID is reported as an unspecified reference. Any other ID except "." is
            // reported as unknown when the caller passes a null dataSourceView.
            if (this.dataSourceViewID == null)
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnspecifiedReference(propertyName, SR.DataSourceView));
            }
            else if ((this.dataSourceViewID != ".") && (dataSourceView == null))
            {
                errors.Add(obj, ValidationSR.BindingProperty_UnknownReference(propertyName, SR.DataSourceView, this.dataSourceViewID));
            }
        }

        [XmlElement(IsNullable=false)]
        [ReadOnly(true)]
        [Editor("Microsoft.AnalysisServices.Design.DataSourceViewIDPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("Microsoft.AnalysisServices.Design.DataSourceViewIDTypeConverter, Microsoft.AnalysisServices.Design")]
        public string DataSourceViewID
        {
            get
            {
                return this.dataSourceViewID;
            }
            set
            {
                this.dataSourceViewID = value;
            }
        }
	}
}
