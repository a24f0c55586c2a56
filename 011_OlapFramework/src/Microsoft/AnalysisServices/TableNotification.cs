using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices {
    /// <summary>
    /// Defines the table to be monitored by the server for changes.
    /// </summary>
    [Guid("98348686-8ACA-4EA8-B62D-77B5BE96176E")]
    public sealed class TableNotification {
        private string dbSchemaName;
        private string dbTableName;

        public TableNotification() {
        }

        /// <summary>
        /// The table name comes first, which is the reverse of the TableBinding constructor order
        /// of schema, then table.
        /// </summary>
        public TableNotification(string dbTableName, string dbSchemaName) {
            this.DbTableName = dbTableName;
            this.DbSchemaName = dbSchemaName;
        }

        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>
        /// The cloned object as Notification.
        /// </returns>
        public TableNotification Clone() {
            return this.CopyTo(new TableNotification());
        }

        /// <summary>
        /// Copies to this object.
        /// </summary>
        /// <param name="obj">
        /// The object to copy to.
        /// </param>
        /// <returns>
        /// The object
        /// </returns>
        public TableNotification CopyTo(TableNotification obj) {
            // A null target is rejected, and so is copying onto itself.
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            if ((object)obj == (object)this) {
                throw new InvalidOperationException(SR.Copy_DestinationIsSelf);
            }
            
            obj.DbTableName = this.DbTableName;
            obj.DbSchemaName = this.DbSchemaName;
            return obj;
        }

        /// <summary>
        /// Table Notification DbSchemaName
        /// </summary>
        [XmlElement(IsNullable=false)]
        public string DbSchemaName {
            get { return this.dbSchemaName; }
            // Unlike TableBinding, these setters store the value as given, without Utils.Trim.
            set { this.dbSchemaName = value; }
        }

        /// <summary>
        /// Table Notification DbTableName
        /// </summary>
        [XmlElement(IsNullable=false)]
        public string DbTableName {
            get { return this.dbTableName; }
            set { this.dbTableName = value; }
        }
    }
}
