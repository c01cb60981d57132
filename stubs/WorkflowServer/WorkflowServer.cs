// Stand-in for the workflow server, which can't be had here: it holds the items of a CSV in
// memory, lists them as the SmartObject External_System_SmartObject (method GetList) on port 5555,
// and finishes a Waiting item posted to .../{serial}/finish on port 5252. It checks no credentials.
namespace WorkflowServer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Web.Script.Serialization;

    public class WorkflowServer
    {
        private readonly HttpListener listener = new HttpListener();

        public WorkflowServer(string csvPath)
        {
            this.Items = new DataTable("Items");
            this.Fields = new Dictionary<string, IDictionary<string, object>>();
            var lines = File.ReadAllLines(csvPath).Where(l => l.Length > 0).ToArray();
            foreach (string column in lines[0].Split(','))
            {
                this.Items.Columns.Add(column);
            }

            foreach (string line in lines.Skip(1))
            {
                this.Items.Rows.Add(line.Split(','));
            }

            this.listener.Prefixes.Add("http://localhost:5555/");
            this.listener.Prefixes.Add("http://localhost:5252/");
        }

        // ID, Status and Step Serial Number of each item
        public DataTable Items { get; private set; }

        // the data fields each finished item keeps, by serial
        public Dictionary<string, IDictionary<string, object>> Fields { get; private set; }

        public static void Main(string[] args)
        {
            new WorkflowServer(args[0]).Start();
            Console.WriteLine("Listening on http://localhost:5555/ and http://localhost:5252/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    this.Answer(this.listener.GetContext());
                }
            }
            catch (Exception) when (!this.listener.IsListening)
            {
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string method = context.Request.HttpMethod;
            HttpStatusCode status = HttpStatusCode.NotFound;
            string body = string.Empty;
            if (method == "GET" && path.SequenceEqual(new[] { "External_System_SmartObject", "GetList" }))
            {
                var writer = new StringWriter();
                lock (this.Items)
                {
                    this.Items.WriteXml(writer, XmlWriteMode.WriteSchema);
                }

                body = writer.ToString();
                status = HttpStatusCode.OK;
            }
            else if (method == "POST" && path.Length >= 2 && path[path.Length - 1] == "finish")
            {
                string json = new StreamReader(context.Request.InputStream).ReadToEnd();
                status = this.Finish(path[path.Length - 2], json);
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = (int)status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private HttpStatusCode Finish(string serial, string json)
        {
            IDictionary<string, object> fields;
            try
            {
                var request = (IDictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
                fields = (IDictionary<string, object>)request["dataFields"];
            }
            catch (Exception)
            {
                return HttpStatusCode.BadRequest;
            }

            lock (this.Items)
            {
                var row = this.Items.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r["Step Serial Number"] == serial);
                if (row == null || (string)row["Status"] != "Waiting")
                {
                    return HttpStatusCode.BadRequest;
                }

                row["Status"] = "Finished";
                this.Fields[serial] = fields;
            }

            Console.WriteLine(serial + " finished: " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)));
            return HttpStatusCode.OK;
        }
    }
}
