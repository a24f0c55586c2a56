/*
 * Represents a source calculated measure on the destination side and exposes it as an
 * IMeasureObject. Its name, format string and display folders all come from the linked
 * SourceCalculationItem. Source and destination are linked both ways. There is no creation step
 * here, and validation always succeeds.
 */
namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination {
    using System;
    using System.Collections.Generic;
    using OlapFramework;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
    using OlapFramework.Olap.LocalCubes.Generation.Validation;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
    using System.Xml.Serialization;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
    [Serializable()]
    [XmlTagName("DestinationCalculation")]
    public class DestinationCalculationItem : DestinationObjectBase, IValidatable, IDisposable, IMeasureObject {
        private SourceCalculationItem _Source;
        private bool _IsValid;
        public DestinationCalculationItem() : 
                base() {
        }
        
        /// <summary>
        /// Links both ways; a null aSource throws a NullReferenceException on the next line.
        /// </summary>
        public DestinationCalculationItem(SourceCalculationItem aSource) : 
                base() {
            this._Source = aSource;
            this._Source.Destination = this;
        }
        
        [XmlSave()]
        [XmlPropertySource()]
        protected override StructureObjectBase Source {
            get {
                return this.SourceCalculation;
            }
        }
        
        public override string Caption {
            get {
                return this.Name;
            }
        }
        
        public override string Name {
            get {
                if ((this.SourceCalculation != null)) {
                    return this.SourceCalculation.Caption;
                }
                else {
                    return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Builds the MDX measure name from the caption; a caption of Margin gives
        /// [Measures].[Margin].
        /// </summary>
        public string FullName {
            get {
                return string.Format("[Measures].[{0}]", this.Name);
            }
        }
        
        public string FormatString {
            get {
                if ((this.SourceCalculation != null)) {
                    return this.SourceCalculation.FormatString;
                }
                else {
                    return string.Empty;
                }
            }
        }
        
        public string DisplayFoldersString {
            get {
                if ((this.SourceCalculation != null)) {
                    return this.SourceCalculation.DisplayFoldersString;
                }
                else {
                    return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Creates a linked empty source on first access, so the null checks in the other getters
        /// always find a source.
        /// </summary>
        public SourceCalculationItem SourceCalculation {
            get {
                SourceCalculationItem rtn = this._Source;
                if ((rtn == null)) {
                    SourceCalculationItem s = new SourceCalculationItem();
                    s.Destination = this;
                    rtn = (this._Source = s);
                }
                return rtn;
            }
        }
        
        public MeasureObjectType Type {
            get {
                return MeasureObjectType.mtCalculation;
            }
        }
        
        /// <summary>
        /// Group is the first display folder and SubGroup is the second. Folders Sales and Ratios
        /// give Group Sales and SubGroup Ratios; with a single folder, SubGroup is null.
        /// </summary>
        string IMeasureObject.Group { get { return (((IMeasureObject) this).DisplayFolders != null && ((IMeasureObject) this).DisplayFolders.Count > 0 ? ((IMeasureObject) this).DisplayFolders[0] : null); } }
        string IMeasureObject.SubGroup { get { return (((IMeasureObject) this).DisplayFolders != null && ((IMeasureObject) this).DisplayFolders.Count > 1 ? ((IMeasureObject) this).DisplayFolders[1] : null); } }
        /// <summary>
        /// A calculation has no children, so each call returns a new empty list.
        /// </summary>
        List<IMeasureObject> IMeasureObject.Childs { get { return new List<IMeasureObject>(0); } }
        /// <summary>
        /// Reports the Type enum name, so the result is always mtCalculation.
        /// </summary>
        string IMeasureObject.DataType { get { return Type.ToString(); } }

        List<string> IMeasureObject.DisplayFolders {
            get {
                if ((this.SourceCalculation != null)) {
                    return this.SourceCalculation.DisplayFolders;
                }
                else {
                    return null;
                }
            }
        }
        
        void IDisposable.Dispose() {
            this._Source.Destination = null;
        }
        
        /// <summary>
        /// Marks the item valid and reports success without checking anything.
        /// </summary>
        void IValidatable.Validate(ValidationArgs aArgs) {
            this._IsValid = true;
            aArgs.Report.ItemAdd(string.Format("Calculated measure {0} validated successfully.", this.Caption));
        }
        
        bool IValidatable.IsValid() {
            return this._IsValid;
        }
    }
}
