// Stand-in for Syncfusion.RDL.Data.IDataExtension, the data-source interface of the commercial report engine
// (not served here). It holds exactly the members that SQLiteDataExtension implements.
using System.Collections.Generic;

namespace Syncfusion.RDL.Data
{
    public interface IDataExtension
    {
        string CommandText { get; set; }
        string ConnectionString { get; set; }
        int ConnectionTimeout { get; set; }
        string DataProvider { get; set; }
        string Impersonate { get; set; }
        bool IntegratedSecurity { get; set; }
        string Password { get; set; }
        Dictionary<string, object> QueryParameters { get; set; }
        string Username { get; set; }
        Dictionary<string, string> DataFileldsName { get; set; }
        bool ValidateConnection(string connectionString);
        object GetData();
        object GetSchemaData();
    }
}
