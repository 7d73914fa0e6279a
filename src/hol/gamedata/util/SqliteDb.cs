using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace mastermind.hol.gamedata.util
{
    /// <summary>
    /// A SQLite file of static tables: one table per HolDataModel list, one column per JSON key of
    /// its models, lists and objects held as JSON text. Rows are read back as the JSON provider
    /// reads its models.
    /// </summary>
    public class SqliteDb
    {
        private readonly bool _logJsonErrors;

        private readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            ContractResolver = new HolContractResolver()
        });

        private SqliteConnection _connection;

        public SqliteDb(bool logJsonErrors)
        {
            _logJsonErrors = logJsonErrors;
        }

        public void Open(string path)
        {
            Open(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false });
        }

        /// <summary>
        /// The cipher derives its key from the passphrase followed by the salt. A wrong passphrase
        /// throws SqliteException (file is not a database).
        /// </summary>
        public void OpenEncrypted(string path, string passphrase, string salt)
        {
            Open(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false, Password = passphrase + salt });
        }

        private void Open(SqliteConnectionStringBuilder connectionString)
        {
            _connection = new SqliteConnection(connectionString.ToString());
            _connection.Open();
        }

        public void Close()
        {
            _connection.Dispose();
            _connection = null;
        }

        /// <summary>
        /// Property name to column name for the columns that the class's table holds; null when the
        /// db has no such table.
        /// </summary>
        public Dictionary<string, string> ColumnMappingForClass(Type type)
        {
            var columns = new List<string>();
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "SELECT name FROM pragma_table_info(@table)";
                command.Parameters.AddWithValue("@table", (object)HolDataModel.TableNameForClass(type) ?? DBNull.Value);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read()) columns.Add(reader.GetString(0));
                }
            }
            if (columns.Count == 0) return null;

            var contract = (JsonObjectContract)_serializer.ContractResolver.ResolveContract(type);
            return contract.Properties.Where(x => columns.Contains(x.PropertyName)).ToDictionary(x => x.UnderlyingName, x => x.PropertyName);
        }

        /// <summary>
        /// Runs the query with args bound to @p0, @p1, ... and reads each row as a T; NULL columns are
        /// left out.
        /// </summary>
        public List<T> ExecuteQuery<T>(string sql, List<object> args)
        {
            var contract = _serializer.ContractResolver.ResolveContract(typeof(T)) as JsonObjectContract;
            var rows = new List<T>();
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; args != null && i < args.Count; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
                }
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new JObject();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            var value = reader.IsDBNull(i) ? null : ColumnValue(contract, reader.GetName(i), reader.GetValue(i));
                            if (value != null) row[reader.GetName(i)] = value;
                        }
                        rows.Add(row.ToObject<T>(_serializer));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Text in a column whose property is not a string and that opens with [ or { is JSON; a
        /// column that does not parse is left out.
        /// </summary>
        private JToken ColumnValue(JsonObjectContract contract, string column, object value)
        {
            var text = value as string;
            var property = contract != null ? contract.Properties.GetClosestMatchProperty(column) : null;
            if (text == null || property == null || property.PropertyType == typeof(string) || !(text.StartsWith("[") || text.StartsWith("{")))
            {
                return new JValue(value);
            }
            try
            {
                return JToken.Parse(text);
            }
            catch (JsonReaderException e)
            {
                if (_logJsonErrors) Logger.Error("column {0} holds no JSON: {1}", column, e.Message);
                return null;
            }
        }
    }
}
