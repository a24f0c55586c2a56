// Stand-in for the Analysis Services server: ServerDatabase, a database of the in-process server's model, read from and written back to the data file.
namespace OlapFramework.AdomdClient.Server
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>A database: its cubes and roles, and the data file element it was read from (roles are written back there).</summary>
    internal sealed class ServerDatabase
    {
        #region Fields
        internal string Name;
        internal string Description;
        internal DateTime Modified;
        internal readonly List<ServerCube> Cubes = new List<ServerCube>();
        internal readonly List<ServerRole> Roles = new List<ServerRole>();
        internal XmlElement Element;
        #endregion

        /// <summary>The cube named, or null.</summary>
        internal ServerCube CubeFind(string name)
        {
            if (name != null && name.StartsWith("[") && name.EndsWith("]"))
            {
                name = name.Substring(1, name.Length - 2);
            }
            return Cubes.Find(delegate(ServerCube c) { return string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase); });
        }

        /// <summary>Reads the database from its data file element.</summary>
        internal static ServerDatabase Load(XmlElement element, DateTime modified)
        {
            ServerDatabase database = new ServerDatabase { Name = element.GetAttribute("Name"), Description = element.GetAttribute("Description"), Element = element, Modified = modified };
            foreach (XmlElement c in element.SelectNodes("Cube"))
            {
                database.Cubes.Add(ServerCube.Load(c));
            }
            foreach (XmlElement r in element.SelectNodes("Role"))
            {
                ServerRole role = new ServerRole { Name = r.GetAttribute("Name"), Description = r.GetAttribute("Description") };
                foreach (XmlElement m in r.SelectNodes("Member"))
                {
                    role.Members.Add(m.GetAttribute("Name"));
                }
                // Only database, cube and dimension permissions are kept. Analysis Services roles
                // also carry other permissions, such as data source and cell permissions.
                foreach (XmlElement p in r.SelectNodes("DatabasePermission|CubePermission|DimensionPermission"))
                {
                    ServerPermission permission = new ServerPermission { Kind = p.Name.Replace("Permission", string.Empty) };
                    foreach (string field in ServerPermission.Fields)
                    {
                        permission[field] = p.GetAttribute(field);
                    }
                    role.Permissions.Add(permission);
                }
                database.Roles.Add(role);
            }
            return database;
        }

        /// <summary>Replaces the Role elements of the database's data file element by the roles held now.</summary>
        internal void RolesWrite()
        {
            foreach (XmlElement r in Element.SelectNodes("Role"))
            {
                Element.RemoveChild(r);
            }
            XmlDocument document = Element.OwnerDocument;
            foreach (ServerRole role in Roles)
            {
                XmlElement r = (XmlElement)Element.AppendChild(document.CreateElement("Role"));
                r.SetAttribute("Name", role.Name);
                AttributeSet(r, "Description", role.Description);
                foreach (string member in role.Members)
                {
                    ((XmlElement)r.AppendChild(document.CreateElement("Member"))).SetAttribute("Name", member);
                }
                foreach (ServerPermission p in role.Permissions)
                {
                    XmlElement e = (XmlElement)r.AppendChild(document.CreateElement(p.Kind + "Permission"));
                    foreach (string field in ServerPermission.Fields)
                    {
                        AttributeSet(e, field, p[field]);
                    }
                }
            }
        }

        private static void AttributeSet(XmlElement element, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                element.SetAttribute(name, value);
            }
        }
    }
}
