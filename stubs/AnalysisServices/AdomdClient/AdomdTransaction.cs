// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdTransaction, a transaction of a connection (used for UPDATE CUBE).
namespace OlapFramework.AdomdClient
{
    using System;
    using OlapFramework.AdomdClient.Server;

    /// <summary>A transaction on a connection: what the commands write is kept by Commit and dropped by Rollback.</summary>
    public sealed class AdomdTransaction : IDisposable
    {
        #region Fields
        private AdomdConnection connection;
        #endregion

        /// <summary>Creates the transaction the connection has begun.</summary>
        internal AdomdTransaction(AdomdConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>The connection, or null once the transaction has ended.</summary>
        public AdomdConnection Connection
        {
            get { return connection; }
        }

        /// <summary>Tells whether Commit or Rollback has ended the transaction.</summary>
        internal bool IsCompleted
        {
            get { return connection == null; }
        }

        /// <summary>Keeps what the transaction wrote.</summary>
        public void Commit()
        {
            CompletedCheck();
            LocalServer.TransactionCommit(connection.SessionID);
            End();
        }

        /// <summary>Drops what the transaction wrote.</summary>
        public void Rollback()
        {
            CompletedCheck();
            LocalServer.TransactionRollback(connection.SessionID);
            End();
        }

        /// <summary>Rolls back a transaction still open.</summary>
        public void Dispose()
        {
            if (!IsCompleted)
            {
                Rollback();
            }
        }

        private void CompletedCheck()
        {
            if (IsCompleted)
            {
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            }
        }

        private void End()
        {
            connection.TransactionEnd(this);
            connection = null;
        }
    }
}
