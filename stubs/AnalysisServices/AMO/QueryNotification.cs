// Stand-in for the AMO core (Microsoft.AnalysisServices): QueryNotification, a query polled for proactive caching.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A query polled for proactive caching.</summary>
    public class QueryNotification : ICloneable
    {
        #region Fields
        private string query;
        #endregion

        /// <summary>Creates an empty notification.</summary>
        public QueryNotification()
        {
        }

        /// <summary>Creates the notification for the query.</summary>
        public QueryNotification(string query)
        {
            this.query = query;
        }

        /// <summary>The query polled.</summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        /// <summary>Makes a copy.</summary>
        public virtual QueryNotification Clone()
        {
            return CopyTo(new QueryNotification());
        }

        /// <summary>Copies the query to the destination.</summary>
        protected QueryNotification CopyTo(QueryNotification obj)
        {
            obj.query = query;
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
