// Stand-in for SQL Server, which can't be had here: a small ADO.NET provider (factory, connection,
// command, transaction) that hands the T-SQL LINQ to SQL writes to SQLite (Mono.Data.Sqlite),
// changing only what SQLite reads otherwise: the [dbo]. prefix and SELECT TOP (n).
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        /// <summary>
        /// Only CreateConnection is overridden, so the factory's other Create methods keep
        /// DbProviderFactory's null result, whereas SqlClientFactory returns SqlClient objects.
        /// </summary>
        public override DbConnection CreateConnection() => new StandInConnection();
    }

    public class StandInConnection : DbConnection
    {
        internal readonly SqliteConnection inner = new SqliteConnection();

        public override string ConnectionString { get => inner.ConnectionString; set => inner.ConnectionString = value; }
        public override string Database => inner.Database;
        public override string DataSource => inner.DataSource;
        /// <summary>
        /// Reports SQLite's version, unlike SqlConnection, which reports the SQL Server version.
        /// </summary>
        public override string ServerVersion => inner.ServerVersion;
        public override ConnectionState State => inner.State;
        public override void ChangeDatabase(string databaseName) => inner.ChangeDatabase(databaseName);
        public override void Open() => inner.Open();
        public override void Close() => inner.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => new StandInTransaction(this, inner.BeginTransaction(isolationLevel));
        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };
    }

    public class StandInTransaction : DbTransaction
    {
        readonly StandInConnection connection;
        internal readonly SqliteTransaction inner;

        public StandInTransaction(StandInConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => inner.IsolationLevel;
        public override void Commit() => inner.Commit();
        public override void Rollback() => inner.Rollback();
    }

    public class StandInCommand : DbCommand
    {
        readonly SqliteCommand inner = new SqliteCommand();
        StandInConnection connection;
        StandInTransaction transaction;

        public override string CommandText
        {
            get => inner.CommandText;
            // The TOP rewrite applies only when SELECT TOP (n) opens the whole text, so a TOP in a
            // subquery reaches SQLite unchanged; SqlCommand keeps the text as given.
            set => inner.CommandText = Regex.Replace(value.Replace("[dbo].", ""), @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline);
        }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get => inner.DesignTimeVisible; set => inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbConnection DbConnection
        {
            get => connection;
            set { connection = (StandInConnection)value; inner.Connection = connection?.inner; }
        }
        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set { transaction = (StandInTransaction)value; inner.Transaction = transaction?.inner; }
        }
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => inner.ExecuteReader(behavior);
        public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
        public override object ExecuteScalar() => inner.ExecuteScalar();
        public override void Prepare() => inner.Prepare();
        public override void Cancel() => inner.Cancel();
    }
}
