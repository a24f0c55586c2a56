using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace Microsoft.AnalysisServices {
    /// <summary>
    /// Binds a property to Database objects
    /// </summary>
    [Guid("3632DD5A-AA46-4063-8312-26F0D9050B88")]
    public sealed class TableBinding : TabularBinding {
        private string dataSourceID;
        private string dbSchemaName;
        private string dbTableName;

        public TableBinding() {
        }

        /// <summary>
        /// The values are set through the properties, so each one passes through the same
        /// Utils.Trim as any later assignment.
        /// </summary>
        public TableBinding(string dataSourceId, string schema, string table) {
            this.DataSourceID = dataSourceId;
            this.DbSchemaName = schema;
            this.DbTableName = table;
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>
        /// The cloned object as Binding..
        /// </returns>
        public override Binding Clone() {
            // CopyTo fills a fresh instance with the TabularBinding state and the three table
            // fields.
            return (TableBinding)this.CopyTo(new TableBinding());
        }
        
        /// <summary>
        /// Copies to this object.
        /// </summary>
        /// <param name="obj">
        /// The object to copy to.
        /// </param>
        /// <returns>
        /// The object.
        /// </returns>
        public TableBinding CopyTo(TableBinding obj) {
            // The inherited TabularBinding state is copied before the fields declared here.
            TabularBinding base_obj = (TabularBinding)base.CopyTo(obj);
            obj.DataSourceID = this.DataSourceID;
            obj.DbTableName = this.DbTableName;
            obj.DbSchemaName = this.DbSchemaName;
            return obj;
        }
                
        /// <summary>
        /// TableBinding DataSourceID.
        /// </summary>
        [XmlElement(IsNullable=false)]
        [ReadOnlyAttribute(true)]
        public string DataSourceID {
            get { return this.dataSourceID; }
            // Every assignment, including those from the constructor and CopyTo, passes through
            // Utils.Trim. The stored value is what Trim returns, not the raw input.
            set { this.dataSourceID = Utils.Trim(value); }
        }

        /// <summary>
        /// TableBinding DbSchemaName
        /// </summary>
        [ReadOnlyAttribute(true)]
        [XmlElement(IsNullable=false)]
        public string DbSchemaName {
            get { return this.dbSchemaName; }
            set { this.dbSchemaName = Utils.Trim(value); }
        }
    
        /// <summary>
        /// TableBinding DbTableName
        /// </summary>
        [ReadOnlyAttribute(true)]
        [XmlElement(IsNullable=false)]
        public string DbTableName {
            get { return this.dbTableName; }
            set { this.dbTableName = Utils.Trim(value); }
        }
    }
}
