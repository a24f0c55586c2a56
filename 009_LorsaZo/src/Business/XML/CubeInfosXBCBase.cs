/*
 * Generic XML collection of cube infos with two linear searches over its values: one returns the
 * alias of an equivalent entry, the other returns an entry by its alias.
 */
using System;
using FrameworkBase.Business;
using LorsaZo.Business.Interface;
using LorsaZo.Business;

namespace LorsaZo.Business.XML
{
    public class CubeInfosXBCBase<TCubeInfo> : FrameworkBase.Business.XmlBusinessCollectionBase
        where TCubeInfo : XmlBusinessObjectBase, ICubeInfo, new()
    {
        public CubeInfosXBCBase()
            : base(typeof(TCubeInfo))
        {
        }
        public string ExistingAliasFind(TCubeInfo aCubeInfo)
        {
            foreach (TCubeInfo cubeInfo in Values)
                if (cubeInfo.IsEquel(aCubeInfo))
                    return cubeInfo.Alias;
            return null;
        }
        /// <summary>
        /// Compares ignoring case with ordinal rules and returns the first match, or null if none
        /// matches; aAlias must not be null because Equals is called on it.
        /// </summary>
        public TCubeInfo GetByAlias(string aAlias)
        {
            foreach (TCubeInfo cubeInfo in Values)
                if (aAlias.Equals(cubeInfo.Alias, StringComparison.OrdinalIgnoreCase))
                    return cubeInfo;
            return null;
        }
    }
}
