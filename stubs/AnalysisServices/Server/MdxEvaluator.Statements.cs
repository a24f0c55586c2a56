// Stand-in for the Analysis Services server: MdxEvaluator, the statements of the in-process server (SELECT into MDDataSet XML, DRILLTHROUGH into a rowset, UPDATE CUBE).
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;

    internal sealed partial class MdxEvaluator
    {
        #region Constants
        private const string NamespaceMDDataSet = "urn:schemas-microsoft-com:xml-analysis:mddataset";
        private const string NamespaceRowset = "urn:schemas-microsoft-com:xml-analysis:rowset";
        private const string NamespaceXsi = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Every formatted value uses en-US in this stub, whatever locale the connection asks for,
        /// unlike Analysis Services, which formats by the session's locale.
        /// </summary>
        private static readonly CultureInfo FormatCulture = CultureInfo.GetCultureInfo("en-US");
        #endregion

        #region Statements
        /// <summary>Prepares the WITH definitions, subselect and slicer of a SELECT; returns the axes' sets.</summary>
        private List<List<ServerMember[]>> SelectPrepare(MdxQuery q)
        {
            if (q.SubSelect != null)
            {
                MdxEvaluator inner = new MdxEvaluator(cube);
                SubcubeSet(inner.SelectPrepare(q.SubSelect));
            }
            for (int i = 0; i < q.Members.Count; i++)
            {
                MemberDefine(q.Members[i].Key, q.Members[i].Value, q.MemberProperties[i]);
            }
            foreach (KeyValuePair<MdxNode, MdxNode> set in q.Sets)
            {
                SetDefine(set.Key, set.Value);
            }
            if (q.Where != null)
            {
                SlicerSet(SetOf(Eval(q.Where)));
            }
            List<List<ServerMember[]>> axes = new List<List<ServerMember[]>>();
            foreach (MdxNode axis in q.Axes)
            {
                if (axis == null)
                {
                    throw LocalServer.ErrorCreate("Query (MDX): Axis numbers cannot be skipped.");
                }
                axes.Add(SetOf(Eval(axis)));
            }
            return axes;
        }

        /// <summary>Runs a SELECT and returns the MDDataSet XML.</summary>
        internal string SelectRun(MdxQuery q)
        {
            List<List<ServerMember[]>> axes = SelectPrepare(q);
            List<List<ServerMember[]>> all = new List<List<ServerMember[]>>(axes);
            for (int k = 0; k < axes.Count; k++)
            {
                if (q.AxesNonEmpty[k])
                {
                    axes[k] = axes[k].FindAll(delegate(ServerMember[] t) { return AnyCell(all, k, t); });
                }
            }
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true });
            w.WriteStartElement("root", NamespaceMDDataSet);
            w.WriteAttributeString("xmlns", "xsi", null, NamespaceXsi);
            w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
            w.WriteStartElement("OlapInfo");
            w.WriteStartElement("CubeInfo");
            w.WriteStartElement("Cube");
            // Only the cube's name is written here; Analysis Services also reports the cube's last
            // data and schema update times in this element.
            w.WriteElementString("CubeName", cube.Name);
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteStartElement("AxesInfo");
            List<ServerHierarchy> used = new List<ServerHierarchy>();
            for (int k = 0; k < axes.Count; k++)
            {
                w.WriteStartElement("AxisInfo");
                w.WriteAttributeString("name", "Axis" + k);
                List<ServerMember[]> shape = axes[k].Count > 0 ? axes[k] : all[k];
                if (shape.Count > 0)
                {
                    foreach (ServerMember m in shape[0])
                    {
                        HierarchyInfoWrite(w, m.Hierarchy, q.AxesProperties[k]);
                        used.Add(m.Hierarchy);
                    }
                }
                w.WriteEndElement();
            }
            List<ServerMember> slicer = new List<ServerMember>();
            foreach (ServerHierarchy h in cube.Hierarchies)
            {
                if (!used.Contains(h) && coord[h.Index] != null)
                {
                    slicer.Add(coord[h.Index]);
                }
            }
            w.WriteStartElement("AxisInfo");
            w.WriteAttributeString("name", "SlicerAxis");
            slicer.ForEach(delegate(ServerMember m) { HierarchyInfoWrite(w, m.Hierarchy, null); });
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteStartElement("CellInfo");
            CellInfoWrite(w, "Value", "VALUE");
            CellInfoWrite(w, "FmtValue", "FORMATTED_VALUE");
            CellInfoWrite(w, "CellOrdinal", "CELL_ORDINAL");
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteStartElement("Axes");
            for (int k = 0; k < axes.Count; k++)
            {
                AxisWrite(w, "Axis" + k, axes[k], q.AxesProperties[k]);
            }
            // With every hierarchy on an axis the slicer is written as <Tuples />, as the result parser reads it.
            AxisWrite(w, "SlicerAxis", slicer.Count > 0 ? new List<ServerMember[]> { slicer.ToArray() } : new List<ServerMember[]>(), null);
            w.WriteEndElement();
            w.WriteStartElement("CellData");
            int cells = 1;
            axes.ForEach(delegate(List<ServerMember[]> axis) { cells *= axis.Count; });
            for (int ordinal = 0; ordinal < cells; ordinal++)
            {
                List<ServerMember> at = new List<ServerMember>();
                int rest = ordinal;
                foreach (List<ServerMember[]> axis in axes)
                {
                    at.AddRange(axis[rest % axis.Count]);
                    rest /= axis.Count;
                }
                object value = CellAt(at.ToArray());
                if (value == null)
                {
                    continue;
                }
                w.WriteStartElement("Cell");
                w.WriteAttributeString("CellOrdinal", ordinal.ToString(CultureInfo.InvariantCulture));
                w.WriteStartElement("Value");
                w.WriteAttributeString("xsi", "type", NamespaceXsi, value is string ? "xsd:string" : "xsd:double");
                w.WriteString(value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture));
                w.WriteEndElement();
                w.WriteElementString("FmtValue", value is double ? Format((double)value, FormatStringAt(at)) : Convert.ToString(value, CultureInfo.InvariantCulture));
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
            w.Flush();
            return text.ToString();
        }

        /// <summary>Runs a DRILLTHROUGH: the fact rows under the statement's first cell, as a rowset.</summary>
        internal string DrillthroughRun(MdxQuery q)
        {
            List<ServerMember> at = new List<ServerMember>();
            foreach (List<ServerMember[]> axis in SelectPrepare(q))
            {
                if (axis.Count > 0)
                {
                    at.AddRange(axis[0]);
                }
            }
            ServerMember[] saved = coord;
            coord = (ServerMember[])coord.Clone();
            at.ForEach(delegate(ServerMember m) { coord[m.Hierarchy.Index] = m; });
            List<ServerFact> facts = FactsAt(coord);
            coord = saved;
            List<string> columns = new List<string>();
            foreach (ServerHierarchy h in cube.Hierarchies)
            {
                if (!h.IsMeasures)
                {
                    columns.Add("[$" + h.DimensionName + "].[" + h.Levels[h.Levels.Count - 1].Name + "]");
                }
            }
            foreach (ServerMember m in cube.Measures.Members)
            {
                columns.Add("[" + m.MeasureGroup + "].[" + m.Name + "]");
            }
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true });
            w.WriteStartElement("root", NamespaceRowset);
            for (int r = 0; r < facts.Count && (q.MaxRows < 0 || r < q.MaxRows); r++)
            {
                w.WriteStartElement("row");
                int c = 0;
                foreach (ServerHierarchy h in cube.Hierarchies)
                {
                    if (!h.IsMeasures)
                    {
                        ColumnWrite(w, q, columns[c++], facts[r].Members[h.FactIndex].Name, null);
                    }
                }
                foreach (double v in facts[r].Values)
                {
                    ColumnWrite(w, q, columns[c++], v.ToString("R", CultureInfo.InvariantCulture), "xsd:double");
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.Flush();
            return text.ToString();
        }

        /// <summary>Runs an UPDATE CUBE: each value is spread evenly over the fact rows under the tuple; the old values go to the undo log.</summary>
        internal void UpdateRun(MdxQuery q, List<KeyValuePair<ServerFact, double[]>> undo)
        {
            foreach (KeyValuePair<MdxNode, MdxNode> update in q.Updates)
            {
                ServerMember[] at = (ServerMember[])coord.Clone();
                foreach (ServerMember m in TupleOf(Eval(update.Key)))
                {
                    at[m.Hierarchy.Index] = m;
                }
                double value = Number(Eval(update.Value));
                ServerMember measure = at[cube.Measures.Index];
                if (measure.MeasureIndex < 0 || Array.Exists(at, delegate(ServerMember m) { return m.Expression != null; }))
                {
                    throw LocalServer.ErrorCreate("UPDATE CUBE: calculated cells cannot be written back.");
                }
                if (!cube.MeasureGroups.Exists(delegate(KeyValuePair<string, bool> g) { return g.Key == measure.MeasureGroup && g.Value; }))
                {
                    throw LocalServer.ErrorCreate("UPDATE CUBE: the measure group " + measure.MeasureGroup + " is not write-enabled.");
                }
                List<ServerFact> facts = FactsAt(at);
                if (facts.Count == 0)
                {
                    ServerFact fact = new ServerFact { Members = new ServerMember[cube.Hierarchies.Count - 1], Values = new double[cube.Measures.Members.Count] };
                    foreach (ServerHierarchy h in cube.Hierarchies)
                    {
                        if (!h.IsMeasures)
                        {
                            if (at[h.Index].Children.Count > 0)
                            {
                                throw LocalServer.ErrorCreate("UPDATE CUBE: the empty cell " + at[h.Index].UniqueName + " is not at the leaf level; the value cannot be allocated.");
                            }
                            fact.Members[h.FactIndex] = at[h.Index];
                        }
                    }
                    cube.Facts.Add(fact);
                    undo.Add(new KeyValuePair<ServerFact, double[]>(fact, null));
                    facts.Add(fact);
                }
                foreach (ServerFact fact in facts)
                {
                    undo.Add(new KeyValuePair<ServerFact, double[]>(fact, (double[])fact.Values.Clone()));
                    fact.Values[measure.MeasureIndex] = value / facts.Count;
                }
            }
        }
        #endregion

        #region Writing
        private bool AnyCell(List<List<ServerMember[]>> all, int axis, ServerMember[] tuple)
        {
            List<List<ServerMember[]>> others = new List<List<ServerMember[]>>();
            for (int k = 0; k < all.Count; k++)
            {
                if (k != axis)
                {
                    others.Add(all[k].Count > 0 ? all[k] : new List<ServerMember[]> { new ServerMember[0] });
                }
            }
            List<ServerMember[]> combinations = new List<ServerMember[]> { tuple };
            others.ForEach(delegate(List<ServerMember[]> o) { combinations = CrossJoin(combinations, o); });
            return combinations.Exists(delegate(ServerMember[] t) { return CellAt(t) != null; });
        }

        private static void HierarchyInfoWrite(XmlWriter w, ServerHierarchy h, List<string> properties)
        {
            w.WriteStartElement("HierarchyInfo");
            w.WriteAttributeString("name", h.UniqueName);
            CellInfoWrite(w, "UName", h.UniqueName + ".[MEMBER_UNIQUE_NAME]");
            CellInfoWrite(w, "Caption", h.UniqueName + ".[MEMBER_CAPTION]");
            CellInfoWrite(w, "LName", h.UniqueName + ".[LEVEL_UNIQUE_NAME]");
            CellInfoWrite(w, "LNum", h.UniqueName + ".[LEVEL_NUMBER]");
            CellInfoWrite(w, "DisplayInfo", h.UniqueName + ".[DISPLAY_INFO]");
            foreach (string p in PropertiesOf(h, properties))
            {
                CellInfoWrite(w, XmlConvert.EncodeLocalName(p), p.StartsWith("[") ? p : h.UniqueName + ".[" + p + "]");
            }
            w.WriteEndElement();
        }

        /// <summary>The requested properties that apply to the hierarchy: intrinsic ones, and member properties of its levels.</summary>
        private static List<string> PropertiesOf(ServerHierarchy h, List<string> properties)
        {
            List<string> r = new List<string>();
            foreach (string p in properties ?? new List<string>())
            {
                if (!p.StartsWith("[") || p.StartsWith(h.UniqueName + ".", StringComparison.OrdinalIgnoreCase) || p.StartsWith(h.DimensionUniqueName + ".", StringComparison.OrdinalIgnoreCase))
                {
                    r.Add(p);
                }
            }
            return r;
        }

        private static void CellInfoWrite(XmlWriter w, string element, string name)
        {
            w.WriteStartElement(element);
            w.WriteAttributeString("name", name);
            w.WriteEndElement();
        }

        private void AxisWrite(XmlWriter w, string name, List<ServerMember[]> tuples, List<string> properties)
        {
            w.WriteStartElement("Axis");
            w.WriteAttributeString("name", name);
            w.WriteStartElement("Tuples");
            for (int i = 0; i < tuples.Count; i++)
            {
                w.WriteStartElement("Tuple");
                for (int j = 0; j < tuples[i].Length; j++)
                {
                    ServerMember m = tuples[i][j];
                    int display = Math.Min(m.Children.Count, 0xFFFF);
                    if (i + 1 < tuples.Count && j < tuples[i + 1].Length && tuples[i + 1][j].Parent == m && m.Children.Count > 0)
                    {
                        display |= 0x10000;
                    }
                    if (i > 0 && j < tuples[i - 1].Length && tuples[i - 1][j].Parent == m.Parent)
                    {
                        display |= 0x20000;
                    }
                    w.WriteStartElement("Member");
                    w.WriteAttributeString("Hierarchy", m.Hierarchy.UniqueName);
                    w.WriteElementString("UName", m.UniqueName);
                    w.WriteElementString("Caption", m.Name);
                    w.WriteElementString("LName", m.Level.UniqueName);
                    w.WriteElementString("LNum", m.LevelNumber.ToString(CultureInfo.InvariantCulture));
                    w.WriteElementString("DisplayInfo", display.ToString(CultureInfo.InvariantCulture));
                    foreach (string p in PropertiesOf(m.Hierarchy, properties))
                    {
                        string property = p.StartsWith("[") ? p.Substring(p.LastIndexOf(".[", StringComparison.Ordinal) + 2).TrimEnd(']') : p;
                        if (p.StartsWith("[") && !p.StartsWith(m.Level.UniqueName + ".", StringComparison.OrdinalIgnoreCase) && !p.StartsWith(m.Hierarchy.DimensionUniqueName + ".[" + m.Level.Name + "].", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        object value = Property(m, property);
                        if (value != null)
                        {
                            w.WriteElementString(XmlConvert.EncodeLocalName(p), value is double ? ((double)value).ToString(CultureInfo.InvariantCulture) : value.ToString());
                        }
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static void ColumnWrite(XmlWriter w, MdxQuery q, string column, string value, string type)
        {
            if (q.Returns.Count == 0 || q.Returns.Exists(delegate(MdxNode r) { return string.Equals(r.IdText, column, StringComparison.OrdinalIgnoreCase); }))
            {
                w.WriteStartElement(XmlConvert.EncodeLocalName(column));
                if (type != null)
                {
                    w.WriteAttributeString("xsi", "type", "http://www.w3.org/2001/XMLSchema-instance", type);
                }
                w.WriteString(value);
                w.WriteEndElement();
            }
        }

        /// <summary>The format string of the cell: the calculated member's that gives the value, or the measure's.</summary>
        private string FormatStringAt(List<ServerMember> at)
        {
            ServerMember[] full = (ServerMember[])coord.Clone();
            at.ForEach(delegate(ServerMember m) { full[m.Hierarchy.Index] = m; });
            ServerMember calc = null;
            foreach (ServerMember m in full)
            {
                if (m.Expression != null && !string.IsNullOrEmpty(m.FormatString) && (calc == null || m.SolveOrder > calc.SolveOrder))
                {
                    calc = m;
                }
            }
            return calc != null ? calc.FormatString : full[cube.Measures.Index].FormatString;
        }

        /// <summary>Formats the value by an Analysis Services format string (named formats and .NET-compatible patterns).</summary>
        internal static string Format(double value, string format)
        {
            // The named formats Scientific, Yes/No, True/False and On/Off have no case here, so
            // they go to .NET as custom patterns; Analysis Services recognizes them as named
            // formats.
            switch ((format ?? string.Empty).ToUpperInvariant())
            {
                case "":
                    return value.ToString(FormatCulture);
                case "CURRENCY":
                    return value.ToString("C", FormatCulture);
                case "PERCENT":
                    return value.ToString("P", FormatCulture);
                case "STANDARD":
                    return value.ToString("N", FormatCulture);
                case "FIXED":
                    return value.ToString("F", FormatCulture);
                case "GENERAL NUMBER":
                    return value.ToString(FormatCulture);
            }
            return value.ToString(format, FormatCulture);
        }
        #endregion
    }
}
