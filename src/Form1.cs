/*
 * Lists workflow items from a server-side list method into the grid and lets the user finish a
 * selected step, either through the workflow client API or by an HTTP POST to a REST endpoint.
 * Both routes send the text of the checked radio button as the ExternalAppResponse data field. The
 * static HttpClient is built in Form1_Load, so the REST route depends on Load having run. Clicking
 * a grid cell shows the post buttons only for rows whose Status is "Waiting". Refreshing and
 * posting hide the buttons again.
 */
namespace ProcessPosts
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Windows.Forms;

    using SourceCode.Hosting.Client.BaseAPI;
    using SourceCode.SmartObjects.Client;
    using SourceCode.Workflow.Client;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Static, so it is shared by every Form1 instance; each Load replaces it with a new
        /// client.
        /// </summary>
        static HttpClient k2CloudClient;

        public Form1()
        {
            this.InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // These credentials go into the handler, so every REST request made through this
            // client sends them.
            string userName = ConfigurationManager.AppSettings["restUserName"];
            string password = ConfigurationManager.AppSettings["restPassword"];
            var nc = new NetworkCredential(userName, password);
            var handler = new HttpClientHandler { Credentials = nc };
            k2CloudClient = new HttpClient(handler);

            // The grid is filled at load time, so the list is visible without pressing Refresh.
            this.GetPostedK2ItemsList();
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have RowIndex -1 and are skipped; the Status comparison below is exact
            // and case-sensitive.
            var dgv = (DataGridView)sender;

            // ignore column header & null
            if (e.RowIndex >= 0)
            {
                // show Post buttons if 'ready to finish' row was selected.
                if (dgv.CurrentRow.Cells["Status"].Value.ToString() == "Waiting")
                {
                    btnPostAPI.Visible = true;
                    btnPostREST.Visible = true;
                }
                else
                {
                    // Any status other than "Waiting" hides both buttons, so only Waiting rows can
                    // be posted.
                    btnPostAPI.Visible = false;
                    btnPostREST.Visible = false;
                }
            }
        }

        private void btnPostREST_Click(object sender, EventArgs e)
        {
            string selectedResponse, baseURL;

            baseURL = ConfigurationManager.AppSettings["baseURL"];

            selectedResponse = this.GetSelectedResponse();
            // FinishK2StepbyREST is async void, so this call returns at its first await and the
            // buttons are hidden before the POST completes; failures are reported inside it by
            // message box.
            this.FinishK2StepbyREST(this.dataGridView1.CurrentRow.Cells["StepSerialNumber"].Value.ToString(), selectedResponse, baseURL);

            // hide Post buttons after submitting
            this.btnPostAPI.Visible = false;
            this.btnPostREST.Visible = false;
        }

        private void btnPostAPI_Click(object sender, EventArgs e)
        {
            string selectedResponse;

            // get K2 named connection string
            var hostServerBuilder = this.GetConnectionStringBuilderByName("K2ServerConnectionAPI");

            selectedResponse = this.GetSelectedResponse();
            // Only the Host part of the connection string is passed, not the whole string used for
            // the list query.
            this.FinishK2StepbyAPI(
                this.dataGridView1.CurrentRow.Cells["StepSerialNumber"].Value.ToString(),
                selectedResponse,
                hostServerBuilder.Host);

            // hide Post buttons after submitting
            this.btnPostAPI.Visible = false;
            this.btnPostREST.Visible = false;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.GetPostedK2ItemsList();

            // hide Post buttons, as the new list selects its first row
            this.btnPostAPI.Visible = false;
            this.btnPostREST.Visible = false;
        }

        private void GetPostedK2ItemsList()
        {
            // get K2 named connection string
            var hostServerBuilder = this.GetConnectionStringBuilderByName("K2ServerConnectionAPI");

            // The connection is opened with the full connection string, and the finally block
            // closes it even if the lookup or the list execution throws.
            var client = new SmartObjectClientServer();
            client.CreateConnection();
            client.Connection.Open(hostServerBuilder.ToString());

            try
            {
                var so = client.GetSmartObject("External_System_SmartObject"); // The name of the SmartObject, from the K2 server
                so.MethodToExecute = "GetList"; // The name of the SmartObject method to execute, from the K2 server

                // Grid columns bind by DataPropertyName (for example "Step Serial Number"), while
                // the click handlers read cells by column Name ("StepSerialNumber").
                this.dataGridView1.DataSource = client.ExecuteListDataTable(so);
            }
            finally
            {
                client.Connection.Close();
            }
        }

        private string GetSelectedResponse()
        {
            // Success starts checked, and checking one radio button in the group unchecks the
            // other, so the text is "Success" or "Fail".
            var radioButton = this.gboxRadioButtons.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked);
            return radioButton.Text;
        }

        // get a K2 named connection string
        private SCConnectionStringBuilder GetConnectionStringBuilderByName(string name)
        {
            var hostServerBuilder = new SCConnectionStringBuilder();
            // The parsed builder lets callers take parts such as Host or get the whole string back
            // through ToString.
            hostServerBuilder.ConnectionString = ConfigurationManager.ConnectionStrings[name].ConnectionString;
            return hostServerBuilder;
        }

        private void FinishK2StepbyAPI(string stepSerialNumber, string appResponse, string host)
        {
            // The using block disposes the connection whether Finish succeeds or not; any
            // exception is shown in a message box and not rethrown.
            using (Connection connection = new Connection())
            {
                try
                {
                    connection.Open(host);

                    ServerItem item = connection.OpenServerItem(stepSerialNumber);

                    // The field is set before Finish, so the workflow has the response when the
                    // step completes.
                    item.ProcessInstance.DataFields["ExternalAppResponse"].Value = appResponse; // set the data field value

                    item.Finish();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Step " + stepSerialNumber + " was not finished: " + ex.Message);
                }
            }
        }

        protected async void FinishK2StepbyREST(string stepSerialNumber, string appResponse, string baseURL)
        {
            // Built by concatenation; for "Success" the body is {"dataFields": {
            // "ExternalAppResponse": "Success"}}.
            string userDefinedFields = "{\"dataFields\": { \"ExternalAppResponse\": \"" + appResponse + "\"}}";
            // baseURL is joined directly to the serial number, so it must end with a separator:
            // "B/" and "5_12" give "B/5_12/finish".
            string requestUri = baseURL + stepSerialNumber + "/finish";

            StringContent httpContent = new StringContent(userDefinedFields, Encoding.UTF8, "application/json");

            try
            {
                HttpResponseMessage responseMessage = await k2CloudClient.PostAsync(requestUri, httpContent);

                // 401 and 400 get their own messages, other failure codes show the reason phrase,
                // and a success shows nothing.
                if (responseMessage.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // the K2 certification user doesn't have rights to take actions on the worklist
                    MessageBox.Show("Step " + stepSerialNumber + " was not finished: the user has no rights on the worklist.");
                }
                else if (responseMessage.StatusCode == HttpStatusCode.BadRequest)
                {
                    // in this case the above SN doesn't exist
                    MessageBox.Show("Step " + stepSerialNumber + " was not finished: it is not on the worklist.");
                }
                else if (!responseMessage.IsSuccessStatusCode)
                {
                    MessageBox.Show("Step " + stepSerialNumber + " was not finished: " + responseMessage.ReasonPhrase);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Step " + stepSerialNumber + " was not finished: " + ex.Message);
            }
        }
    }
}
