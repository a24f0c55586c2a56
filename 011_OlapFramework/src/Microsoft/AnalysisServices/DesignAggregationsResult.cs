/*
 * Parses one row of an aggregation-design rowset into read-only values. The constructor reads the
 * row's child elements in a fixed order (Steps, Time, Optimization, Storage, Aggregations,
 * LastStep), then the closing row tag, and the properties return the parsed fields unchanged.
 */
using System.Xml;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices {
[GuidAttribute("6B4FFA32-01BF-45C7-9D10-D6BB10EB21AF")]
public sealed class DesignAggregationsResult 
{
	long aggregationCount;
	bool lastStep;
	double optimization;
	int steps;
	long storage;
	long time;

	internal DesignAggregationsResult(XmlReader reader)
	{
		// ReadStartElement throws XmlException if the names or order in the reader differ from
		// what is expected here.
		reader.ReadStartElement("row", "urn:schemas-microsoft-com:xml-analysis:rowset");

		// Steps
		reader.ReadStartElement("Steps");
		steps = reader.ReadContentAsInt();
		reader.ReadEndElement();

		// Time
		reader.ReadStartElement("Time");
		time = reader.ReadContentAsLong();
		reader.ReadEndElement();

		// Optimization
		reader.ReadStartElement("Optimization");
		optimization = reader.ReadContentAsDouble();
		reader.ReadEndElement();

		// Storage
		reader.ReadStartElement("Storage");
		// Storage is read as a double and cast, which drops the fraction, so 1234.9 becomes 1234.
		storage = (long)reader.ReadContentAsDouble();
		reader.ReadEndElement();

		// Aggregations
		reader.ReadStartElement("Aggregations");
		aggregationCount = reader.ReadContentAsLong();
		reader.ReadEndElement();

		// LastStep
		reader.ReadStartElement("LastStep");
		lastStep = reader.ReadContentAsBoolean();
		reader.ReadEndElement();

		// Consumes the closing row tag, which leaves the reader just after this row.
		reader.ReadEndElement();
	}

	public long AggregationCount 
	{
		get { return this.aggregationCount; }
	}

	public bool LastStep 
	{
		get { return this.lastStep; }
	}

	public double Optimization 
	{
		get { return this.optimization; }
	}

	public int Steps 
	{
		get { return this.steps; }
	}

	public long Storage 
	{
		get { return this.storage; }
	}

	public long Time 
	{
		get { return this.time; }
	}
}

} // namespace Microsoft.AnalysisServices
