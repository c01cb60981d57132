namespace ProcessPosts
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class Form1
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private DataGridView dataGridView1;
        private Button btnRefresh;
        private Button btnPostREST;
        private Button btnPostAPI;
        private RadioButton rbtnResponseSuccess;
        private RadioButton rbtnResponseFail;
        private GroupBox gboxRadioButtons;
        private DataGridViewTextBoxColumn ID;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn StepSerialNumber;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(Form1));
            dataGridView1 = new DataGridView();
            btnRefresh = new Button();
            btnPostREST = new Button();
            btnPostAPI = new Button();
            rbtnResponseSuccess = new RadioButton();
            rbtnResponseFail = new RadioButton();
            gboxRadioButtons = new GroupBox();
            ID = new DataGridViewTextBoxColumn();
            Status = new DataGridViewTextBoxColumn();
            StepSerialNumber = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dataGridView1).BeginInit();
            gboxRadioButtons.SuspendLayout();
            SuspendLayout();
            //
            // dataGridView1
            //
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { ID, Status, StepSerialNumber });
            dataGridView1.Location = new System.Drawing.Point(12, 61);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.ReadOnly = true;
            dataGridView1.Size = new System.Drawing.Size(458, 408);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellClick += dataGridView1_CellClick;
            // 
            // btnRefresh
            // 
            btnRefresh.Location = new System.Drawing.Point(12, 25);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new System.Drawing.Size(75, 23);
            btnRefresh.TabIndex = 1;
            btnRefresh.Text = "Refresh";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // btnPostREST
            // 
            btnPostREST.Location = new System.Drawing.Point(93, 25);
            btnPostREST.Name = "btnPostREST";
            btnPostREST.Size = new System.Drawing.Size(75, 23);
            btnPostREST.TabIndex = 2;
            btnPostREST.Text = "Post REST";
            btnPostREST.UseVisualStyleBackColor = true;
            btnPostREST.Visible = false;
            btnPostREST.Click += btnPostREST_Click;
            // 
            // btnPostAPI
            // 
            btnPostAPI.Location = new System.Drawing.Point(174, 25);
            btnPostAPI.Name = "btnPostAPI";
            btnPostAPI.Size = new System.Drawing.Size(75, 23);
            btnPostAPI.TabIndex = 3;
            btnPostAPI.Text = "Post API";
            btnPostAPI.UseVisualStyleBackColor = true;
            btnPostAPI.Visible = false;
            btnPostAPI.Click += btnPostAPI_Click;
            // 
            // rbtnResponseSuccess
            // 
            rbtnResponseSuccess.AutoSize = true;
            rbtnResponseSuccess.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbtnResponseSuccess.Checked = true;
            rbtnResponseSuccess.Location = new System.Drawing.Point(29, 16);
            rbtnResponseSuccess.Name = "rbtnResponseSuccess";
            rbtnResponseSuccess.Size = new System.Drawing.Size(66, 17);
            rbtnResponseSuccess.TabIndex = 4;
            rbtnResponseSuccess.TabStop = true;
            rbtnResponseSuccess.Text = "Success";
            rbtnResponseSuccess.UseVisualStyleBackColor = true;
            // 
            // rbtnResponseFail
            // 
            rbtnResponseFail.AutoSize = true;
            rbtnResponseFail.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rbtnResponseFail.Location = new System.Drawing.Point(116, 16);
            rbtnResponseFail.Name = "rbtnResponseFail";
            rbtnResponseFail.Size = new System.Drawing.Size(41, 17);
            rbtnResponseFail.TabIndex = 5;
            rbtnResponseFail.Text = "Fail";
            rbtnResponseFail.UseVisualStyleBackColor = true;
            // 
            // gboxRadioButtons
            // 
            gboxRadioButtons.Controls.Add(rbtnResponseSuccess);
            gboxRadioButtons.Controls.Add(rbtnResponseFail);
            gboxRadioButtons.Location = new System.Drawing.Point(255, 12);
            gboxRadioButtons.Name = "gboxRadioButtons";
            gboxRadioButtons.Size = new System.Drawing.Size(215, 43);
            gboxRadioButtons.TabIndex = 7;
            gboxRadioButtons.TabStop = false;
            gboxRadioButtons.Text = "Set Response:";
            // 
            // ID
            // 
            ID.DataPropertyName = "ID";
            ID.HeaderText = "ID";
            ID.Name = "ID";
            ID.ReadOnly = true;
            ID.Width = 50;
            // 
            // Status
            // 
            Status.DataPropertyName = "Status";
            Status.HeaderText = "Status";
            Status.Name = "Status";
            Status.ReadOnly = true;
            Status.Width = 120;
            // 
            // StepSerialNumber
            // 
            StepSerialNumber.DataPropertyName = "Step Serial Number";
            StepSerialNumber.HeaderText = "Step Serial Number";
            StepSerialNumber.Name = "StepSerialNumber";
            StepSerialNumber.ReadOnly = true;
            StepSerialNumber.Width = 150;
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(482, 481);
            Controls.Add(gboxRadioButtons);
            Controls.Add(btnPostAPI);
            Controls.Add(btnPostREST);
            Controls.Add(btnRefresh);
            Controls.Add(dataGridView1);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "Form1";
            Text = "Asynchronous Wait List - External App";
            Load += Form1_Load;
            ((ISupportInitialize)dataGridView1).EndInit();
            gboxRadioButtons.ResumeLayout(false);
            gboxRadioButtons.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
