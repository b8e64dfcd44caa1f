using System.Drawing;
using System.Windows.Forms;

namespace ObjectEdit
{
	public partial class TimeEdit
	{
		private void InitializeComponent()
		{
			this.TimeActive = new CheckBox();
			this.label1 = new Label();
			this.CUTimeHours = new Label();
			this.label2 = new Label();
			this.CUTimeMins = new Label();
			this.label3 = new Label();
			this.TimeHours = new NumericUpDown();
			this.label4 = new Label();
			this.TimeMins = new NumericUpDown();
			this.label5 = new Label();
			this.TimeFormat = new TextBox();
			this.TimeOK = new Button();
			this.TimeCancel = new Button();
			((System.ComponentModel.ISupportInitialize)this.TimeHours).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.TimeMins).BeginInit();
			this.SuspendLayout();

			this.TimeActive.Text = "Object active";
			this.TimeActive.SetBounds(8, 8, 120, 24);
			this.label1.Text = "CU time:";
			this.label1.SetBounds(8, 40, 70, 20);
			this.CUTimeHours.SetBounds(80, 40, 30, 20);
			this.label2.Text = ":";
			this.label2.SetBounds(110, 40, 10, 20);
			this.CUTimeMins.SetBounds(120, 40, 30, 20);
			this.label3.Text = "Object time:";
			this.label3.SetBounds(8, 68, 70, 20);
			this.TimeHours.Minimum = -100000;
			this.TimeHours.Maximum = 100000;
			this.TimeHours.SetBounds(80, 66, 56, 20);
			this.label4.Text = ":";
			this.label4.SetBounds(138, 68, 10, 20);
			this.TimeMins.Minimum = -59;
			this.TimeMins.Maximum = 59;
			this.TimeMins.SetBounds(150, 66, 50, 20);
			this.label5.Text = "Format:";
			this.label5.SetBounds(8, 96, 70, 20);
			this.TimeFormat.SetBounds(80, 94, 120, 20);
			this.TimeCancel.DialogResult = DialogResult.Cancel;
			this.TimeCancel.Text = "Cancel";
			this.TimeCancel.SetBounds(8, 128, 64, 24);
			this.TimeOK.DialogResult = DialogResult.OK;
			this.TimeOK.Text = "OK";
			this.TimeOK.SetBounds(136, 128, 64, 24);
			this.TimeOK.Click += new System.EventHandler(this.TimeOK_Click);

			this.AcceptButton = this.TimeOK;
			this.CancelButton = this.TimeCancel;
			this.ClientSize = new Size(210, 160);
			this.Controls.AddRange(new Control[] { this.TimeActive, this.label1, this.CUTimeHours, this.label2, this.CUTimeMins, this.label3, this.TimeHours,
				this.label4, this.TimeMins, this.label5, this.TimeFormat, this.TimeCancel, this.TimeOK });
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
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
			this.DateActive = new CheckBox();
			this.label1 = new Label();
			this.CUDateDay = new Label();
			this.label2 = new Label();
			this.CUDateMonth = new Label();
			this.label3 = new Label();
			this.CUDateYear = new Label();
			this.label5 = new Label();
			this.DateDayOffset = new NumericUpDown();
			this.label6 = new Label();
			this.DateFormat = new TextBox();
			this.TimeOK = new Button();
			this.TimeCancel = new Button();
			((System.ComponentModel.ISupportInitialize)this.DateDayOffset).BeginInit();
			this.SuspendLayout();

			this.DateActive.Text = "Object active";
			this.DateActive.SetBounds(8, 8, 120, 24);
			this.label1.Text = "CU date:";
			this.label1.SetBounds(8, 40, 70, 20);
			this.CUDateDay.SetBounds(80, 40, 24, 20);
			this.label2.Text = "/";
			this.label2.SetBounds(104, 40, 10, 20);
			this.CUDateMonth.SetBounds(114, 40, 24, 20);
			this.label3.Text = "/";
			this.label3.SetBounds(138, 40, 10, 20);
			this.CUDateYear.SetBounds(148, 40, 40, 20);
			this.label5.Text = "Day offset:";
			this.label5.SetBounds(8, 68, 70, 20);
			this.DateDayOffset.Minimum = -100000;
			this.DateDayOffset.Maximum = 100000;
			this.DateDayOffset.SetBounds(80, 66, 70, 20);
			this.label6.Text = "Format:";
			this.label6.SetBounds(8, 96, 70, 20);
			this.DateFormat.SetBounds(80, 94, 120, 20);
			this.TimeCancel.DialogResult = DialogResult.Cancel;
			this.TimeCancel.Text = "Cancel";
			this.TimeCancel.SetBounds(8, 128, 64, 24);
			this.TimeOK.DialogResult = DialogResult.OK;
			this.TimeOK.Text = "OK";
			this.TimeOK.SetBounds(136, 128, 64, 24);
			this.TimeOK.Click += new System.EventHandler(this.TimeOK_Click);

			this.AcceptButton = this.TimeOK;
			this.CancelButton = this.TimeCancel;
			this.ClientSize = new Size(210, 160);
			this.Controls.AddRange(new Control[] { this.DateActive, this.label1, this.CUDateDay, this.label2, this.CUDateMonth, this.label3, this.CUDateYear,
				this.label5, this.DateDayOffset, this.label6, this.DateFormat, this.TimeCancel, this.TimeOK });
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "DateEdit";
			this.Load += new System.EventHandler(this.DateEdit_Load);
			((System.ComponentModel.ISupportInitialize)this.DateDayOffset).EndInit();
			this.ResumeLayout(false);
		}
	}
}
