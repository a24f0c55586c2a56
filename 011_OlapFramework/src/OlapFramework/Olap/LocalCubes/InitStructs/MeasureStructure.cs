/*
 * Wraps a single measure name. The implicit conversion from string lets CalculatedMeasuresForm add
 * a collected inner measure name straight to CubeStructure.Measures.
 */
namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    public class MeasureStructure
    {
        #region Constructors
        public MeasureStructure() { }
        #endregion

        #region Public methods
        public static implicit operator MeasureStructure(string aMeasure)
        {
            return new MeasureStructure {Name = aMeasure};
        }
        #endregion

        #region Private fields

        private string mName;

        #endregion

        #region Public properties
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        #endregion
    }
}
