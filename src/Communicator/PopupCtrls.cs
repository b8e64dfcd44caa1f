/*
 * Two modal dialogs talk to a CU device. PasswordCtrl puts the typed password into the static
 * CUPassword, which outlives the dialog, so the caller can read it after ShowDialog returns.
 * ParmsEdit has GetParmsData run first and fills its controls from the static
 * Devices.CU.ParmsData, scaling the values for display. On OK it converts every field back, stores
 * the results in ParmsData and calls SetParmsData.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using Devices;

namespace Communicator
{
				/// <summary>
				/// The caller's message appears in the status bar, and only the OK path writes
				/// CUPassword, so Cancel leaves whatever an earlier prompt stored.
				/// </summary>
				public class PasswordCtrl : System.Windows.Forms.Form
				{
								/// Mot de passe
								public static string CUPassword;
								private System.Windows.Forms.TextBox PasswordIn;
								private System.Windows.Forms.Label label1;
								/// Annuler
								private System.Windows.Forms.Button PasswordCancel;
								/// OK
								private System.Windows.Forms.Button PasswordOk;
								private System.Windows.Forms.StatusBar PasswordStatus;

								/// Nécessaire du concepteur.
								private System.ComponentModel.Container components = null;




								public PasswordCtrl(string s)
								{
												//
												// Requis pour la prise en charge du concepteur
												//
												InitializeComponent();
												// InitializeComponent must run first, because it
												// creates the status bar, which is null before that.
												PasswordStatus.Text = s;
								}


								/// Nettoyage des ressources utilisées.
								protected override void Dispose( bool disposing )
								{
												// InitializeComponent here never assigns components,
												// so it stays null and only the base form's disposal
												// runs.
												if( disposing && components != null )
																components.Dispose();
												base.Dispose( disposing );
								}

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.PasswordIn = new System.Windows.Forms.TextBox();
            this.PasswordCancel = new System.Windows.Forms.Button();
            this.PasswordOk = new System.Windows.Forms.Button();
            this.PasswordStatus = new System.Windows.Forms.StatusBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Password:";
            // 
            // PasswordIn
            // 
            this.PasswordIn.Location = new System.Drawing.Point(80, 16);
            this.PasswordIn.Name = "PasswordIn";
            this.PasswordIn.PasswordChar = '*';
            this.PasswordIn.TabIndex = 1;
            this.PasswordIn.Text = "";
            this.PasswordIn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(PasswordIn_KeyPress);
            // 
            // PasswordCancel
            // 
            this.PasswordCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PasswordCancel.Location = new System.Drawing.Point(40, 56);
            this.PasswordCancel.Name = "PasswordCancel";
            this.PasswordCancel.TabIndex = 2;
            this.PasswordCancel.Text = "Cancel";
            // 
            // PasswordOk
            // 
            this.PasswordOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PasswordOk.Location = new System.Drawing.Point(128, 56);
            this.PasswordOk.Name = "PasswordOk";
            this.PasswordOk.Size = new System.Drawing.Size(72, 24);
            this.PasswordOk.TabIndex = 3;
            this.PasswordOk.Text = "Ok";
            this.PasswordOk.Click += new System.EventHandler(this.PasswordOk_Click);
            // 
            // PasswordStatus
            // 
            this.PasswordStatus.Location = new System.Drawing.Point(0, 85);
            this.PasswordStatus.Name = "PasswordStatus";
            this.PasswordStatus.Size = new System.Drawing.Size(208, 16);
            this.PasswordStatus.SizingGrip = false;
            this.PasswordStatus.TabIndex = 4;
            // 
            // PasswordCtrl
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(208, 101);
            this.Controls.Add(this.PasswordStatus);
            this.Controls.Add(this.PasswordOk);
            this.Controls.Add(this.PasswordCancel);
            this.Controls.Add(this.PasswordIn);
            this.Controls.Add(this.label1);
            this.Name = "PasswordCtrl";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CU Login";
            this.ResumeLayout(false);
        }


        private void PasswordOk_Click(object sender, System.EventArgs e)
								{
												// Copied into the static field so the text can still
												// be read after the dialog has closed.
												CUPassword = PasswordIn.Text;
								}

				   private void PasswordIn_KeyPress (object sender, System.Windows.Forms.KeyPressEventArgs e)
        { 
            // Enter (character 13) acts like clicking OK: PerformClick raises Click, which stores
            // the password, and the button's DialogResult of OK then closes the modal dialog.
            if (e.KeyChar == (char)13) 
            { 
                this.PasswordOk.PerformClick(); 
            } 
        } 

				}








				public partial class ParmsEdit : System.Windows.Forms.Form
				{
								/// Modifier
								private System.Windows.Forms.Button ParmsOK;
								/// Annuler
								private System.Windows.Forms.Button ParmsCancel;
								private System.Windows.Forms.Label label1;
								private System.Windows.Forms.GroupBox SensorEdgeGroup;
								private System.Windows.Forms.RadioButton EdgePos;
								private System.Windows.Forms.RadioButton EdgeNeg;
								private System.Windows.Forms.GroupBox EndlessGroup;
								private System.Windows.Forms.RadioButton EndlessOff;
								private System.Windows.Forms.RadioButton EndlessOn;
								private System.Windows.Forms.GroupBox PrintModeGroup;
								private System.Windows.Forms.RadioButton PrintPos;
								private System.Windows.Forms.RadioButton PrintVel;
								private System.Windows.Forms.TextBox Encoder;
								private System.Windows.Forms.Label label2;
								private System.Windows.Forms.Label label3;
								private System.Windows.Forms.NumericUpDown Startmm;
								private System.Windows.Forms.NumericUpDown Velocity;
								private System.Windows.Forms.Label label4;
								private System.Windows.Forms.Label label5;
								private System.Windows.Forms.Label label6;
								Int32 response;
								string msg;
								string s;
								Devices.CU CU_Device_p;
								private System.Windows.Forms.GroupBox DirectionGroup;
								private System.Windows.Forms.RadioButton DirRight;
								private System.Windows.Forms.RadioButton DirLeft;

								/// Nécessaire du concepteur
								private System.ComponentModel.Container components = null;

								/// <summary>
								/// GetParmsData is called before ParmsData is read. Each boolean
								/// sets both buttons of its radio pair, so exactly one of them is
								/// checked. FireMode 0 selects velocity printing and any other
								/// value selects position printing.
								/// </summary>
								public ParmsEdit(CU CU_Device)
								{
												//
												// Requis pour la prise en charge du concepteur
												//
												InitializeComponent();
												CU_Device_p = CU_Device;
												CU_Device.GetParmsData();
												// StartDelay is kept in hundredths, so 1234 is shown
												// as 12.34.
												Startmm.Text = Convert.ToString(((double)Devices.CU.ParmsData.StartDelay/100));
												EdgePos.Checked = Devices.CU.ParmsData.Edge;
												EdgeNeg.Checked = !Devices.CU.ParmsData.Edge;
												DirLeft.Checked = !Devices.CU.ParmsData.Direction;
												DirRight.Checked = Devices.CU.ParmsData.Direction;
												EndlessOn.Checked = Devices.CU.ParmsData.Endless;
												EndlessOff.Checked = !Devices.CU.ParmsData.Endless;
												PrintVel.Checked = (Devices.CU.ParmsData.FireMode == 0);
												PrintPos.Checked = !(Devices.CU.ParmsData.FireMode == 0);
												// Position is kept in units of 1/100000, so 250000
												// is shown as 2.5; velocity is shown unscaled.
												Encoder.Text = Convert.ToString((double)Devices.CU.ParmsData.Position/100000);
												Velocity.Text = Convert.ToString(Devices.CU.ParmsData.Velocity);
								}

								/// Nettoyage des ressources utilisées.
								protected override void Dispose( bool disposing )
								{
												if( disposing && components != null )
																components.Dispose();
												base.Dispose( disposing );
								}

								private void ParmsOK_Click(object sender, System.EventArgs e)
								{
												// Every field is converted before the shared parameters change, so text that is no
												// number (or too large) is reported and leaves them and the device as they were.
												int startDelay, position, velocity;
												try
												{
																startDelay = Convert.ToInt32((Convert.ToDouble(Startmm.Text)*100));
																position = Convert.ToInt32(Convert.ToDouble(Encoder.Text)*100000);
																velocity = Convert.ToInt32(Velocity.Text);
												}
												catch (Exception ex) when (ex is FormatException || ex is OverflowException)
												{
																MessageBox.Show(ex.Message, "Parameter error");
																return;
												}
												Devices.CU.ParmsData.StartDelay = startDelay;
												Devices.CU.ParmsData.Edge = EdgePos.Checked;
												Devices.CU.ParmsData.Direction = DirRight.Checked;
												Devices.CU.ParmsData.Endless = EndlessOn.Checked;
												// Only 0 or 1 is written back, so any other FireMode
												// loaded from the device becomes 1 while position
												// printing stays selected.
												if (PrintPos.Checked)
																Devices.CU.ParmsData.FireMode = 1;
												else
																Devices.CU.ParmsData.FireMode = 0;
												Devices.CU.ParmsData.Position = position;
												Devices.CU.ParmsData.Velocity = velocity;
												// Called only after every field of ParmsData holds
												// its new value.
												CU_Device_p.SetParmsData();
								}
				}

}
