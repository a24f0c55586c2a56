/*
 * Collection of CubeBO items that is not fetched automatically, and whose DBTable attribute names
 * no table or key.
 */
using System;
using FrameworkBase.Business.Attributes;


namespace LorsaZo.Business
{
    [Serializable]
    [DBTable("", "")]
    public class CubeBC : BATBusinessCollectionBase
    {
        public CubeBC()
            : base(typeof(CubeBO))
        {
            IsAutoFetched = false;
        }
    }
}
