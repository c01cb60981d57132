/*
 * Tests Form1 end to end against an in-process workflow server that is filled from a three-row CSV
 * and started before the form is shown. The tests drive the form through controls found by name:
 * they raise cell clicks, press buttons and check radio buttons. Each button click runs under a
 * PostsContext. That context counts the async operations the click starts and hands their
 * continuations to the form's thread, so PumpUntilThePostsReturn can pump messages until they end.
 * A 50 ms timer counts and closes any other open form, so a modal box never blocks a test.
 * Assertions read the grid, the post buttons' visibility and the server's Items and Fields.
 */
namespace ProcessPosts.Tests
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    using Xunit;

    // Form1 made and shown as Program runs it, against the workflow server's stand-in.
    public class Form1Tests : IDisposable
    {
        private readonly string csvPath = Path.GetTempFileName();
        private readonly WorkflowServer.WorkflowServer server;
        /// <summary>
        /// xunit builds a new instance for each test, so every test gets its own CSV, server, form
        /// and counters.
        /// </summary>
        private readonly Form1 form = new Form1();
        private readonly PostsContext posts = new PostsContext();
        /// <summary>
        /// A Windows Forms timer ticks only while this thread pumps messages, as in DoEvents or the
        /// modal loop of a shown box.
        /// </summary>
        private readonly System.Windows.Forms.Timer messageCloser = new System.Windows.Forms.Timer { Interval = 50 };
        private int messageBoxes;

        public Form1Tests()
        {
            // Rows 0 and 2 are Waiting with serials 12_34 and 14_36, and row 1 is already
            // Finished; the tests refer to them by row index.
            File.WriteAllText(this.csvPath, "ID,Status,Step Serial Number\n1,Waiting,12_34\n2,Finished,13_35\n3,Waiting,14_36\n");
            this.server = new WorkflowServer.WorkflowServer(this.csvPath);
            // The server listens before the form is shown, because Start_ListsTheServersItems
            // expects the grid to be filled by the time the constructor returns.
            this.server.Start();
            this.messageCloser.Tick += this.CloseMessages;
            this.messageCloser.Start();
            this.form.Show();
            // Pumps the messages queued by Show, so the form has loaded its list before a test
            // looks at the grid.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The timer is disposed first so it cannot tick against a closing form, and the server
            // stops only after the form is gone.
            this.messageCloser.Dispose();
            this.form.Close();
            this.server.Stop();
            File.Delete(this.csvPath);
        }

        [Fact]
        public void Start_ListsTheServersItems()
        {
            // Each grid row becomes its cell values joined by commas, so the grid's columns must
            // match the CSV's order and text.
            var rows = this.Grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
            Assert.Equal(new[] { "1,Waiting,12_34", "2,Finished,13_35", "3,Waiting,14_36" }, rows);
        }

        [Fact]
        public void Refresh_ShowsAStepFinishedOnTheServerSinceTheListWasRead_AndHidesThePostButtons()
        {
            // Row 0 changes on the server only, so the grid still shows Waiting. Selecting Waiting
            // row 2 shows the post buttons, and the refresh must hide them again.
            this.FinishOnServer(0);
            this.ClickCell(2);

            this.Click("btnRefresh");

            Assert.Equal("Finished", this.Grid.Rows[0].Cells["Status"].Value);
            Assert.True(this.PostButtonsVisible(false));
        }

        [Fact]
        public void Select_WaitingRowShowsThePostButtons_OtherRowHidesThem_HeaderChangesNothing()
        {
            this.ClickCell(0);
            Assert.True(this.PostButtonsVisible(true));
            // A row of -1 is a header click, which must leave the buttons as the previous click
            // left them.
            this.ClickCell(-1);
            Assert.True(this.PostButtonsVisible(true));
            this.ClickCell(1);
            Assert.True(this.PostButtonsVisible(false));
            this.ClickCell(-1);
            Assert.True(this.PostButtonsVisible(false));
        }

        [Fact]
        public void PostAPI_FinishesTheStepWithTheCheckedResponse()
        {
            this.ClickCell(2);
            this.Find<RadioButton>("rbtnResponseFail").Checked = true;

            // The API post is checked right after the click without pumping, so this test expects
            // it to finish within the click.
            this.Click("btnPostAPI");

            Assert.Equal("Fail", this.server.Fields["14_36"]["ExternalAppResponse"]);
            Assert.Equal("Finished", this.ServerStatus(2));
            Assert.True(this.PostButtonsVisible(false));
        }

        [Fact]
        public void PostREST_FinishesTheStepWithTheCheckedResponse()
        {
            // No radio button is set here, so the Success that is asserted is the form's default
            // response.
            this.ClickCell(2);

            this.Click("btnPostREST");

            // The buttons must already be hidden when the click returns, before the REST post's
            // continuation runs.
            Assert.True(this.PostButtonsVisible(false));
            this.PumpUntilThePostsReturn();
            Assert.Equal("Success", this.server.Fields["14_36"]["ExternalAppResponse"]);
            Assert.Equal("Finished", this.ServerStatus(2));
        }

        [Theory]
        [InlineData("btnPostAPI")]
        [InlineData("btnPostREST")]
        public void Post_OfAStepFinishedSinceTheListWasRead_SaysSoAndLeavesItAsItWasAndTheProgramRunning(string button)
        {
            this.FinishOnServer(0);
            // The grid still shows row 0 as Waiting, so a post is offered. The server answers
            // BadRequest because the item is no longer Waiting, and the form must show exactly one
            // box and keep working, which the later refresh confirms.
            this.ClickCell(0);

            this.Click(button);
            this.PumpUntilThePostsReturn();

            Assert.Equal(1, this.messageBoxes);
            Assert.False(this.server.Fields.ContainsKey("12_34"));
            Assert.Equal("Finished", this.ServerStatus(0));
            this.Click("btnRefresh");
            Assert.Equal("Finished", this.Grid.Rows[0].Cells["Status"].Value);
        }

        [Fact]
        public void PostREST_WithTheServerDown_SaysTheStepWasNotFinished()
        {
            this.ClickCell(2);
            // Closing the listener makes the REST post fail to connect.
            this.server.Stop();

            this.Click("btnPostREST");
            this.PumpUntilThePostsReturn();

            Assert.Equal(1, this.messageBoxes);
        }

        private DataGridView Grid
        {
            get { return this.Find<DataGridView>("dataGridView1"); }
        }

        private T Find<T>(string name)
            where T : Control
        {
            // Searches all nested controls; Single throws unless exactly one control has that
            // name.
            return (T)this.form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// True only when both buttons are in the given state, so a false result does not mean they
        /// are shown.
        /// </summary>
        private bool PostButtonsVisible(bool visible)
        {
            return this.Find<Button>("btnPostAPI").Visible == visible && this.Find<Button>("btnPostREST").Visible == visible;
        }

        // a click on the first cell of a row, or on the column header where the row is -1, raised
        // through the grid's CellClick event (Mono's OnCellClick fails on the header)
        private void ClickCell(int row)
        {
            if (row >= 0)
            {
                // Moves the current cell before the event fires. A header click keeps the current
                // cell unchanged.
                this.Grid.CurrentCell = this.Grid.Rows[row].Cells[0];
            }

            // Reads the grid's private CellClick event key and its handler list, then calls the
            // subscribed handlers directly with column 0. If no handler is subscribed, events[key]
            // is null and the call throws.
            object key = typeof(DataGridView).GetField("CellClickEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.Grid);
            ((DataGridViewCellEventHandler)events[key]).Invoke(this.Grid, new DataGridViewCellEventArgs(0, row));
        }

        private void FinishOnServer(int row)
        {
            // Uses the same lock as the server's request thread, which reads and writes these
            // rows.
            lock (this.server.Items)
            {
                this.server.Items.Rows[row]["Status"] = "Finished";
            }
        }

        private string ServerStatus(int row)
        {
            lock (this.server.Items)
            {
                return (string)this.server.Items.Rows[row]["Status"];
            }
        }

        // a click with the posts that it starts counted, their continuations on the form's thread as
        // under Application.Run, and not on xunit's context, which would wait for them unpumped
        private void Click(string button)
        {
            // The context applies to the calling thread. An async void handler reports
            // OperationStarted and OperationCompleted to the context it captures, which is how
            // Running counts the posts.
            SynchronizationContext.SetSynchronizationContext(this.posts);
            this.Find<Button>(button).PerformClick();
        }

        // counts and closes the message boxes that the form shows
        private void CloseMessages(object sender, EventArgs e)
        {
            // The list is copied first, because closing a form changes Application.OpenForms
            // during the loop.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != this.form).ToList())
            {
                this.messageBoxes++;
                box.Close();
            }
        }

        private void PumpUntilThePostsReturn()
        {
            var clock = Stopwatch.StartNew();
            // Gives up after 10 seconds without failing, leaving the assertions that follow to
            // report the result.
            while (this.posts.Running > 0 && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private class PostsContext : SynchronizationContext
        {
            /// <summary>
            /// Created in the test thread's field initializer, so posted callbacks queue on that
            /// thread and run only while it pumps messages.
            /// </summary>
            private readonly SynchronizationContext forms = new WindowsFormsSynchronizationContext();

            public int Running { get; private set; }

            public override void Post(SendOrPostCallback d, object state)
            {
                // Send is not overridden, so it runs the callback at once on the calling thread.
                this.forms.Post(d, state);
            }

            public override void OperationStarted()
            {
                this.Running++;
            }

            public override void OperationCompleted()
            {
                this.Running--;
            }
        }
    }
}
