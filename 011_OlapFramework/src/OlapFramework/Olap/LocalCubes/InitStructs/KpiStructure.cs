/*
 * Wraps a single KPI name. The implicit conversion from string lets MeasureAdd put the name
 * captured from a KPI pattern straight into CubeStructure.Kpis.
 */
namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    public class KpiStructure
    {
        #region Constructors
        public KpiStructure() { }
        #endregion

        #region Public methods
        public static implicit operator KpiStructure(string aKpi)
        {
            return new KpiStructure { Name = aKpi };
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
