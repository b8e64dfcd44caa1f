namespace Communicator
{
	public partial class Communicator1
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ConnectGroup = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.EthernetBut = new System.Windows.Forms.RadioButton();
			this.RS232But = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.IPNr = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.COMPortLst = new System.Windows.Forms.ComboBox();
			this.Connect = new System.Windows.Forms.Button();
			this.VersionGroup = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ReleaseLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.uPVersionLabel = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.FPGAVersionLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.EnetVersionLabel = new System.Windows.Forms.Label();
			this.FileGroup = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.PrintFiles = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.ObjectsList = new System.Windows.Forms.ComboBox();
			this.ObjectEdit = new System.Windows.Forms.Button();
			this.CmdGroup = new System.Windows.Forms.GroupBox();
			this.CmdBox = new System.Windows.Forms.ComboBox();
			this.CmdListBox = new System.Windows.Forms.ComboBox();
			this.ParmsBut = new System.Windows.Forms.Button();
			this.ExampleGroup = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.TextObjects = new System.Windows.Forms.ListBox();
			this.RunExample = new System.Windows.Forms.Button();
			this.CmdList = new System.Windows.Forms.ListBox();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.ConnectStat = new System.Windows.Forms.StatusBarPanel();
			this.PrinterStatus = new System.Windows.Forms.StatusBarPanel();
			this.PrintCounter = new System.Windows.Forms.StatusBarPanel();
			this.SysTime = new System.Windows.Forms.StatusBarPanel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.ConnectGroup.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.VersionGroup.SuspendLayout();
			this.FileGroup.SuspendLayout();
			this.CmdGroup.SuspendLayout();
			this.ExampleGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// ConnectGroup
			// 
			this.ConnectGroup.Controls.Add(this.groupBox1);
			this.ConnectGroup.Controls.Add(this.label1);
			this.ConnectGroup.Controls.Add(this.IPNr);
			this.ConnectGroup.Controls.Add(this.label11);
			this.ConnectGroup.Controls.Add(this.COMPortLst);
			this.ConnectGroup.Controls.Add(this.Connect);
			this.ConnectGroup.Location = new System.Drawing.Point(8, 8);
			this.ConnectGroup.Name = "ConnectGroup";
			this.ConnectGroup.Size = new System.Drawing.Size(316, 134);
			this.ConnectGroup.TabIndex = 0;
			this.ConnectGroup.Text = "Connection";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.EthernetBut);
			this.groupBox1.Controls.Add(this.RS232But);
			this.groupBox1.Location = new System.Drawing.Point(8, 16);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(100, 80);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Interface";
			// 
			// EthernetBut
			// 
			this.EthernetBut.Checked = true;
			this.EthernetBut.Location = new System.Drawing.Point(8, 20);
			this.EthernetBut.Name = "EthernetBut";
			this.EthernetBut.Size = new System.Drawing.Size(84, 24);
			this.EthernetBut.TabIndex = 0;
			this.EthernetBut.Text = "Ethernet";
			this.EthernetBut.CheckedChanged += new System.EventHandler(this.EthernetBut_CheckedChanged);
			// 
			// RS232But
			// 
			this.RS232But.Location = new System.Drawing.Point(8, 48);
			this.RS232But.Name = "RS232But";
			this.RS232But.Size = new System.Drawing.Size(84, 24);
			this.RS232But.TabIndex = 1;
			this.RS232But.Text = "RS232";
			this.RS232But.CheckedChanged += new System.EventHandler(this.RS232But_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(116, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "CU:";
			// 
			// IPNr
			// 
			this.IPNr.Location = new System.Drawing.Point(156, 20);
			this.IPNr.Name = "IPNr";
			this.IPNr.Size = new System.Drawing.Size(150, 21);
			this.IPNr.TabIndex = 2;
			this.IPNr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IPNr_KeyPress);
			this.IPNr.SelectedIndexChanged += new System.EventHandler(this.IPNr_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(116, 56);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(40, 20);
			this.label11.TabIndex = 3;
			this.label11.Text = "Port:";
			// 
			// COMPortLst
			// 
			this.COMPortLst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.COMPortLst.Items.AddRange(new object[] {
				"COM1",
				"COM2",
				"COM3",
				"COM4"});
			this.COMPortLst.Location = new System.Drawing.Point(156, 52);
			this.COMPortLst.Name = "COMPortLst";
			this.COMPortLst.Size = new System.Drawing.Size(150, 21);
			this.COMPortLst.TabIndex = 4;
			// 
			// Connect
			// 
			this.Connect.Location = new System.Drawing.Point(156, 100);
			this.Connect.Name = "Connect";
			this.Connect.Size = new System.Drawing.Size(90, 24);
			this.Connect.TabIndex = 5;
			this.Connect.Text = "Connect";
			this.Connect.Click += new System.EventHandler(this.Connect_Click);
			// 
			// VersionGroup
			// 
			this.VersionGroup.Controls.Add(this.label2);
			this.VersionGroup.Controls.Add(this.ReleaseLabel);
			this.VersionGroup.Controls.Add(this.label3);
			this.VersionGroup.Controls.Add(this.uPVersionLabel);
			this.VersionGroup.Controls.Add(this.label5);
			this.VersionGroup.Controls.Add(this.FPGAVersionLabel);
			this.VersionGroup.Controls.Add(this.label4);
			this.VersionGroup.Controls.Add(this.EnetVersionLabel);
			this.VersionGroup.Location = new System.Drawing.Point(332, 8);
			this.VersionGroup.Name = "VersionGroup";
			this.VersionGroup.Size = new System.Drawing.Size(250, 134);
			this.VersionGroup.TabIndex = 1;
			this.VersionGroup.Text = "Versions";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.TabIndex = 0;
			this.label2.Text = "Release:";
			// 
			// ReleaseLabel
			// 
			this.ReleaseLabel.Location = new System.Drawing.Point(90, 24);
			this.ReleaseLabel.Name = "ReleaseLabel";
			this.ReleaseLabel.Size = new System.Drawing.Size(150, 20);
			this.ReleaseLabel.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.TabIndex = 2;
			this.label3.Text = "uP:";
			// 
			// uPVersionLabel
			// 
			this.uPVersionLabel.Location = new System.Drawing.Point(90, 50);
			this.uPVersionLabel.Name = "uPVersionLabel";
			this.uPVersionLabel.Size = new System.Drawing.Size(150, 20);
			this.uPVersionLabel.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 76);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 20);
			this.label5.TabIndex = 4;
			this.label5.Text = "FPGA:";
			// 
			// FPGAVersionLabel
			// 
			this.FPGAVersionLabel.Location = new System.Drawing.Point(90, 76);
			this.FPGAVersionLabel.Name = "FPGAVersionLabel";
			this.FPGAVersionLabel.Size = new System.Drawing.Size(150, 20);
			this.FPGAVersionLabel.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 102);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.TabIndex = 6;
			this.label4.Text = "Ethernet:";
			// 
			// EnetVersionLabel
			// 
			this.EnetVersionLabel.Location = new System.Drawing.Point(90, 102);
			this.EnetVersionLabel.Name = "EnetVersionLabel";
			this.EnetVersionLabel.Size = new System.Drawing.Size(150, 20);
			this.EnetVersionLabel.TabIndex = 7;
			// 
			// FileGroup
			// 
			this.FileGroup.Controls.Add(this.label6);
			this.FileGroup.Controls.Add(this.PrintFiles);
			this.FileGroup.Controls.Add(this.label7);
			this.FileGroup.Controls.Add(this.ObjectsList);
			this.FileGroup.Controls.Add(this.ObjectEdit);
			this.FileGroup.Location = new System.Drawing.Point(8, 148);
			this.FileGroup.Name = "FileGroup";
			this.FileGroup.Size = new System.Drawing.Size(316, 118);
			this.FileGroup.TabIndex = 2;
			this.FileGroup.Text = "Print file";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 20);
			this.label6.TabIndex = 0;
			this.label6.Text = "File:";
			// 
			// PrintFiles
			// 
			this.PrintFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PrintFiles.Location = new System.Drawing.Point(70, 20);
			this.PrintFiles.Name = "PrintFiles";
			this.PrintFiles.Size = new System.Drawing.Size(236, 21);
			this.PrintFiles.TabIndex = 1;
			this.PrintFiles.SelectedIndexChanged += new System.EventHandler(this.PrintFiles_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 56);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(60, 20);
			this.label7.TabIndex = 2;
			this.label7.Text = "Objects:";
			// 
			// ObjectsList
			// 
			this.ObjectsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ObjectsList.Location = new System.Drawing.Point(70, 52);
			this.ObjectsList.Name = "ObjectsList";
			this.ObjectsList.Size = new System.Drawing.Size(236, 21);
			this.ObjectsList.TabIndex = 3;
			this.ObjectsList.SelectedIndexChanged += new System.EventHandler(this.ObjectsList_SelectedIndexChanged);
			// 
			// ObjectEdit
			// 
			this.ObjectEdit.Location = new System.Drawing.Point(70, 84);
			this.ObjectEdit.Name = "ObjectEdit";
			this.ObjectEdit.Size = new System.Drawing.Size(100, 24);
			this.ObjectEdit.TabIndex = 4;
			this.ObjectEdit.Text = "Edit object";
			this.ObjectEdit.Click += new System.EventHandler(this.ObjectEdit_Click);
			// 
			// CmdGroup
			// 
			this.CmdGroup.Controls.Add(this.CmdBox);
			this.CmdGroup.Controls.Add(this.CmdListBox);
			this.CmdGroup.Controls.Add(this.ParmsBut);
			this.CmdGroup.Location = new System.Drawing.Point(332, 148);
			this.CmdGroup.Name = "CmdGroup";
			this.CmdGroup.Size = new System.Drawing.Size(250, 118);
			this.CmdGroup.TabIndex = 3;
			this.CmdGroup.Text = "Commands";
			// 
			// CmdBox
			// 
			this.CmdBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CmdBox.Items.AddRange(new object[] {
				"Send command...",
				"Run",
				"Stop",
				"Status",
				"Default directory"});
			this.CmdBox.Location = new System.Drawing.Point(8, 24);
			this.CmdBox.Name = "CmdBox";
			this.CmdBox.SelectedIndex = 0;
			this.CmdBox.Size = new System.Drawing.Size(234, 21);
			this.CmdBox.TabIndex = 0;
			this.CmdBox.SelectedIndexChanged += new System.EventHandler(this.CmdBox_SelectedIndexChanged);
			// 
			// CmdListBox
			// 
			this.CmdListBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CmdListBox.Items.AddRange(new object[] {
				"",
				"CMD:R#",
				"CMD:S#",
				"CMD:U#",
				"PAR:dir;0#"});
			this.CmdListBox.Name = "CmdListBox";
			this.CmdListBox.TabIndex = 1;
			this.CmdListBox.Visible = false;
			// 
			// ParmsBut
			// 
			this.ParmsBut.Location = new System.Drawing.Point(8, 60);
			this.ParmsBut.Name = "ParmsBut";
			this.ParmsBut.Size = new System.Drawing.Size(140, 24);
			this.ParmsBut.TabIndex = 2;
			this.ParmsBut.Text = "System parameters";
			this.ParmsBut.Click += new System.EventHandler(this.ParmsBut_Click);
			// 
			// ExampleGroup
			// 
			this.ExampleGroup.Controls.Add(this.label8);
			this.ExampleGroup.Controls.Add(this.TextObjects);
			this.ExampleGroup.Controls.Add(this.RunExample);
			this.ExampleGroup.Controls.Add(this.CmdList);
			this.ExampleGroup.Location = new System.Drawing.Point(8, 272);
			this.ExampleGroup.Name = "ExampleGroup";
			this.ExampleGroup.Size = new System.Drawing.Size(574, 162);
			this.ExampleGroup.TabIndex = 4;
			this.ExampleGroup.Text = "Demo";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(100, 20);
			this.label8.TabIndex = 0;
			this.label8.Text = "Text objects:";
			// 
			// TextObjects
			// 
			this.TextObjects.Items.AddRange(new object[] {
				"Hello",
				"CU demo",
				"Next print"});
			this.TextObjects.Location = new System.Drawing.Point(8, 42);
			this.TextObjects.Name = "TextObjects";
			this.TextObjects.Size = new System.Drawing.Size(150, 80);
			this.TextObjects.TabIndex = 1;
			// 
			// RunExample
			// 
			this.RunExample.Location = new System.Drawing.Point(8, 128);
			this.RunExample.Name = "RunExample";
			this.RunExample.Size = new System.Drawing.Size(80, 24);
			this.RunExample.TabIndex = 2;
			this.RunExample.Text = "Run";
			this.RunExample.Click += new System.EventHandler(this.RunExample_Click);
			// 
			// CmdList
			// 
			this.CmdList.Location = new System.Drawing.Point(170, 20);
			this.CmdList.Name = "CmdList";
			this.CmdList.Size = new System.Drawing.Size(396, 134);
			this.CmdList.TabIndex = 3;
			// 
			// statusBar1
			// 
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.ConnectStat,
				this.PrinterStatus,
				this.PrintCounter,
				this.SysTime});
			this.statusBar1.TabIndex = 5;
			// 
			// ConnectStat
			// 
			this.ConnectStat.Name = "ConnectStat";
			this.ConnectStat.Text = "Disconnected";
			this.ConnectStat.Width = 140;
			// 
			// PrinterStatus
			// 
			this.PrinterStatus.Name = "PrinterStatus";
			this.PrinterStatus.Width = 140;
			// 
			// PrintCounter
			// 
			this.PrintCounter.Name = "PrintCounter";
			this.PrintCounter.Width = 100;
			// 
			// SysTime
			// 
			this.SysTime.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.SysTime.Name = "SysTime";
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Print files (*.prn)|*.prn|All files (*.*)|*.*";
			// 
			// Communicator1
			// 
			this.ClientSize = new System.Drawing.Size(590, 464);
			this.Controls.Add(this.ConnectGroup);
			this.Controls.Add(this.VersionGroup);
			this.Controls.Add(this.FileGroup);
			this.Controls.Add(this.CmdGroup);
			this.Controls.Add(this.ExampleGroup);
			this.Controls.Add(this.statusBar1);
			this.Name = "Communicator1";
			this.Text = "CUmunicator";
			this.ConnectGroup.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.VersionGroup.ResumeLayout(false);
			this.FileGroup.ResumeLayout(false);
			this.CmdGroup.ResumeLayout(false);
			this.ExampleGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
