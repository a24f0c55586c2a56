/*
 * A binding that names a calculated measure only by name. MeasureName stores its value through
 * Utils.Trim, and so does the one-argument constructor. Clone builds a new instance from the
 * stored name.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace  Microsoft.AnalysisServices
{
    [Guid("736F7D74-F634-4c89-BB36-55DF50EF64A0")]
    sealed public class CalculatedMeasureBinding : Binding
    {
        private string measureName;

        public CalculatedMeasureBinding()
        {}
        public CalculatedMeasureBinding(string measureName) { MeasureName = measureName; }

        public override Binding Clone()
        {
            return new CalculatedMeasureBinding(measureName);
        }

        [LocalizedDescription("PropertyDescription_CalculatedMeasureBinding_MeasureName"),
        XmlElement(IsNullable = false)]
        public string MeasureName
        {
            get { return measureName; }
            set { measureName = Utils.Trim(value); }
        }
    }
}
