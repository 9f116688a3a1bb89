using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Syncfusion.RDL.Data;

namespace Syncfusion.Reporting.DataExtensions.Sqlite
{
    /// <summary>
    /// Report data source backed by SQLite: builds the connection string from the connection and
    /// security settings, then runs CommandText and returns a DataTable.
    /// </summary>
    public class SQLiteDataExtension : IDataExtension
    {
        /// <summary>
        ///    Gets or sets the command text for the data extension. The command type depends on the data extension. 
        ///    For example, for SqlDataExtension, CommandText can be a SQL Select command. This property value should
        ///    be either SQL text or the report name depending on the command type.
        /// </summary>
        public string CommandText
        {
            get;
            set;
        }

        /// <summary>
        ///     connection string for the data source only for sql data source
        /// </summary>
        public string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        ///    Gets or sets the number, in seconds, to wait while
        ///    trying to establish a connection before terminating the attempt and generating an error.
        /// </summary>
        public int ConnectionTimeout
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the name of the .NET Framework data provider at the report level.
        /// </summary>
        public string DataProvider
        {
            get;
            set;
        }

        /// <summary>
        ///    Gets or sets the impersonation user name and password to use when connecting to the data source in a shared data source.
        /// </summary>
        public string Impersonate
        {
            get;
            set;
        }

        /// <summary>
        ///    Gets or sets a Boolean indicating whether the data source uses integrated security.
        /// </summary>
        public bool IntegratedSecurity
        {
            get;
            set;
        }

        /// <summary>
        ///    Gets or sets the password to use when connecting to the data source in a shared data source.
        /// </summary>
        public string Password
        {
            get;
            set;
        }


        /// <summary>
        ///    Optional. Gets or sets the collection of name-value pairs for values
        ///    representing parameters of the query. Elements in a query might be
        ///    substituted with named parameters. The name-value pairs provide
        ///    values for the named parameters at execution time.
        /// </summary>
        public Dictionary<string, object> QueryParameters
        {
            get;
            set;
        }

        /// <summary>
        ///    Gets or sets the user name to use when connecting to the data source in a shared data source.
        /// </summary>
        public string Username
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the datafield names that being used through out the report.
        /// </summary>
        public Dictionary<string, string> DataFileldsName
        {
            get;
            set;
        }

        public bool ValidateConnection(string connectionString)
        {
            // Stores the tested string on the instance, so a later GetData call uses this same
            // connection string.
            this.ConnectionString = connectionString;
            SQLiteConnection connection = new SQLiteConnection(GetConnectionString());
            // Any failure to open, including a malformed connection string, is reported as false
            // rather than thrown.
            try
            {
                connection.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                connection.Close();
                connection.Dispose();
            }
        }

        /// <summary>
        /// Gets the SQLite data 
        /// </summary>
        public object GetData()
        {
            // The connection is opened per call and disposed when the table has been filled; the
            // returned DataTable stays usable after the connection closes.
            using (SQLiteConnection connection = new SQLiteConnection(this.GetConnectionString()))
            {
                try
                {
                    connection.Open();
                    return this.GetTable(connection, CommandText);
                }
                catch (Exception ex)
                {
                    // Rethrowing with "throw ex" resets the exception's stack trace to this
                    // method.
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Returns the connection string based on selected security else connection string.
        /// </summary>
        private string GetConnectionString()
        {
            // Integrated security takes precedence: when it is set, Username and Password are
            // never appended, even if both are given.
            if (IntegratedSecurity)
            {
                return this.ConnectionString + ";Integrated Security=SSPI;";
            }
            else if (!string.IsNullOrEmpty(this.Username) && !string.IsNullOrEmpty(this.Password))
            {
                // Values are concatenated as they are, so a user name or password containing a
                // semicolon or equals sign changes how the connection string is parsed.
                return this.ConnectionString + "; User ID=" + this.Username + "; Password=" + this.Password;
            }
            return this.ConnectionString;
        }

        DataTable GetTable(SQLiteConnection connection, string commandText)
        {
            using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
            {
                DataTable table = new DataTable();
                // Parameters are bound before the adapter is created, so Fill runs the command
                // with them attached.
                UpdateParameters(command);
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(command))
                {
                    adapter.Fill(table);
                    return table;
                }
            }
        }

        /// <summary>
        /// Update the query parameters to the given sql command instance.
        /// </summary>
        /// <param name="command"></param>
        private void UpdateParameters(SQLiteCommand command)
        {
            // A null or empty QueryParameters runs the command with no parameters bound.
            if (QueryParameters != null && QueryParameters.Count > 0)
            {
                foreach (KeyValuePair<string, object> item in QueryParameters)
                {
                    SQLiteParameter parameter = new SQLiteParameter();
                    // Keys are used as given, so they must match the placeholder names in
                    // CommandText in the form the provider expects.
                    parameter.ParameterName = item.Key;
                    parameter.Value = item.Value;                    
                    command.Parameters.Add(parameter);
                }
            }
        }

        /// <summary>
        /// No schema is produced for this source; callers always get null.
        /// </summary>
        public object GetSchemaData()
        {
            return null;
        }
    }
}
