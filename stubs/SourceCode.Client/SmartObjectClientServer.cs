// Stand-in for the workflow server's SmartObject client library, which can't be had here:
// it asks the server for a list over HTTP.
namespace SourceCode.SmartObjects.Client
{
    using System.Data;
    using System.Net;

    using SourceCode.Hosting.Client.BaseAPI;

    public class SmartObjectClientServer
    {
        public SmartObjectConnection Connection { get; private set; }

        public void CreateConnection()
        {
            this.Connection = new SmartObjectConnection();
        }

        public SmartObject GetSmartObject(string name)
        {
            return new SmartObject(name);
        }

        public DataTable ExecuteListDataTable(SmartObject smartObject)
        {
            var server = this.Connection.Server;
            string url = "http://" + server.Host + ":" + server.Port + "/" + smartObject.Name + "/" + smartObject.MethodToExecute;
            var table = new DataTable();
            using (var client = new WebClient())
            using (var stream = client.OpenRead(url))
            {
                table.ReadXml(stream);
            }

            return table;
        }
    }

    public class SmartObjectConnection
    {
        public SCConnectionStringBuilder Server { get; private set; }

        /// <summary>
        /// Open only parses Host and Port from the connection string, whereas the real client
        /// connects to the server here; an unreachable server shows only in ExecuteListDataTable.
        /// </summary>
        public void Open(string connectionString)
        {
            this.Server = new SCConnectionStringBuilder { ConnectionString = connectionString };
        }

        public void Close()
        {
            this.Server = null;
        }
    }

    public class SmartObject
    {
        public SmartObject(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public string MethodToExecute { get; set; }
    }
}
