namespace Communicator
{
	public partial class ParmsEdit
	{
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.Startmm = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.Encoder = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.Velocity = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.SensorEdgeGroup = new System.Windows.Forms.GroupBox();
			this.EdgePos = new System.Windows.Forms.RadioButton();
			this.EdgeNeg = new System.Windows.Forms.RadioButton();
			this.DirectionGroup = new System.Windows.Forms.GroupBox();
			this.DirLeft = new System.Windows.Forms.RadioButton();
			this.DirRight = new System.Windows.Forms.RadioButton();
			this.EndlessGroup = new System.Windows.Forms.GroupBox();
			this.EndlessOn = new System.Windows.Forms.RadioButton();
			this.EndlessOff = new System.Windows.Forms.RadioButton();
			this.PrintModeGroup = new System.Windows.Forms.GroupBox();
			this.PrintVel = new System.Windows.Forms.RadioButton();
			this.PrintPos = new System.Windows.Forms.RadioButton();
			this.ParmsOK = new System.Windows.Forms.Button();
			this.ParmsCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)this.Startmm).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.Velocity).BeginInit();
			this.SensorEdgeGroup.SuspendLayout();
			this.DirectionGroup.SuspendLayout();
			this.EndlessGroup.SuspendLayout();
			this.PrintModeGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Start delay:";
			// 
			// Startmm
			// 
			this.Startmm.DecimalPlaces = 2;
			this.Startmm.Location = new System.Drawing.Point(90, 10);
			this.Startmm.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.Startmm.Name = "Startmm";
			this.Startmm.Size = new System.Drawing.Size(80, 20);
			this.Startmm.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(174, 12);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "mm";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.TabIndex = 3;
			this.label3.Text = "Encoder:";
			// 
			// Encoder
			// 
			this.Encoder.Location = new System.Drawing.Point(90, 38);
			this.Encoder.Name = "Encoder";
			this.Encoder.Size = new System.Drawing.Size(80, 20);
			this.Encoder.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(174, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(70, 20);
			this.label4.TabIndex = 5;
			this.label4.Text = "mm/pulse";
			// 
			// Velocity
			// 
			this.Velocity.Location = new System.Drawing.Point(90, 66);
			this.Velocity.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.Velocity.Name = "Velocity";
			this.Velocity.Size = new System.Drawing.Size(80, 20);
			this.Velocity.TabIndex = 7;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 68);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 20);
			this.label5.TabIndex = 6;
			this.label5.Text = "Velocity:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(174, 68);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 20);
			this.label6.TabIndex = 8;
			this.label6.Text = "mm/s";
			// 
			// SensorEdgeGroup
			// 
			this.SensorEdgeGroup.Controls.Add(this.EdgePos);
			this.SensorEdgeGroup.Controls.Add(this.EdgeNeg);
			this.SensorEdgeGroup.Location = new System.Drawing.Point(8, 96);
			this.SensorEdgeGroup.Name = "SensorEdgeGroup";
			this.SensorEdgeGroup.Size = new System.Drawing.Size(120, 70);
			this.SensorEdgeGroup.TabIndex = 9;
			this.SensorEdgeGroup.Text = "Sensor edge";
			// 
			// EdgePos
			// 
			this.EdgePos.Location = new System.Drawing.Point(8, 18);
			this.EdgePos.Name = "EdgePos";
			this.EdgePos.Size = new System.Drawing.Size(100, 22);
			this.EdgePos.TabIndex = 0;
			this.EdgePos.Text = "Positive";
			// 
			// EdgeNeg
			// 
			this.EdgeNeg.Location = new System.Drawing.Point(8, 42);
			this.EdgeNeg.Name = "EdgeNeg";
			this.EdgeNeg.Size = new System.Drawing.Size(100, 22);
			this.EdgeNeg.TabIndex = 1;
			this.EdgeNeg.Text = "Negative";
			// 
			// DirectionGroup
			// 
			this.DirectionGroup.Controls.Add(this.DirLeft);
			this.DirectionGroup.Controls.Add(this.DirRight);
			this.DirectionGroup.Location = new System.Drawing.Point(136, 96);
			this.DirectionGroup.Name = "DirectionGroup";
			this.DirectionGroup.Size = new System.Drawing.Size(120, 70);
			this.DirectionGroup.TabIndex = 10;
			this.DirectionGroup.Text = "Direction";
			// 
			// DirLeft
			// 
			this.DirLeft.Location = new System.Drawing.Point(8, 18);
			this.DirLeft.Name = "DirLeft";
			this.DirLeft.Size = new System.Drawing.Size(100, 22);
			this.DirLeft.TabIndex = 0;
			this.DirLeft.Text = "Left";
			// 
			// DirRight
			// 
			this.DirRight.Location = new System.Drawing.Point(8, 42);
			this.DirRight.Name = "DirRight";
			this.DirRight.Size = new System.Drawing.Size(100, 22);
			this.DirRight.TabIndex = 1;
			this.DirRight.Text = "Right";
			// 
			// EndlessGroup
			// 
			this.EndlessGroup.Controls.Add(this.EndlessOn);
			this.EndlessGroup.Controls.Add(this.EndlessOff);
			this.EndlessGroup.Location = new System.Drawing.Point(8, 172);
			this.EndlessGroup.Name = "EndlessGroup";
			this.EndlessGroup.Size = new System.Drawing.Size(120, 70);
			this.EndlessGroup.TabIndex = 11;
			this.EndlessGroup.Text = "Endless";
			// 
			// EndlessOn
			// 
			this.EndlessOn.Location = new System.Drawing.Point(8, 18);
			this.EndlessOn.Name = "EndlessOn";
			this.EndlessOn.Size = new System.Drawing.Size(100, 22);
			this.EndlessOn.TabIndex = 0;
			this.EndlessOn.Text = "On";
			// 
			// EndlessOff
			// 
			this.EndlessOff.Location = new System.Drawing.Point(8, 42);
			this.EndlessOff.Name = "EndlessOff";
			this.EndlessOff.Size = new System.Drawing.Size(100, 22);
			this.EndlessOff.TabIndex = 1;
			this.EndlessOff.Text = "Off";
			// 
			// PrintModeGroup
			// 
			this.PrintModeGroup.Controls.Add(this.PrintVel);
			this.PrintModeGroup.Controls.Add(this.PrintPos);
			this.PrintModeGroup.Location = new System.Drawing.Point(136, 172);
			this.PrintModeGroup.Name = "PrintModeGroup";
			this.PrintModeGroup.Size = new System.Drawing.Size(120, 70);
			this.PrintModeGroup.TabIndex = 12;
			this.PrintModeGroup.Text = "Print mode";
			// 
			// PrintVel
			// 
			this.PrintVel.Location = new System.Drawing.Point(8, 18);
			this.PrintVel.Name = "PrintVel";
			this.PrintVel.Size = new System.Drawing.Size(100, 22);
			this.PrintVel.TabIndex = 0;
			this.PrintVel.Text = "Velocity";
			// 
			// PrintPos
			// 
			this.PrintPos.Location = new System.Drawing.Point(8, 42);
			this.PrintPos.Name = "PrintPos";
			this.PrintPos.Size = new System.Drawing.Size(100, 22);
			this.PrintPos.TabIndex = 1;
			this.PrintPos.Text = "Position";
			// 
			// ParmsOK
			// 
			this.ParmsOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ParmsOK.Location = new System.Drawing.Point(180, 252);
			this.ParmsOK.Name = "ParmsOK";
			this.ParmsOK.Size = new System.Drawing.Size(75, 24);
			this.ParmsOK.TabIndex = 14;
			this.ParmsOK.Text = "OK";
			this.ParmsOK.Click += new System.EventHandler(this.ParmsOK_Click);
			// 
			// ParmsCancel
			// 
			this.ParmsCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ParmsCancel.Location = new System.Drawing.Point(8, 252);
			this.ParmsCancel.Name = "ParmsCancel";
			this.ParmsCancel.Size = new System.Drawing.Size(75, 24);
			this.ParmsCancel.TabIndex = 13;
			this.ParmsCancel.Text = "Cancel";
			// 
			// ParmsEdit
			// 
			this.AcceptButton = this.ParmsOK;
			this.CancelButton = this.ParmsCancel;
			this.ClientSize = new System.Drawing.Size(264, 284);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Startmm);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.Encoder);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.Velocity);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.SensorEdgeGroup);
			this.Controls.Add(this.DirectionGroup);
			this.Controls.Add(this.EndlessGroup);
			this.Controls.Add(this.PrintModeGroup);
			this.Controls.Add(this.ParmsCancel);
			this.Controls.Add(this.ParmsOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParmsEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "System parameters";
			((System.ComponentModel.ISupportInitialize)this.Startmm).EndInit();
			((System.ComponentModel.ISupportInitialize)this.Velocity).EndInit();
			this.SensorEdgeGroup.ResumeLayout(false);
			this.DirectionGroup.ResumeLayout(false);
			this.EndlessGroup.ResumeLayout(false);
			this.PrintModeGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
