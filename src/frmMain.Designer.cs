namespace DBSync
{
	partial class frmMain
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.btnMain = new System.Windows.Forms.Button();
			this.btnOnce = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.txtInterval = new System.Windows.Forms.NumericUpDown();
			this.lblInterval = new System.Windows.Forms.Label();
			this.lblStart = new System.Windows.Forms.Label();
			this.tmrMain = new System.Windows.Forms.Timer(this.components);
			this.txtStart = new System.Windows.Forms.MaskedTextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.sbrMain = new System.Windows.Forms.StatusStrip();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.txtError = new System.Windows.Forms.TextBox();
			this.lblError = new System.Windows.Forms.Label();
			this.btnAbort = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.txtInterval)).BeginInit();
			this.sbrMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnMain
			// 
			this.btnMain.Location = new System.Drawing.Point(8, 8);
			this.btnMain.Name = "btnMain";
			this.btnMain.Size = new System.Drawing.Size(80, 24);
			this.btnMain.TabIndex = 0;
			this.btnMain.Text = "On Timer";
			this.btnMain.UseVisualStyleBackColor = true;
			this.btnMain.Click += new System.EventHandler(this.btnMain_Click);
			// 
			// btnOnce
			// 
			this.btnOnce.Location = new System.Drawing.Point(8, 56);
			this.btnOnce.Name = "btnOnce";
			this.btnOnce.Size = new System.Drawing.Size(80, 24);
			this.btnOnce.TabIndex = 5;
			this.btnOnce.Text = "One Time";
			this.btnOnce.UseVisualStyleBackColor = true;
			this.btnOnce.Click += new System.EventHandler(this.btnOnce_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(8, 104);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(80, 24);
			this.btnExit.TabIndex = 6;
			this.btnExit.Text = "E&xit";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// txtInterval
			// 
			this.txtInterval.Location = new System.Drawing.Point(184, 8);
			this.txtInterval.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
			this.txtInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.txtInterval.Name = "txtInterval";
			this.txtInterval.Size = new System.Drawing.Size(48, 20);
			this.txtInterval.TabIndex = 2;
			this.txtInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// lblInterval
			// 
			this.lblInterval.AutoSize = true;
			this.lblInterval.Location = new System.Drawing.Point(96, 12);
			this.lblInterval.Name = "lblInterval";
			this.lblInterval.Size = new System.Drawing.Size(77, 13);
			this.lblInterval.TabIndex = 1;
			this.lblInterval.Text = "Interval (hours)";
			// 
			// lblStart
			// 
			this.lblStart.AutoSize = true;
			this.lblStart.Location = new System.Drawing.Point(248, 12);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(55, 13);
			this.lblStart.TabIndex = 3;
			this.lblStart.Text = "Start Time";
			// 
			// tmrMain
			// 
			this.tmrMain.Interval = 10000;
			this.tmrMain.Tick += new System.EventHandler(this.tmrMain_Tick);
			// 
			// txtStart
			// 
			this.txtStart.Location = new System.Drawing.Point(312, 8);
			this.txtStart.Mask = "00:00";
			this.txtStart.Name = "txtStart";
			this.txtStart.Size = new System.Drawing.Size(40, 20);
			this.txtStart.TabIndex = 4;
			this.txtStart.ValidatingType = typeof(System.DateTime);
			this.txtStart.Leave += new System.EventHandler(this.txtStart_Leave);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// sbrMain
			// 
			this.sbrMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.lblStatus});
			this.sbrMain.Location = new System.Drawing.Point(0, 265);
			this.sbrMain.Name = "sbrMain";
			this.sbrMain.Size = new System.Drawing.Size(361, 22);
			this.sbrMain.SizingGrip = false;
			this.sbrMain.TabIndex = 9;
			// 
			// lblStatus
			// 
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(346, 17);
			this.lblStatus.Spring = true;
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtError
			// 
			this.txtError.AcceptsReturn = true;
			this.txtError.Location = new System.Drawing.Point(8, 168);
			this.txtError.Multiline = true;
			this.txtError.Name = "txtError";
			this.txtError.ReadOnly = true;
			this.txtError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtError.Size = new System.Drawing.Size(344, 88);
			this.txtError.TabIndex = 8;
			this.txtError.Visible = false;
			this.txtError.WordWrap = false;
			// 
			// lblError
			// 
			this.lblError.AutoSize = true;
			this.lblError.Location = new System.Drawing.Point(8, 152);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(62, 13);
			this.lblError.TabIndex = 7;
			this.lblError.Text = "Error Log ...";
			this.lblError.Visible = false;
			// 
			// btnAbort
			// 
			this.btnAbort.Location = new System.Drawing.Point(99, 56);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new System.Drawing.Size(80, 24);
			this.btnAbort.TabIndex = 10;
			this.btnAbort.Text = "&Abort";
			this.btnAbort.UseVisualStyleBackColor = true;
			this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(361, 287);
			this.Controls.Add(this.btnAbort);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.txtError);
			this.Controls.Add(this.sbrMain);
			this.Controls.Add(this.txtStart);
			this.Controls.Add(this.lblStart);
			this.Controls.Add(this.lblInterval);
			this.Controls.Add(this.txtInterval);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnOnce);
			this.Controls.Add(this.btnMain);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Database Synchronizer ...";
			this.Load += new System.EventHandler(this.frmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.txtInterval)).EndInit();
			this.sbrMain.ResumeLayout(false);
			this.sbrMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnMain;
		private System.Windows.Forms.Button btnOnce;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.NumericUpDown txtInterval;
		private System.Windows.Forms.Label lblInterval;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Timer tmrMain;
		private System.Windows.Forms.MaskedTextBox txtStart;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.StatusStrip sbrMain;
		private System.Windows.Forms.ToolStripStatusLabel lblStatus;
		private System.Windows.Forms.TextBox txtError;
		private System.Windows.Forms.Label lblError;
		private System.Windows.Forms.Button btnAbort;
	}
}
