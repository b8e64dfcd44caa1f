namespace ObjectEdit
{
	public partial class TimeEdit
	{
		private void InitializeComponent()
		{
			this.TimeActive = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.CUTimeHours = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.CUTimeMins = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.TimeHours = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.TimeMins = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.TimeFormat = new System.Windows.Forms.TextBox();
			this.TimeOK = new System.Windows.Forms.Button();
			this.TimeCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.TimeHours).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.TimeMins).BeginInit();
			this.SuspendLayout();
			// 
			// TimeActive
			// 
			this.TimeActive.Location = new System.Drawing.Point(8, 8);
			this.TimeActive.Name = "TimeActive";
			this.TimeActive.Size = new System.Drawing.Size(120, 24);
			this.TimeActive.TabIndex = 0;
			this.TimeActive.Text = "Object active";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "CU time:";
			// 
			// CUTimeHours
			// 
			this.CUTimeHours.Location = new System.Drawing.Point(80, 40);
			this.CUTimeHours.Name = "CUTimeHours";
			this.CUTimeHours.Size = new System.Drawing.Size(30, 20);
			this.CUTimeHours.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(110, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = ":";
			// 
			// CUTimeMins
			// 
			this.CUTimeMins.Location = new System.Drawing.Point(120, 40);
			this.CUTimeMins.Name = "CUTimeMins";
			this.CUTimeMins.Size = new System.Drawing.Size(30, 20);
			this.CUTimeMins.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 20);
			this.label3.TabIndex = 5;
			this.label3.Text = "Object time:";
			// 
			// TimeHours
			// 
			this.TimeHours.Location = new System.Drawing.Point(80, 66);
			this.TimeHours.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.TimeHours.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
			this.TimeHours.Name = "TimeHours";
			this.TimeHours.Size = new System.Drawing.Size(56, 20);
			this.TimeHours.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(138, 68);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(10, 20);
			this.label4.TabIndex = 7;
			this.label4.Text = ":";
			// 
			// TimeMins
			// 
			this.TimeMins.Location = new System.Drawing.Point(150, 66);
			this.TimeMins.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
			this.TimeMins.Minimum = new decimal(new int[] { 59, 0, 0, -2147483648 });
			this.TimeMins.Name = "TimeMins";
			this.TimeMins.Size = new System.Drawing.Size(50, 20);
			this.TimeMins.TabIndex = 8;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 96);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(70, 20);
			this.label5.TabIndex = 9;
			this.label5.Text = "Format:";
			// 
			// TimeFormat
			// 
			this.TimeFormat.Location = new System.Drawing.Point(80, 94);
			this.TimeFormat.Name = "TimeFormat";
			this.TimeFormat.Size = new System.Drawing.Size(120, 20);
			this.TimeFormat.TabIndex = 10;
			// 
			// TimeOK
			// 
			this.TimeOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.TimeOK.Location = new System.Drawing.Point(136, 128);
			this.TimeOK.Name = "TimeOK";
			this.TimeOK.Size = new System.Drawing.Size(64, 24);
			this.TimeOK.TabIndex = 12;
			this.TimeOK.Text = "OK";
			this.TimeOK.Click += new System.EventHandler(this.TimeOK_Click);
			// 
			// TimeCancel
			// 
			this.TimeCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.TimeCancel.Location = new System.Drawing.Point(8, 128);
			this.TimeCancel.Name = "TimeCancel";
			this.TimeCancel.Size = new System.Drawing.Size(64, 24);
			this.TimeCancel.TabIndex = 11;
			this.TimeCancel.Text = "Cancel";
			// 
			// TimeEdit
			// 
			this.AcceptButton = this.TimeOK;
			this.CancelButton = this.TimeCancel;
			this.ClientSize = new System.Drawing.Size(210, 160);
			this.Controls.Add(this.TimeActive);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CUTimeHours);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.CUTimeMins);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.TimeHours);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.TimeMins);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.TimeFormat);
			this.Controls.Add(this.TimeCancel);
			this.Controls.Add(this.TimeOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TimeEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TimeEdit";
			this.Load += new System.EventHandler(this.TimeEdit_Load);
			((System.ComponentModel.ISupportInitialize)this.TimeHours).EndInit();
			((System.ComponentModel.ISupportInitialize)this.TimeMins).EndInit();
			this.ResumeLayout(false);

		}
	}

	public partial class DateEdit
	{
		private void InitializeComponent()
		{
			this.DateActive = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.CUDateDay = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.CUDateMonth = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.CUDateYear = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.DateDayOffset = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.DateFormat = new System.Windows.Forms.TextBox();
			this.TimeOK = new System.Windows.Forms.Button();
			this.TimeCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.DateDayOffset).BeginInit();
			this.SuspendLayout();
			// 
			// DateActive
			// 
			this.DateActive.Location = new System.Drawing.Point(8, 8);
			this.DateActive.Name = "DateActive";
			this.DateActive.Size = new System.Drawing.Size(120, 24);
			this.DateActive.TabIndex = 0;
			this.DateActive.Text = "Object active";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "CU date:";
			// 
			// CUDateDay
			// 
			this.CUDateDay.Location = new System.Drawing.Point(80, 40);
			this.CUDateDay.Name = "CUDateDay";
			this.CUDateDay.Size = new System.Drawing.Size(24, 20);
			this.CUDateDay.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(104, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "/";
			// 
			// CUDateMonth
			// 
			this.CUDateMonth.Location = new System.Drawing.Point(114, 40);
			this.CUDateMonth.Name = "CUDateMonth";
			this.CUDateMonth.Size = new System.Drawing.Size(24, 20);
			this.CUDateMonth.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(138, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(10, 20);
			this.label3.TabIndex = 5;
			this.label3.Text = "/";
			// 
			// CUDateYear
			// 
			this.CUDateYear.Location = new System.Drawing.Point(148, 40);
			this.CUDateYear.Name = "CUDateYear";
			this.CUDateYear.Size = new System.Drawing.Size(40, 20);
			this.CUDateYear.TabIndex = 6;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 68);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(70, 20);
			this.label5.TabIndex = 7;
			this.label5.Text = "Day offset:";
			// 
			// DateDayOffset
			// 
			this.DateDayOffset.Location = new System.Drawing.Point(80, 66);
			this.DateDayOffset.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.DateDayOffset.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
			this.DateDayOffset.Name = "DateDayOffset";
			this.DateDayOffset.Size = new System.Drawing.Size(70, 20);
			this.DateDayOffset.TabIndex = 8;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 96);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(70, 20);
			this.label6.TabIndex = 9;
			this.label6.Text = "Format:";
			// 
			// DateFormat
			// 
			this.DateFormat.Location = new System.Drawing.Point(80, 94);
			this.DateFormat.Name = "DateFormat";
			this.DateFormat.Size = new System.Drawing.Size(120, 20);
			this.DateFormat.TabIndex = 10;
			// 
			// TimeOK
			// 
			this.TimeOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.TimeOK.Location = new System.Drawing.Point(136, 128);
			this.TimeOK.Name = "TimeOK";
			this.TimeOK.Size = new System.Drawing.Size(64, 24);
			this.TimeOK.TabIndex = 12;
			this.TimeOK.Text = "OK";
			this.TimeOK.Click += new System.EventHandler(this.TimeOK_Click);
			// 
			// TimeCancel
			// 
			this.TimeCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.TimeCancel.Location = new System.Drawing.Point(8, 128);
			this.TimeCancel.Name = "TimeCancel";
			this.TimeCancel.Size = new System.Drawing.Size(64, 24);
			this.TimeCancel.TabIndex = 11;
			this.TimeCancel.Text = "Cancel";
			// 
			// DateEdit
			// 
			this.AcceptButton = this.TimeOK;
			this.CancelButton = this.TimeCancel;
			this.ClientSize = new System.Drawing.Size(210, 160);
			this.Controls.Add(this.DateActive);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CUDateDay);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.CUDateMonth);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.CUDateYear);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.DateDayOffset);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.DateFormat);
			this.Controls.Add(this.TimeCancel);
			this.Controls.Add(this.TimeOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DateEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DateEdit";
			this.Load += new System.EventHandler(this.DateEdit_Load);
			((System.ComponentModel.ISupportInitialize)this.DateDayOffset).EndInit();
			this.ResumeLayout(false);

		}
	}
}
