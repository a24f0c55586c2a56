/*
 * Serializable pairing of a cube name with a role name; the constructor sets both values, and
 * either can be changed afterwards.
 */
using System;

namespace OlapFramework.Olap.Security
{
    [Serializable]
    public class CubeRole
    {
        private string _Cube;
        private string _Role;

        public CubeRole(string aCube, string aRole)
        {
            _Cube = aCube;
            _Role = aRole;
        }

        public string Cube
        {
            get { return _Cube; }
            set { _Cube = value; }
        }

        public string Role
        {
            get { return _Role; }
            set { _Role = value; }
        }
    }
}
