/*
 * Collection of CubeClass items loaded through sprCubes_SelectAll, optionally filtered by a
 * @Status parameter.
 */
using System;


namespace LorsaZo.Business
{
    [Serializable]
    public class CubesClass : BATBusinessCollectionBase
    {
        public CubesClass() : base(typeof(CubeClass)) { base.SelectSP = "sprCubes_SelectAll"; }
        public CubesClass(CubeStatus aCubeStatus) : this()
        {
            base.Params.Add("@Status", aCubeStatus);
        }
    }

}
