// Stand-in for the Analysis Services server: MdxParser, the MDX parser of the in-process server.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    /// <summary>Parses MDX statements (SELECT with WITH/subselect/WHERE, DRILLTHROUGH, UPDATE CUBE) and expressions into MdxNode trees.</summary>
    internal sealed class MdxParser
    {
        #region Fields
        // Token kinds: 'b' bracketed name, 'k' &[key], 'n' bare name, 's' string, 'd' number, 'p' punctuation/operator, 'e' end.
        private readonly List<char> kinds = new List<char>();
        private readonly List<string> texts = new List<string>();
        private int pos;
        #endregion

        private MdxParser(string text)
        {
            Tokenize(text);
        }

        #region Entry points
        /// <summary>Parses a statement.</summary>
        internal static MdxQuery QueryParse(string text)
        {
            MdxParser p = new MdxParser(text);
            MdxQuery q;
            if (p.Keyword("DRILLTHROUGH"))
            {
                int maxRows = -1;
                if (p.Keyword("MAXROWS"))
                {
                    maxRows = (int)double.Parse(p.Next('d'), CultureInfo.InvariantCulture);
                }
                q = p.SelectParse();
                q.Kind = "DRILLTHROUGH";
                q.MaxRows = maxRows;
                if (p.Keyword("RETURN"))
                {
                    do
                    {
                        q.Returns.Add(p.Expression());
                    } while (p.Punct(","));
                }
            }
            else if (p.Keyword("UPDATE"))
            {
                q = new MdxQuery { Kind = "UPDATE" };
                p.Keyword("CUBE");
                q.Cube = p.Next('b');
                p.Expect("SET");
                do
                {
                    MdxNode tuple = p.Postfix();
                    p.Expect("=");
                    MdxNode value = p.Additive();
                    q.Updates.Add(new KeyValuePair<MdxNode, MdxNode>(tuple, value));
                    // Allocation clauses after an assignment (USE_ names, and BY followed by one
                    // weight token) are skipped here and not stored in the query, so every update
                    // in this stub keeps no allocation method or weight. Analysis Services applies
                    // the named allocation and the BY weight when it spreads the value.
                    while (p.kinds[p.pos] == 'n' && p.texts[p.pos].StartsWith("USE_", StringComparison.OrdinalIgnoreCase) || p.Keyword("BY"))
                    {
                        p.pos++;
                    }
                } while (p.Punct(","));
            }
            else
            {
                q = p.SelectParse();
            }
            p.Punct(";");
            if (p.kinds[p.pos] != 'e')
            {
                throw p.Error("unexpected " + p.texts[p.pos]);
            }
            return q;
        }

        /// <summary>Parses an expression (the text of a WITH definition, a named set, an action).</summary>
        internal static MdxNode ExpressionParse(string text)
        {
            MdxParser p = new MdxParser(text);
            MdxNode node = p.Expression();
            if (p.kinds[p.pos] != 'e')
            {
                throw p.Error("unexpected " + p.texts[p.pos]);
            }
            return node;
        }
        #endregion

        #region Statements
        private MdxQuery SelectParse()
        {
            MdxQuery q = new MdxQuery();
            if (Keyword("WITH"))
            {
                while (true)
                {
                    if (Keyword("MEMBER"))
                    {
                        MdxNode name = Postfix();
                        Expect("AS");
                        q.Members.Add(new KeyValuePair<MdxNode, MdxNode>(name, Definition()));
                        Dictionary<string, MdxNode> properties = new Dictionary<string, MdxNode>(StringComparer.OrdinalIgnoreCase);
                        while (Punct(","))
                        {
                            string property = texts[pos++];
                            Expect("=");
                            properties[property] = Additive();
                        }
                        q.MemberProperties.Add(properties);
                    }
                    else if (Keyword("SET"))
                    {
                        MdxNode name = Postfix();
                        Expect("AS");
                        q.Sets.Add(new KeyValuePair<MdxNode, MdxNode>(name, Definition()));
                    }
                    else
                    {
                        break;
                    }
                }
            }
            Expect("SELECT");
            while (!Keyword("FROM"))
            {
                bool nonEmpty = Keyword("NON");
                if (nonEmpty)
                {
                    Expect("EMPTY");
                }
                MdxNode set = Expression();
                List<string> properties = new List<string>();
                if (Keyword("DIMENSION"))
                {
                    Expect("PROPERTIES");
                    do
                    {
                        MdxNode property = Postfix();
                        properties.Add(property.Parts.Count == 1 ? property.Parts[0] : property.IdText);
                    } while (Punct(","));
                }
                Expect("ON");
                int axis;
                string name = texts[pos++].ToUpperInvariant();
                if (name == "AXIS")
                {
                    Expect("(");
                    axis = (int)double.Parse(Next('d'), CultureInfo.InvariantCulture);
                    Expect(")");
                }
                else
                {
                    axis = Array.IndexOf(new string[] { "COLUMNS", "ROWS", "PAGES", "SECTIONS", "CHAPTERS" }, name);
                    if (axis < 0 && !int.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out axis))
                    {
                        throw Error("unknown axis " + name);
                    }
                }
                while (q.Axes.Count <= axis)
                {
                    q.Axes.Add(null);
                    q.AxesNonEmpty.Add(false);
                    q.AxesProperties.Add(null);
                }
                q.Axes[axis] = set;
                q.AxesNonEmpty[axis] = nonEmpty;
                q.AxesProperties[axis] = properties;
                Punct(",");
            }
            if (Punct("("))
            {
                q.SubSelect = SelectParse();
                Expect(")");
                q.Cube = q.SubSelect.Cube;
            }
            else
            {
                q.Cube = Next('b');
            }
            if (Keyword("WHERE"))
            {
                q.Where = Expression();
            }
            if (Keyword("CELL"))
            {
                Expect("PROPERTIES");
                do
                {
                    // Each name in the CELL PROPERTIES list is skipped and not stored, so this
                    // stub does not record which cell properties were asked for. Analysis Services
                    // returns only the cell properties that this clause names.
                    pos++;
                } while (Punct(","));
            }
            return q;
        }

        /// <summary>A WITH definition: a quoted expression or a plain one.</summary>
        private MdxNode Definition()
        {
            return kinds[pos] == 's' ? ExpressionParse(texts[pos++]) : Expression();
        }
        #endregion

        #region Expressions
        private MdxNode Expression()
        {
            MdxNode left = AndExpression();
            while (Keyword("OR") || Keyword("XOR"))
            {
                left = Op(texts[pos - 1].ToUpperInvariant(), left, AndExpression());
            }
            return left;
        }

        private MdxNode AndExpression()
        {
            MdxNode left = NotExpression();
            while (Keyword("AND"))
            {
                left = Op("AND", left, NotExpression());
            }
            return left;
        }

        private MdxNode NotExpression()
        {
            if (Keyword("NOT"))
            {
                return Op("NOT", NotExpression(), null);
            }
            MdxNode left = Additive();
            foreach (string op in new string[] { "=", "<>", "<=", ">=", "<", ">" })
            {
                if (Punct(op))
                {
                    return Op(op, left, Additive());
                }
            }
            if (Keyword("IS"))
            {
                return Op("IS", left, Keyword("NULL") ? new MdxNode("null", null) : Additive());
            }
            return left;
        }

        private MdxNode Additive()
        {
            MdxNode left = Multiplicative();
            while (Punct("+") || Punct("-"))
            {
                left = Op(texts[pos - 1], left, Multiplicative());
            }
            return left;
        }

        private MdxNode Multiplicative()
        {
            MdxNode left = Unary();
            while (Punct("*") || Punct("/"))
            {
                left = Op(texts[pos - 1], left, Unary());
            }
            return left;
        }

        private MdxNode Unary()
        {
            if (Punct("-"))
            {
                return Op("NEG", Unary(), null);
            }
            if (Punct("+"))
            {
                return Unary();
            }
            MdxNode left = Postfix();
            if (Punct(":"))
            {
                left = Op(":", left, Postfix());
            }
            return left;
        }

        private MdxNode Postfix()
        {
            MdxNode node = Primary();
            while (Punct("."))
            {
                if ((kinds[pos] == 'b' || kinds[pos] == 'k') && node.Kind == "id")
                {
                    node.Parts.Add(kinds[pos] == 'k' ? "&" + texts[pos] : texts[pos]);
                    pos++;
                    continue;
                }
                MdxNode dot = new MdxNode("dot", Next('n'));
                dot.Args.Add(node);
                if (Punct("("))
                {
                    dot.HasParens = true;
                    if (!Punct(")"))
                    {
                        ArgumentsParse(dot);
                        Expect(")");
                    }
                }
                node = dot;
            }
            return node;
        }

        private MdxNode Primary()
        {
            char kind = kinds[pos];
            string text = texts[pos++];
            switch (kind)
            {
                case 'd':
                    return new MdxNode("num", text) { Number = double.Parse(text, CultureInfo.InvariantCulture) };
                case 's':
                    return new MdxNode("str", text);
                case 'b':
                case 'k':
                    MdxNode id = new MdxNode("id", null);
                    id.Parts.Add(kind == 'k' ? "&" + text : text);
                    return id;
                case 'n':
                    if (string.Equals(text, "NULL", StringComparison.OrdinalIgnoreCase))
                    {
                        return new MdxNode("null", null);
                    }
                    if (Punct("("))
                    {
                        MdxNode call = new MdxNode("call", text.ToUpperInvariant());
                        if (!Punct(")"))
                        {
                            ArgumentsParse(call);
                            Expect(")");
                        }
                        return call;
                    }
                    MdxNode name = new MdxNode("id", text);
                    name.Parts.Add(text);
                    return name;
                case 'p':
                    if (text == "{" || text == "(")
                    {
                        MdxNode list = new MdxNode(text == "{" ? "set" : "tuple", null);
                        string close = text == "{" ? "}" : ")";
                        if (!Punct(close))
                        {
                            ArgumentsParse(list);
                            Expect(close);
                        }
                        return list;
                    }
                    break;
            }
            throw Error("unexpected " + (kind == 'e' ? "end of statement" : text));
        }

        private void ArgumentsParse(MdxNode node)
        {
            do
            {
                MdxNode arg = Expression();
                if (Keyword("AS"))
                {
                    MdxNode alias = new MdxNode("alias", Postfix().IdText);
                    alias.Args.Add(arg);
                    arg = alias;
                }
                node.Args.Add(arg);
            } while (Punct(",") && !(node.Kind == "set" && kinds[pos] == 'p' && texts[pos] == "}"));
        }

        private static MdxNode Op(string op, MdxNode left, MdxNode right)
        {
            MdxNode node = new MdxNode("op", op);
            node.Args.Add(left);
            if (right != null)
            {
                node.Args.Add(right);
            }
            return node;
        }
        #endregion

        #region Tokens
        private void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-' || c == '/' && i + 1 < s.Length && s[i + 1] == '/')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                }
                else if (c == '[' || c == '&' && i + 1 < s.Length && s[i + 1] == '[')
                {
                    bool key = c == '&';
                    i += key ? 2 : 1;
                    StringBuilder b = new StringBuilder();
                    while (true)
                    {
                        if (i >= s.Length) throw Error("missing ]");
                        if (s[i] == ']')
                        {
                            if (i + 1 < s.Length && s[i + 1] == ']') { b.Append(']'); i += 2; continue; }
                            i++;
                            break;
                        }
                        b.Append(s[i++]);
                    }
                    Add(key ? 'k' : 'b', b.ToString());
                }
                else if (c == '"' || c == '\'')
                {
                    StringBuilder b = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= s.Length) throw Error("missing " + c);
                        if (s[i] == c)
                        {
                            if (i + 1 < s.Length && s[i + 1] == c) { b.Append(c); i += 2; continue; }
                            i++;
                            break;
                        }
                        b.Append(s[i++]);
                    }
                    Add('s', b.ToString());
                }
                else if (char.IsDigit(c) || c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1]))
                {
                    int start = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' || s[i] == 'E' || s[i] == 'e' || (s[i] == '-' || s[i] == '+') && (s[i - 1] == 'E' || s[i - 1] == 'e'))) i++;
                    Add('d', s.Substring(start, i - start));
                }
                else if (char.IsLetter(c) || c == '_' || c == '$' || c == '!')
                {
                    int start = i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$' || s[i] == '!')) i++;
                    Add('n', s.Substring(start, i - start));
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
                    if (two == "<>" || two == "<=" || two == ">=")
                    {
                        Add('p', two);
                        i += 2;
                    }
                    else if ("{}(),.:+-*/=<>;".IndexOf(c) >= 0)
                    {
                        Add('p', c.ToString());
                        i++;
                    }
                    else
                    {
                        throw Error("unexpected character " + c);
                    }
                }
            }
            Add('e', string.Empty);
        }

        private void Add(char kind, string text)
        {
            kinds.Add(kind);
            texts.Add(text);
        }

        private bool Keyword(string word)
        {
            if (kinds[pos] == 'n' && string.Equals(texts[pos], word, StringComparison.OrdinalIgnoreCase))
            {
                pos++;
                return true;
            }
            return false;
        }

        private bool Punct(string p)
        {
            if (kinds[pos] == 'p' && texts[pos] == p)
            {
                pos++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Keyword(word) && !Punct(word))
            {
                throw Error(word + " expected, found " + (kinds[pos] == 'e' ? "end of statement" : texts[pos]));
            }
        }

        private string Next(char kind)
        {
            if (kinds[pos] != kind)
            {
                throw Error("unexpected " + (kinds[pos] == 'e' ? "end of statement" : texts[pos]));
            }
            return texts[pos++];
        }

        private Exception Error(string message)
        {
            return LocalServer.ErrorCreate("Query: Parser: The syntax is incorrect: " + message + ".");
        }
        #endregion
    }
}
