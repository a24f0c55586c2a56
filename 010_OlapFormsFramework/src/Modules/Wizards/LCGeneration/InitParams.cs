/*
 * Holds the settings for the LCGeneration wizard, plus two small choice enums for its action and
 * its model source.
 */
using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.InitStructs;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration
{
    /// <summary>
    /// A struct, so assigning or passing it copies every field; changing a copy leaves the original
    /// unchanged, though reference-type fields still point at the same objects.
    /// </summary>
    public struct InitParams
    {
        private ASAccessInfo FAccessInfo;
        private CubeStructure FCubeStructure;
        private string FFirstText;
        private string FSecondText;
        private CubeRestrictions FRestrictions;
        private string FThirdText;
        private ASServerVersion FServerVersion;

        public ASAccessInfo AccessInfo { get { return FAccessInfo; } set { FAccessInfo = value; } }
        public CubeStructure CubeStructure { get { return FCubeStructure; } set { FCubeStructure = value; } }
        /// <summary>
        /// Server, Database and Cube are stored in FFirstText, FSecondText and FThirdText
        /// respectively.
        /// </summary>
        public string Server { get { return FFirstText; } set { FFirstText = value; } }
        public string Database { get { return FSecondText; } set { FSecondText = value; } }
        public string Cube { get { return FThirdText; } set { FThirdText = value; } }
        public CubeRestrictions Restrictions { get { return FRestrictions; } set { FRestrictions = value; } }
        public ASServerVersion ServerVersion { get { return FServerVersion; } set { FServerVersion = value; } }
    }

    public enum LCActionChoise
    {
        acValidate = 0,
        acGenerate = 1
    }

    public enum ModelSourceChoise
    {
        mscNew = 0,
        mscFile = 1
    }
}
