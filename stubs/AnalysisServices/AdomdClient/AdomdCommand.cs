// Stand-in for the ADOMD.NET client (OlapFramework.AdomdClient): AdomdCommand, an MDX statement or XMLA command sent on a connection.
namespace OlapFramework.AdomdClient
{
    using System;
    using System.Xml;
    using OlapFramework.AdomdClient.Server;
    using OlapFramework.AdomdClient.Xmla;
    using OlapFramework.Utils;

    /// <summary>A statement sent on a connection; the answer comes back as MDDataSet XML.</summary>
    public sealed class AdomdCommand : IDisposable
    {
        #region Fields
        private string commandText;
        private AdomdConnection connection;
        #endregion

        /// <summary>Creates the command with its text, on the connection.</summary>
        public AdomdCommand(string commandText, AdomdConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        /// <summary>The statement.</summary>
        public string CommandText
        {
            get { return commandText; }
            set { commandText = value; }
        }

        /// <summary>The connection the command runs on.</summary>
        public AdomdConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        /// <summary>Runs the statement and drops the answer; returns 1.</summary>
        public int ExecuteNonQuery()
        {
            Run();
            return 1;
        }

        /// <summary>
        /// Runs the statement and returns a reader over the answer. With a stream wrapper the answer is read
        /// through the wrapper's reader, which copies it to the wrapper's writer as it is read.
        /// </summary>
        internal XmlReader ExecuteXmlReader(StreamWrapper streamWrapper)
        {
            return XmlaResponseReader.ReaderCreate(Run(), streamWrapper);
        }

        /// <summary>Runs the statement and returns a reader over the answer.</summary>
        public XmlReader ExecuteXmlReader()
        {
            return ExecuteXmlReader(null);
        }

        /// <summary>Cancels the statement; the in-process server has finished each statement when Execute returns.</summary>
        public void Cancel()
        {
        }

        /// <summary>Forgets the connection.</summary>
        void IDisposable.Dispose()
        {
            connection = null;
        }

        private string Run()
        {
            if (connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }
            connection.OpenCheck();
            return LocalServer.Execute(connection.SessionID, connection.Database, commandText);
        }
    }
}
