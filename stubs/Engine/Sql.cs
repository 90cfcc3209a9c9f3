// Stands in for the maker's SQL database base, over Mono.Data.Sqlite and the system's libsqlite3.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

public delegate void QueryCallback(DbDataReader reader);

/// <summary>SQL text with its positional (?) parameters.</summary>
public class ParameterizedQuery
{
    public ParameterizedQuery(string sql, params object[] parameters)
    {
        this.Sql = sql;
        this.Parameters = parameters ?? new object[0];
    }

    public string Sql { get; private set; }

    public object[] Parameters { get; private set; }

    public override string ToString()
    {
        return this.Sql;
    }
}

public class DatabaseOpenException : Exception
{
    public DatabaseOpenException(string title, string message, Exception inner)
        : base(message, inner)
    {
        this.Title = title;
    }

    public string Title { get; private set; }
}

/// <summary>A SQLite error as the maker's library raises it: its result code in ErrorCode (8: read-only).</summary>
public class SQLiteException : Exception
{
    public SQLiteException(SqliteException inner)
        : base(inner.Message, inner)
    {
        this.ErrorCode = (int)inner.ErrorCode;
    }

    public int ErrorCode { get; private set; }
}

public abstract class SchemaProvider
{
    public abstract bool TableExists(SqlDatabase database, string table);
}

public class SqliteSchemaProvider : SchemaProvider
{
    public override bool TableExists(SqlDatabase database, string table)
    {
        return DbValueConverter.ToInt32(database.ExecuteScalar("SELECT count(name) FROM sqlite_master WHERE type = 'table' AND name = ?", table)) != 0;
    }
}

/// <summary>The open connection of a database; disposing it lets go of the file unless a transaction or command still uses it.</summary>
public class DbConnectionScope : IDisposable
{
    private readonly SqlDatabase database;

    internal DbConnectionScope(SqlDatabase database)
    {
        this.database = database;
    }

    public DbTransactionScope BeginTransaction()
    {
        return new DbTransactionScope(this.database);
    }

    public void Dispose()
    {
        this.database.Release();
    }
}

/// <summary>A transaction on the shared connection, rolled back unless committed.</summary>
public class DbTransactionScope : IDisposable
{
    private readonly SqlDatabase database;
    private bool done;

    internal DbTransactionScope(SqlDatabase database)
    {
        this.database = database;
        database.Begin();
    }

    public void Commit()
    {
        this.database.End(true);
        this.done = true;
    }

    public void Dispose()
    {
        if (!this.done)
        {
            this.done = true;
            this.database.End(false);
        }
    }
}

public static class DbValueConverter
{
    public static int ToInt32(object value)
    {
        return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
    }

    public static long ToInt64(object value)
    {
        return value == null || value is DBNull ? 0L : Convert.ToInt64(value);
    }

    public static string ToStringValue(object value)
    {
        return value == null || value is DBNull ? null : Convert.ToString(value);
    }

    public static Guid ToGuid(object value, Guid defaultValue)
    {
        if (value == null || value is DBNull)
        {
            return defaultValue;
        }
        if (value is Guid)
        {
            return (Guid)value;
        }
        if (value is byte[])
        {
            return new Guid((byte[])value);
        }
        Guid result;
        return Guid.TryParse(Convert.ToString(value), out result) ? result : defaultValue;
    }

    public static int A(object value)
    {
        return ToInt32(value);
    }

    public static long b(object value)
    {
        return ToInt64(value);
    }

    public static string d(object value)
    {
        return ToStringValue(value);
    }
}

/// <summary>
/// A SQLite database file with one shared connection, opened for each command or transaction and
/// closed after it, so the file is not held between uses. Open creates a missing file from
/// GetCreateStatements, otherwise CreateDatabaseIfMissing reads the file's schema version.
/// </summary>
public abstract class SqlDatabase : IDisposable
{
    private readonly object sync = new object();
    private string filePath;
    private SqliteConnection connection;
    private SqliteTransaction transaction;
    private int running;
    private int databaseVersion = -1;

    protected abstract SchemaProvider GetSchemaProvider();

    protected abstract int GetSchemaVersion();

    protected abstract ParameterizedQuery[] GetCreateStatements();

    protected abstract void CreateDatabaseIfMissing();

    public string GetFilePath()
    {
        return this.filePath;
    }

    public int GetDatabaseVersion()
    {
        return this.databaseVersion;
    }

    protected void SetDatabaseVersion(int version)
    {
        this.databaseVersion = version;
    }

    protected void Open(string path)
    {
        this.filePath = Path.GetFullPath(path);
        string folder = Path.GetDirectoryName(this.filePath);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        bool isNew = !File.Exists(this.filePath) || new FileInfo(this.filePath).Length == 0;
        this.B();
        if (isNew)
        {
            using (DbConnectionScope scope = this.OpenConnection())
            {
                using (DbTransactionScope tx = scope.BeginTransaction())
                {
                    this.ExecuteBatch(scope, new List<ParameterizedQuery>(this.GetCreateStatements()));
                    tx.Commit();
                }
            }
            this.SetDatabaseVersion(this.GetSchemaVersion());
        }
        else
        {
            this.CreateDatabaseIfMissing();
        }
    }

