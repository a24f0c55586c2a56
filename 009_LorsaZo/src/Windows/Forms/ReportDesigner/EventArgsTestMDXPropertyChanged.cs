using System;

// TestMDXPropertyChanged.cs - Enthält Klasse EventArgsTestMDXPropertyChanged(als Teil von LorsaZo.Windows.Forms.ReportDesigner) 

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    /// <summary>
    /// Veränderung der Eigenschaften der Abfragetest-Eigenschaften
    /// </summary>
    public class EventArgsTestMDXPropertyChanged : EventArgs
    {
        /// <summary>
        /// Geänderte Eigenschaft
        /// </summary>
		private readonly LorsaZo.Windows.Forms.ReportDesigner.TestMDXProperty mProperty;

        /// <summary>
        /// Constructor
        /// </summary>
		/// <param name="aProperty">Geänderte Eigenschaft</param>
        public EventArgsTestMDXPropertyChanged (LorsaZo.Windows.Forms.ReportDesigner.TestMDXProperty aProperty)
        {
            // Stored as passed and readonly afterwards. A null property is kept as given.
            mProperty = aProperty;
        }

        /// <summary>
        /// Geänderte Eigenschaft
        /// </summary>
        public LorsaZo.Windows.Forms.ReportDesigner.TestMDXProperty Property
        {
            // Every handler of the same event gets this one unchanged value.
            get { return mProperty; }
        }
    }
}
