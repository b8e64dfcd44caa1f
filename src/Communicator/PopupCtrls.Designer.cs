using System.Drawing;
using System.Windows.Forms;

namespace Communicator
{
	public partial class ParmsEdit
	{
		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.Startmm = new NumericUpDown();
			this.label2 = new Label();
			this.label3 = new Label();
			this.Encoder = new TextBox();
			this.label4 = new Label();
			this.Velocity = new NumericUpDown();
			this.label5 = new Label();
			this.label6 = new Label();
			this.SensorEdgeGroup = new GroupBox();
			this.EdgePos = new RadioButton();
			this.EdgeNeg = new RadioButton();
			this.DirectionGroup = new GroupBox();
			this.DirLeft = new RadioButton();
			this.DirRight = new RadioButton();
			this.EndlessGroup = new GroupBox();
			this.EndlessOn = new RadioButton();
			this.EndlessOff = new RadioButton();
			this.PrintModeGroup = new GroupBox();
			this.PrintVel = new RadioButton();
			this.PrintPos = new RadioButton();
			this.ParmsOK = new Button();
			this.ParmsCancel = new Button();
			((System.ComponentModel.ISupportInitialize)this.Startmm).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.Velocity).BeginInit();
			this.SuspendLayout();

			this.label1.Text = "Start delay:";
			this.label1.SetBounds(8, 12, 80, 20);
			this.Startmm.DecimalPlaces = 2;
			this.Startmm.Maximum = 100000;
			this.Startmm.SetBounds(90, 10, 80, 20);
			this.label2.Text = "mm";
			this.label2.SetBounds(174, 12, 40, 20);
			this.label3.Text = "Encoder:";
			this.label3.SetBounds(8, 40, 80, 20);
			this.Encoder.SetBounds(90, 38, 80, 20);
			this.label4.Text = "mm/pulse";
			this.label4.SetBounds(174, 40, 70, 20);
			this.label5.Text = "Velocity:";
			this.label5.SetBounds(8, 68, 80, 20);
			this.Velocity.Maximum = 1000000;
			this.Velocity.SetBounds(90, 66, 80, 20);
			this.label6.Text = "mm/s";
			this.label6.SetBounds(174, 68, 40, 20);

			this.SensorEdgeGroup.Text = "Sensor edge";
			this.SensorEdgeGroup.SetBounds(8, 96, 120, 70);
			this.EdgePos.Text = "Positive";
			this.EdgePos.SetBounds(8, 18, 100, 22);
			this.EdgeNeg.Text = "Negative";
			this.EdgeNeg.SetBounds(8, 42, 100, 22);
			this.SensorEdgeGroup.Controls.AddRange(new Control[] { this.EdgePos, this.EdgeNeg });
			this.DirectionGroup.Text = "Direction";
			this.DirectionGroup.SetBounds(136, 96, 120, 70);
			this.DirLeft.Text = "Left";
			this.DirLeft.SetBounds(8, 18, 100, 22);
			this.DirRight.Text = "Right";
			this.DirRight.SetBounds(8, 42, 100, 22);
			this.DirectionGroup.Controls.AddRange(new Control[] { this.DirLeft, this.DirRight });
			this.EndlessGroup.Text = "Endless";
			this.EndlessGroup.SetBounds(8, 172, 120, 70);
			this.EndlessOn.Text = "On";
			this.EndlessOn.SetBounds(8, 18, 100, 22);
			this.EndlessOff.Text = "Off";
			this.EndlessOff.SetBounds(8, 42, 100, 22);
			this.EndlessGroup.Controls.AddRange(new Control[] { this.EndlessOn, this.EndlessOff });
			this.PrintModeGroup.Text = "Print mode";
			this.PrintModeGroup.SetBounds(136, 172, 120, 70);
			this.PrintVel.Text = "Velocity";
			this.PrintVel.SetBounds(8, 18, 100, 22);
			this.PrintPos.Text = "Position";
			this.PrintPos.SetBounds(8, 42, 100, 22);
			this.PrintModeGroup.Controls.AddRange(new Control[] { this.PrintVel, this.PrintPos });

			this.ParmsCancel.DialogResult = DialogResult.Cancel;
			this.ParmsCancel.Text = "Cancel";
			this.ParmsCancel.SetBounds(8, 252, 75, 24);
			this.ParmsOK.DialogResult = DialogResult.OK;
			this.ParmsOK.Text = "OK";
			this.ParmsOK.SetBounds(180, 252, 75, 24);
			this.ParmsOK.Click += new System.EventHandler(this.ParmsOK_Click);

			this.AcceptButton = this.ParmsOK;
			this.CancelButton = this.ParmsCancel;
			this.ClientSize = new Size(264, 284);
			this.Controls.AddRange(new Control[] { this.label1, this.Startmm, this.label2, this.label3, this.Encoder, this.label4, this.label5, this.Velocity, this.label6,
				this.SensorEdgeGroup, this.DirectionGroup, this.EndlessGroup, this.PrintModeGroup, this.ParmsCancel, this.ParmsOK });
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "System parameters";
			((System.ComponentModel.ISupportInitialize)this.Startmm).EndInit();
			((System.ComponentModel.ISupportInitialize)this.Velocity).EndInit();
			this.ResumeLayout(false);
		}
	}
}