    /// <summary>The shared connection, opened on first use.</summary>
    public SqliteConnection B()
    {
        lock (this.sync)
        {
            if (this.connection == null || this.connection.State != ConnectionState.Open)
            {
                this.connection = new SqliteConnection("Data Source=" + this.filePath + ";Version=3;BinaryGUID=False");
                this.connection.Open();
                using (SqliteCommand pragma = this.connection.CreateCommand())
                {
                    pragma.CommandText = "PRAGMA foreign_keys = ON";
                    pragma.ExecuteNonQuery();
                }
            }
            return this.connection;
        }
    }

    public DbConnectionScope OpenConnection()
    {
        this.B();
        return new DbConnectionScope(this);
    }

    internal void Begin()
    {
        System.Threading.Monitor.Enter(this.sync);
        this.transaction = this.B().BeginTransaction();
    }

    internal void End(bool commit)
    {
        try
        {
            if (commit)
            {
                this.transaction.Commit();
            }
            else
            {
                this.transaction.Rollback();
            }
        }
        finally
        {
            this.transaction.Dispose();
            this.transaction = null;
            this.Release();
            System.Threading.Monitor.Exit(this.sync);
        }
    }

    private SqliteCommand CreateCommand(string sql, object[] parameters)
    {
        SqliteCommand command = this.B().CreateCommand();
        command.CommandText = sql;
        command.Transaction = this.transaction;
        if (parameters != null)
        {
            foreach (object value in parameters)
            {
                SqliteParameter parameter = command.CreateParameter();
                parameter.Value = value is Guid ? value.ToString() : (value ?? DBNull.Value);
                command.Parameters.Add(parameter);
            }
        }
        return command;
    }

    public int ExecuteNonQuery(string sql, params object[] parameters)
    {
        return this.Run(sql, parameters, command => command.ExecuteNonQuery());
    }

    public object ExecuteScalar(string sql, params object[] parameters)
    {
        return this.Run(sql, parameters, command => command.ExecuteScalar());
    }

    public object ExecuteScalar(ParameterizedQuery query)
    {
        return this.ExecuteScalar(query.Sql, query.Parameters);
    }

    public void ExecuteReader(string sql, QueryCallback callback, params object[] parameters)
    {
        this.Run(sql, parameters, command =>
        {
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                callback(reader);
            }
            return 0;
        });
    }

    /// <summary>Runs one command under the lock; a SQLite error is raised as the maker's SQLiteException.</summary>
    private T Run<T>(string sql, object[] parameters, Func<SqliteCommand, T> run)
    {
        lock (this.sync)
        {
            this.running++;
            try
            {
                using (SqliteCommand command = this.CreateCommand(sql, parameters))
                {
                    try
                    {
                        return run(command);
                    }
                    catch (SqliteException ex)
                    {
                        throw new SQLiteException(ex);
                    }
                }
            }
            finally
            {
                this.running--;
                this.Release();
            }
        }
    }

    /// <summary>Closes the shared connection once no transaction or command uses it.</summary>
    internal void Release()
    {
        lock (this.sync)
        {
            if (this.transaction == null && this.running == 0 && this.connection != null)
            {
                this.connection.Dispose();
                this.connection = null;
            }
        }
    }

    public void ExecuteReader(ParameterizedQuery query, QueryCallback callback)
    {
        this.ExecuteReader(query.Sql, callback, query.Parameters);
    }

    public void ExecuteReader(ParameterizedQuery query, QueryCallback callback, params object[] parameters)
    {
        this.ExecuteReader(query.Sql, callback, parameters != null && parameters.Length > 0 ? parameters : query.Parameters);
    }

    public void A(ParameterizedQuery query, QueryCallback callback)
    {
        this.ExecuteReader(query, callback);
    }

    /// <summary>Runs the statements in one transaction.</summary>
    public void ExecuteBatch(List<ParameterizedQuery> statements)
    {
        using (DbConnectionScope scope = this.OpenConnection())
        {
            using (DbTransactionScope tx = scope.BeginTransaction())
            {
                this.ExecuteBatch(scope, statements);
                tx.Commit();
            }
        }
    }

    public void A(List<ParameterizedQuery> statements)
    {
        this.ExecuteBatch(statements);
    }

    /// <summary>Runs the statements on an open connection, inside its current transaction.</summary>
    public void ExecuteBatch(DbConnectionScope scope, List<ParameterizedQuery> statements)
    {
        foreach (ParameterizedQuery statement in statements)
        {
            this.ExecuteNonQuery(statement.Sql, statement.Parameters);
        }
    }

    private string BackupPath
    {
        get { return this.filePath + ".backup"; }
    }

    public void CreateBackup()
    {
        lock (this.sync)
        {
            File.Copy(this.filePath, this.BackupPath, true);
        }
    }

    public void DeleteBackup()
    {
        if (File.Exists(this.BackupPath))
        {
            File.Delete(this.BackupPath);
        }
    }

    public void Dispose()
    {
        lock (this.sync)
        {
            if (this.connection != null)
            {
                this.connection.Dispose();
                this.connection = null;
            }
        }
    }
}
