// Stand-in for the workflow server's workflow client library, which can't be had here:
// Finish posts the fields that were set to the server, which listens for it on port 5252.
namespace SourceCode.Workflow.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Web.Script.Serialization;

    public class Connection : IDisposable
    {
        private string host;

        /// <summary>
        /// Open only keeps the host, whereas the real client connects and authenticates to the
        /// server here; in this stub an unreachable host shows only when Finish posts.
        /// </summary>
        public void Open(string host)
        {
            this.host = host;
        }

        public ServerItem OpenServerItem(string serialNumber)
        {
            return new ServerItem("http://" + this.host + ":5252/" + serialNumber + "/finish");
        }

        public void Dispose()
        {
        }
    }

    public class ServerItem
    {
        private readonly string finishUrl;

        public ServerItem(string finishUrl)
        {
            this.finishUrl = finishUrl;
            this.ProcessInstance = new ProcessInstance();
        }

        public ProcessInstance ProcessInstance { get; private set; }

        public void Finish()
        {
            var fields = this.ProcessInstance.DataFields.ToDictionary(f => f.Key, f => f.Value.Value);
            string body = new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "dataFields", fields } });
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // a status other than success throws a WebException
                client.UploadString(this.finishUrl, body);
            }
        }
    }

    public class ProcessInstance
    {
        public ProcessInstance()
        {
            this.DataFields = new DataFields();
        }

        public DataFields DataFields { get; private set; }
    }

    public class DataFields : Dictionary<string, DataField>
    {
        public new DataField this[string name]
        {
            get
            {
                if (!this.ContainsKey(name))
                {
                    this.Add(name, new DataField());
                }

                return base[name];
            }
        }
    }

    public class DataField
    {
        public object Value { get; set; }
    }
}
