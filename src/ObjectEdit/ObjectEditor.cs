/*
 * Modal editors for single objects on a CU device: time, date, barcode and logo objects, loaded
 * with GetObjectData and saved with SetObjectData under type codes 2, 3, 4 and 5 plus the object's
 * index. Every editor works through the one static Devices.CU.ObjectData. Its constructor loads
 * the object into it, and its OK handler writes the edited fields back and then saves, so any load
 * in between replaces what is there. Time and date objects are kept as offsets from the CU clock
 * in Devices.CU.status.sysTime. BarcodeEdit can open the text, counter, time or date editor for
 * the object its barcode encodes, and afterwards it reloads its own object.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using Devices;


namespace ObjectEdit
{
				public partial class TimeEdit : System.Windows.Forms.Form
				{
								private System.Windows.Forms.Button TimeOK;
								/// Annuler
								private System.Windows.Forms.Button TimeCancel;
								private System.Windows.Forms.Label label1;
								/// Heure
								private System.Windows.Forms.Label CUTimeHours;
								private System.Windows.Forms.Label label2;
								private System.Windows.Forms.NumericUpDown TimeHours;
								/// Minutes
								private System.Windows.Forms.Label CUTimeMins;
								private System.Windows.Forms.Label label3;
								private System.Windows.Forms.Label label4;
								string s;
								/// <summary>
								/// Index of the object on the device; it is passed to both the load
								/// and the save call.
								/// </summary>
								int ObjectNumber;
								int ObjMin;
								int ObjHour;
								/// <summary>
								/// Scratch values: the constructor splits the stored offset into
								/// hours and minutes here, and TimeOK_Click reuses MinOffset to
								/// build the new total in minutes.
								/// </summary>
								int MinOffset;
								int HourOffset;
								Devices.CU CU_Device_p;
								private System.Windows.Forms.CheckBox TimeActive;
								private System.Windows.Forms.Label label5;
								private System.Windows.Forms.TextBox TimeFormat;

								private System.Windows.Forms.NumericUpDown TimeMins;
								/// Nécessaire du concepteur.
								private System.ComponentModel.Container components = null;

								/// <summary>
								/// Shows the object's time as the CU clock plus the stored offset
								/// in minutes, beside the CU clock itself in CUTimeHours and
								/// CUTimeMins.
								/// </summary>
								public TimeEdit(int Index,Devices.CU CU_Device)
								{
												//
												// Requis pour la prise en charge du concepteur
												//
												InitializeComponent();
												ObjectNumber = Index;
												CU_Device_p = CU_Device;
												CU_Device.GetObjectData(2,ObjectNumber);
												TimeActive.Checked = Devices.CU.ObjectData.Active;
												TimeFormat.Text = Devices.CU.ObjectData.Format;
												MinOffset = Devices.CU.ObjectData.Offset;
												// Integer division truncates toward zero, so both
												// parts take the sign of the offset: 90 gives 1 h 30
												// min and -90 gives -1 h -30 min.
												HourOffset = MinOffset/60;
												MinOffset = MinOffset%60;
												// Minutes carry into the hour. For example, offset
												// 90 at CU time 10:45 gives 1 h 30 min, then ObjMin
												// 75, so 12:15 is shown. The sum is taken 60 higher
												// and the hour one lower, so a negative sum borrows
												// from the hour; the hour wraps around 24.
												ObjMin = Devices.CU.status.sysTime.minute + MinOffset + 60;
												ObjHour = Devices.CU.status.sysTime.hour + HourOffset + ObjMin/60 - 1;
												ObjMin = ObjMin%60;
												// Adding 24 brings a negative remainder back into
												// range: a sum of -3 gives -3 % 24 = -3, then 21.
												ObjHour = (ObjHour%24 + 24)%24;
												TimeMins.Text = ObjMin.ToString();
												TimeHours.Text = ObjHour.ToString();
												CUTimeHours.Text = Devices.CU.status.sysTime.hour.ToString();
												CUTimeMins.Text = Devices.CU.status.sysTime.minute.ToString();
												// When ObjectData.Barcode is set, the box still
												// shows the loaded flag but cannot be changed, so OK
												// writes the same value back.
												if (Devices.CU.ObjectData.Barcode)
																TimeActive.Enabled = false;
												else
																TimeActive.Enabled = true;
								}

								/// Nettoyage des ressources utilisées.
								protected override void Dispose( bool disposing )
								{
												if( disposing && components != null )
																components.Dispose();
												base.Dispose( disposing );
								}

								private void TimeEdit_Load(object sender, System.EventArgs e)
								{
								}

								/// <summary>
								/// Builds the offset in minutes against the CU time held in the
								/// labels since the form opened, not the clock at the moment of the
								/// click. For example, 12:15 shown against CU 10:45 gives -30 + 2 ×
								/// 60 = 90.
								/// </summary>
								private void TimeOK_Click(object sender, System.EventArgs e)
								{
												Devices.CU.ObjectData.Active = TimeActive.Checked;
												Devices.CU.ObjectData.Format = TimeFormat.Text;
												MinOffset = Convert.ToInt32(TimeMins.Text);
												MinOffset = MinOffset - Convert.ToInt32(CUTimeMins.Text);
												HourOffset = Convert.ToInt32(TimeHours.Text);
												HourOffset = HourOffset - Convert.ToInt32(CUTimeHours.Text);
												MinOffset = MinOffset + HourOffset*60;
												Devices.CU.ObjectData.Offset = MinOffset;
												// Only Active, Format and Offset were changed in
												// ObjectData before this save; its other fields keep
												// what the constructor loaded.
												CU_Device_p.SetObjectData(2,ObjectNumber);
								}
				}

				public partial class DateEdit : System.Windows.Forms.Form
				{
								int ObjectNumber;
								int DayOffset;
								int HourOffset;
								string s;
								Devices.CU CU_Device_p;
								private System.Windows.Forms.Label label6;
								private System.Windows.Forms.Label CUDateYear;
								private System.Windows.Forms.TextBox DateFormat;
								private System.Windows.Forms.Label label5;
								private System.Windows.Forms.Label label3;
								private System.Windows.Forms.Label CUDateMonth;
								private System.Windows.Forms.NumericUpDown DateDayOffset;
								private System.Windows.Forms.Label label2;
								private System.Windows.Forms.Label CUDateDay;
								private System.Windows.Forms.Button TimeOK;
								/// Annuler
								private System.Windows.Forms.Button TimeCancel;
								private System.Windows.Forms.Label label1;
								private System.Windows.Forms.CheckBox DateActive;
								/// Nécessaire du concepteur.
								private System.ComponentModel.Container components = null;

								/// <summary>
								/// Here Offset counts days, and it is shown beside the CU date from
								/// status.sysTime as separate day, month and year labels.
								/// </summary>
								public DateEdit(int Index,Devices.CU CU_Device)
								{
												//
												// Requis pour la prise en charge du concepteur
												//
												InitializeComponent();
												ObjectNumber = Index;
												CU_Device_p = CU_Device;
												CU_Device.GetObjectData(3,ObjectNumber);
												DateActive.Checked = Devices.CU.ObjectData.Active;
												DateFormat.Text = Devices.CU.ObjectData.Format;
												DayOffset = Devices.CU.ObjectData.Offset;
												HourOffset = Devices.CU.ObjectData.HourOffset;
												DateDayOffset.Text = DayOffset.ToString();
												CUDateDay.Text = Devices.CU.status.sysTime.day.ToString();
												CUDateMonth.Text = Devices.CU.status.sysTime.month.ToString();
												CUDateYear.Text = Devices.CU.status.sysTime.year.ToString();
												if (Devices.CU.ObjectData.Barcode)
																DateActive.Enabled = false;
												else
																DateActive.Enabled = true;
								}

								/// Nettoyage des ressources utilisées.
								protected override void Dispose( bool disposing )
								{
												if( disposing && components != null )
																components.Dispose();
												base.Dispose( disposing );
								}

								/// <summary>
								/// The day count goes into the same Offset field that the time
								/// editor fills with minutes; only type code 3 tells them apart.
								/// </summary>
								private void TimeOK_Click(object sender, System.EventArgs e)
								{
												Devices.CU.ObjectData.Active = DateActive.Checked;
												Devices.CU.ObjectData.Format = DateFormat.Text;
												DayOffset = Convert.ToInt32(DateDayOffset.Text);
												Devices.CU.ObjectData.Offset = DayOffset;
												CU_Device_p.SetObjectData(3,ObjectNumber);
								}
								private void DateEdit_Load(object sender, System.EventArgs e)
								{

								}
				}

				/// <summary>
				/// Edits a barcode object's active flag and symbology. It also opens the editor for
				/// the object the barcode encodes, which is identified by ContentsType and
				/// ContentsNr as loaded from ObjectData.ObjType and ObjNr.
				/// </summary>
				public class BarcodeEdit : System.Windows.Forms.Form
				{
								private System.Windows.Forms.Button BarcodeOK;
								/// Annuler
								private System.Windows.Forms.Button BarcodeCancel;
								private System.Windows.Forms.CheckBox BarcodeActive;
								private System.Windows.Forms.Button EditContents;
								CounterEdit EditCount;
								TextEdit EditText;
								TimeEdit EditTime;
								DateEdit EditDate;
								string s;
								int ObjectNumber;
								int ContentsNr;
								int ContentsType;
								Devices.CU CU_Device_p;
								private System.Windows.Forms.DomainUpDown BarSymb;
								private System.Windows.Forms.Label label1;

								/// Nécessaire du concepteur.
								private System.ComponentModel.Container components = null;

								public BarcodeEdit(int Index,CU CU_Device)
								{
												//
												// Requis pour la prise en charge du concepteur
												//
												InitializeComponent();
												ObjectNumber = Index;
												CU_Device_p = CU_Device;
												CU_Device.GetObjectData(4,ObjectNumber);
												BarcodeActive.Checked = Devices.CU.ObjectData.Active;
												ContentsType = Devices.CU.ObjectData.ObjType;
												ContentsNr = Devices.CU.ObjectData.ObjNr;
												// Symbology is stored 1-based but the list index is
												// 0-based: Symbology 3 selects index 2, EAN13, in
												// the order the items are added below.
												// BarcodeOK_Click adds the 1 back.
												BarSymb.SelectedIndex = Devices.CU.ObjectData.Symbology - 1;
								}

								/// Nettoyage des ressources utilisées.
								protected override void Dispose( bool disposing )
								{
												if( disposing && components != null )
																components.Dispose();
												base.Dispose( disposing );
								}

								/// <summary>
								/// AcceptButton and CancelButton map Enter and Esc to OK and
								/// Cancel, and their DialogResult values close the modal form.
								/// </summary>
								private void InitializeComponent()
								{
									this.BarcodeOK = new System.Windows.Forms.Button();
									this.BarcodeCancel = new System.Windows.Forms.Button();
									this.BarcodeActive = new System.Windows.Forms.CheckBox();
									this.EditContents = new System.Windows.Forms.Button();
									this.BarSymb = new System.Windows.Forms.DomainUpDown();
									this.label1 = new System.Windows.Forms.Label();
									this.SuspendLayout();
									// 
									// BarcodeOK
									// 
									this.BarcodeOK.DialogResult = System.Windows.Forms.DialogResult.OK;
									this.BarcodeOK.Location = new System.Drawing.Point(76, 96);
									this.BarcodeOK.Name = "BarcodeOK";
									this.BarcodeOK.Size = new System.Drawing.Size(64, 24);
									this.BarcodeOK.TabIndex = 67;
									this.BarcodeOK.Text = "OK";
									this.BarcodeOK.Click += new System.EventHandler(this.BarcodeOK_Click);
									// 
									// BarcodeCancel
									// 
									this.BarcodeCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
									this.BarcodeCancel.Location = new System.Drawing.Point(4, 96);
									this.BarcodeCancel.Name = "BarcodeCancel";
									this.BarcodeCancel.Size = new System.Drawing.Size(58, 24);
									this.BarcodeCancel.TabIndex = 66;
									this.BarcodeCancel.Text = "Cancel";
									// 
									// BarcodeActive
									// 
									this.BarcodeActive.Location = new System.Drawing.Point(2, 6);
									this.BarcodeActive.Name = "BarcodeActive";
									this.BarcodeActive.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
									this.BarcodeActive.Size = new System.Drawing.Size(92, 24);
									this.BarcodeActive.TabIndex = 65;
									this.BarcodeActive.Text = "Object active";
									// 
									// EditContents
									// 
									this.EditContents.Location = new System.Drawing.Point(60, 64);
									this.EditContents.Name = "EditContents";
									this.EditContents.Size = new System.Drawing.Size(80, 24);
									this.EditContents.TabIndex = 68;
									this.EditContents.Text = "Edit contents";
									this.EditContents.Click += new System.EventHandler(this.EditContents_Click);
									// 
									// BarSymb
									// 
									this.BarSymb.Items.Add("Code128");
									this.BarSymb.Items.Add("Code39");
									this.BarSymb.Items.Add("EAN13");
									this.BarSymb.Items.Add("EAN8");
									this.BarSymb.Items.Add("ITF");
									this.BarSymb.Location = new System.Drawing.Point(72, 32);
									this.BarSymb.Name = "BarSymb";
									this.BarSymb.Size = new System.Drawing.Size(72, 20);
									this.BarSymb.TabIndex = 69;
									// 
									// label1
									// 
									this.label1.Location = new System.Drawing.Point(11, 35);
									this.label1.Name = "label1";
									this.label1.Size = new System.Drawing.Size(64, 23);
									this.label1.TabIndex = 70;
									this.label1.Text = "Symbology";
									// 
									// BarcodeEdit
									// 
									this.AcceptButton = this.BarcodeOK;
									this.AutoScale = false;
									this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
									this.CancelButton = this.BarcodeCancel;
									this.ClientSize = new System.Drawing.Size(146, 135);
									this.Controls.Add(this.BarSymb);
									this.Controls.Add(this.label1);
									this.Controls.Add(this.EditContents);
									this.Controls.Add(this.BarcodeOK);
									this.Controls.Add(this.BarcodeCancel);
									this.Controls.Add(this.BarcodeActive);
									this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
									this.MaximizeBox = false;
									this.MinimizeBox = false;
									this.Name = "BarcodeEdit";
									this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
									this.Text = "BarcodeEdit";
									this.ResumeLayout(false);

								}

								/// <summary>
								/// Each sub-editor calls GetObjectData in its constructor, which
								/// replaces the contents of the shared static ObjectData, so the
								/// barcode object is read again afterwards.
								/// ContentsType values other than 0 to 3 open nothing.
								/// </summary>
								private void EditContents_Click(object sender, System.EventArgs e)
								{
												// Codes 0 to 3 select the text, counter, time or
												// date editor. Each one is shown modally and
												// disposed as soon as it closes; the time and date
												// editors save only through their own OK.
												switch(ContentsType)
												{
																//Text
																case 0:
																				EditText = new TextEdit(ContentsNr,CU_Device_p);
																				EditText.ShowDialog();
																				EditText.Dispose();
																				break;
																//Counter
																case 1:
																				EditCount = new CounterEdit(ContentsNr,CU_Device_p);
																				EditCount.ShowDialog();
																				EditCount.Dispose();
																				break;
																//Time
																case 2:
																				EditTime = new TimeEdit(ContentsNr,CU_Device_p);
																				EditTime.ShowDialog();
																				EditTime.Dispose();
																				break;
																//Date
																case 3:
																				EditDate = new DateEdit(ContentsNr,CU_Device_p);
																				EditDate.ShowDialog();
																				EditDate.Dispose();
																				break;
												}
												CU_Device_p.GetObjectData(4,ObjectNumber);
								}
								/// <summary>
								/// These two fields land in the barcode object only because
								/// EditContents_Click reloaded it after any sub-editor ran.
								/// </summary>
								private void BarcodeOK_Click(object sender, System.EventArgs e)
								{
												Devices.CU.ObjectData.Active = BarcodeActive.Checked;
												Devices.CU.ObjectData.Symbology = BarSymb.SelectedIndex + 1;
												CU_Device_p.SetObjectData(4,ObjectNumber);
								}
				}

				/// <summary>
				/// Logo objects expose only the active flag here; the other loaded fields stay as
				/// the constructor read them when OK saves.
				/// </summary>
				public class LogoEdit : System.Windows.Forms.Form
				{
								private System.Windows.Forms.Button LogoOK;
								/// Annuler
								private System.Windows.Forms.Button LogoCancel;
								private System.Windows.Forms.CheckBox LogoActive;
								string s;
								int ObjectNumber;
								Devices.CU CU_Device_p;

								/// Nécessaire du concepteur.
								private System.ComponentModel.Container components = null;

								public LogoEdit(int Index,CU CU_Device)
								{
												//
												// Requis pour la prise en charge du concepteur
												//
												InitializeComponent();
												ObjectNumber = Index;
												CU_Device_p = CU_Device;
												CU_Device.GetObjectData(5,ObjectNumber);
												LogoActive.Checked = Devices.CU.ObjectData.Active;
								}

								/// Nettoyage des ressources utilisées.
								protected override void Dispose( bool disposing )
								{
												if( disposing && components != null )
																components.Dispose();
												base.Dispose( disposing );
								}

								/// <summary>
								/// Both buttons carry a DialogResult, so either click closes the
								/// modal form; only OK has a Click handler, and that handler saves.
								/// </summary>
								private void InitializeComponent()
								{
									this.LogoOK = new System.Windows.Forms.Button();
									this.LogoCancel = new System.Windows.Forms.Button();
									this.LogoActive = new System.Windows.Forms.CheckBox();
									this.SuspendLayout();
									// 
									// LogoOK
									// 
									this.LogoOK.DialogResult = System.Windows.Forms.DialogResult.OK;
									this.LogoOK.Location = new System.Drawing.Point(80, 56);
									this.LogoOK.Name = "LogoOK";
									this.LogoOK.Size = new System.Drawing.Size(64, 24);
									this.LogoOK.TabIndex = 64;
									this.LogoOK.Text = "OK";
									this.LogoOK.Click += new System.EventHandler(this.LogoOK_Click);
									// 
									// LogoCancel
									// 
									this.LogoCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
									this.LogoCancel.Location = new System.Drawing.Point(8, 56);
									this.LogoCancel.Name = "LogoCancel";
									this.LogoCancel.Size = new System.Drawing.Size(58, 24);
									this.LogoCancel.TabIndex = 63;
									this.LogoCancel.Text = "Cancel";
									// 
									// LogoActive
									// 
									this.LogoActive.Location = new System.Drawing.Point(8, 8);
									this.LogoActive.Name = "LogoActive";
									this.LogoActive.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
									this.LogoActive.Size = new System.Drawing.Size(92, 24);
									this.LogoActive.TabIndex = 61;
									this.LogoActive.Text = "Object active";
									// 
									// LogoEdit
									// 
									this.AcceptButton = this.LogoOK;
									this.AutoScale = false;
									this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
									this.CancelButton = this.LogoCancel;
									this.ClientSize = new System.Drawing.Size(152, 85);
									this.Controls.Add(this.LogoOK);
									this.Controls.Add(this.LogoCancel);
									this.Controls.Add(this.LogoActive);
									this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
									this.MaximizeBox = false;
									this.MinimizeBox = false;
									this.Name = "LogoEdit";
									this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
									this.Text = "LogoEdit";
									this.ResumeLayout(false);
								}

								private void LogoOK_Click(object sender, System.EventArgs e)
								{
												Devices.CU.ObjectData.Active = LogoActive.Checked;
												CU_Device_p.SetObjectData(5,ObjectNumber);
								}
				}
}
