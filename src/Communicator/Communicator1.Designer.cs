using System.Drawing;
using System.Windows.Forms;

namespace Communicator
{
	public partial class Communicator1
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ConnectGroup = new GroupBox();
			this.groupBox1 = new GroupBox();
			this.EthernetBut = new RadioButton();
			this.RS232But = new RadioButton();
			this.label1 = new Label();
			this.IPNr = new ComboBox();
			this.label11 = new Label();
			this.COMPortLst = new ComboBox();
			this.Connect = new Button();
			this.VersionGroup = new GroupBox();
			this.label2 = new Label();
			this.ReleaseLabel = new Label();
			this.label3 = new Label();
			this.uPVersionLabel = new Label();
			this.label5 = new Label();
			this.FPGAVersionLabel = new Label();
			this.label4 = new Label();
			this.EnetVersionLabel = new Label();
			this.FileGroup = new GroupBox();
			this.label6 = new Label();
			this.PrintFiles = new ComboBox();
			this.label7 = new Label();
			this.ObjectsList = new ComboBox();
			this.ObjectEdit = new Button();
			this.CmdGroup = new GroupBox();
			this.CmdBox = new ComboBox();
			this.CmdListBox = new ComboBox();
			this.ParmsBut = new Button();
			this.ExampleGroup = new GroupBox();
			this.label8 = new Label();
			this.TextObjects = new ListBox();
			this.RunExample = new Button();
			this.CmdList = new ListBox();
			this.statusBar1 = new StatusBar();
			this.ConnectStat = new StatusBarPanel();
			this.PrinterStatus = new StatusBarPanel();
			this.PrintCounter = new StatusBarPanel();
			this.SysTime = new StatusBarPanel();
			this.timer1 = new Timer(this.components);
			this.openFileDialog1 = new OpenFileDialog();
			this.SuspendLayout();

			// Connection: interface choice, found CUs, COM ports, Connect
			this.groupBox1.Text = "Interface";
			this.groupBox1.SetBounds(8, 16, 100, 80);
			this.EthernetBut.Text = "Ethernet";
			this.EthernetBut.SetBounds(8, 20, 84, 24);
			this.EthernetBut.Checked = true;
			this.RS232But.Text = "RS232";
			this.RS232But.SetBounds(8, 48, 84, 24);
			this.groupBox1.Controls.AddRange(new Control[] { this.EthernetBut, this.RS232But });
			this.label1.Text = "CU:";
			this.label1.SetBounds(116, 24, 40, 20);
			this.IPNr.SetBounds(156, 20, 150, 21);
			this.label11.Text = "Port:";
			this.label11.SetBounds(116, 56, 40, 20);
			this.COMPortLst.DropDownStyle = ComboBoxStyle.DropDownList;
			this.COMPortLst.Items.AddRange(new object[] { "COM1", "COM2", "COM3", "COM4" });
			this.COMPortLst.SetBounds(156, 52, 150, 21);
			this.Connect.Text = "Connect";
			this.Connect.SetBounds(156, 100, 90, 24);
			this.ConnectGroup.Text = "Connection";
			this.ConnectGroup.SetBounds(8, 8, 316, 134);
			this.ConnectGroup.Controls.AddRange(new Control[] { this.groupBox1, this.label1, this.IPNr, this.label11, this.COMPortLst, this.Connect });

			// Versions
			this.label2.Text = "Release:";
			this.label2.SetBounds(8, 24, 80, 20);
			this.ReleaseLabel.SetBounds(90, 24, 150, 20);
			this.label3.Text = "uP:";
			this.label3.SetBounds(8, 50, 80, 20);
			this.uPVersionLabel.SetBounds(90, 50, 150, 20);
			this.label5.Text = "FPGA:";
			this.label5.SetBounds(8, 76, 80, 20);
			this.FPGAVersionLabel.SetBounds(90, 76, 150, 20);
			this.label4.Text = "Ethernet:";
			this.label4.SetBounds(8, 102, 80, 20);
			this.EnetVersionLabel.SetBounds(90, 102, 150, 20);
			this.VersionGroup.Text = "Versions";
			this.VersionGroup.SetBounds(332, 8, 250, 134);
			this.VersionGroup.Controls.AddRange(new Control[] { this.label2, this.ReleaseLabel, this.label3, this.uPVersionLabel, this.label5, this.FPGAVersionLabel, this.label4, this.EnetVersionLabel });

			// Print files and their objects
			this.label6.Text = "File:";
			this.label6.SetBounds(8, 24, 60, 20);
			this.PrintFiles.DropDownStyle = ComboBoxStyle.DropDownList;
			this.PrintFiles.SetBounds(70, 20, 236, 21);
			this.label7.Text = "Objects:";
			this.label7.SetBounds(8, 56, 60, 20);
			this.ObjectsList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ObjectsList.SetBounds(70, 52, 236, 21);
			this.ObjectEdit.Text = "Edit object";
			this.ObjectEdit.SetBounds(70, 84, 100, 24);
			this.FileGroup.Text = "Print file";
			this.FileGroup.SetBounds(8, 148, 316, 118);
			this.FileGroup.Controls.AddRange(new Control[] { this.label6, this.PrintFiles, this.label7, this.ObjectsList, this.ObjectEdit });

			// Commands: CmdBox shows the names, the hidden CmdListBox holds the matching commands
			this.CmdBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CmdBox.Items.AddRange(new object[] { "Send command...", "Run", "Stop", "Status", "Default directory" });
			this.CmdBox.SelectedIndex = 0;
			this.CmdBox.SetBounds(8, 24, 234, 21);
			this.CmdListBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CmdListBox.Items.AddRange(new object[] { "", "CMD:R#", "CMD:S#", "CMD:U#", "PAR:dir;0#" });
			this.CmdListBox.Visible = false;
			this.ParmsBut.Text = "System parameters";
			this.ParmsBut.SetBounds(8, 60, 140, 24);
			this.CmdGroup.Text = "Commands";
			this.CmdGroup.SetBounds(332, 148, 250, 118);
			this.CmdGroup.Controls.AddRange(new Control[] { this.CmdBox, this.CmdListBox, this.ParmsBut });

			// Demo
			this.label8.Text = "Text objects:";
			this.label8.SetBounds(8, 20, 100, 20);
			this.TextObjects.Items.AddRange(new object[] { "Hello", "CU demo", "Next print" });
			this.TextObjects.SetBounds(8, 42, 150, 80);
			this.RunExample.Text = "Run";
			this.RunExample.SetBounds(8, 128, 80, 24);
			this.CmdList.SetBounds(170, 20, 396, 134);
			this.ExampleGroup.Text = "Demo";
			this.ExampleGroup.SetBounds(8, 272, 574, 162);
			this.ExampleGroup.Controls.AddRange(new Control[] { this.label8, this.TextObjects, this.RunExample, this.CmdList });

			// Status bar
			this.ConnectStat.Text = "Disconnected";
			this.ConnectStat.Width = 140;
			this.PrinterStatus.Width = 140;
			this.PrintCounter.Width = 100;
			this.SysTime.AutoSize = StatusBarPanelAutoSize.Spring;
			this.statusBar1.Panels.AddRange(new StatusBarPanel[] { this.ConnectStat, this.PrinterStatus, this.PrintCounter, this.SysTime });

			this.timer1.Interval = 1000;
			this.openFileDialog1.Filter = "Print files (*.prn)|*.prn|All files (*.*)|*.*";

			this.ClientSize = new Size(590, 464);
			this.Controls.AddRange(new Control[] { this.ConnectGroup, this.VersionGroup, this.FileGroup, this.CmdGroup, this.ExampleGroup, this.statusBar1 });
			this.Text = "CUmunicator";

			this.Connect.Click += new System.EventHandler(this.Connect_Click);
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.ObjectsList.SelectedIndexChanged += new System.EventHandler(this.ObjectsList_SelectedIndexChanged);
			this.RunExample.Click += new System.EventHandler(this.RunExample_Click);
			this.PrintFiles.SelectedIndexChanged += new System.EventHandler(this.PrintFiles_SelectedIndexChanged);
			this.IPNr.KeyPress += new KeyPressEventHandler(this.IPNr_KeyPress);
			this.IPNr.SelectedIndexChanged += new System.EventHandler(this.IPNr_SelectedIndexChanged);
			this.EthernetBut.CheckedChanged += new System.EventHandler(this.EthernetBut_CheckedChanged);
			this.RS232But.CheckedChanged += new System.EventHandler(this.RS232But_CheckedChanged);
			this.ObjectEdit.Click += new System.EventHandler(this.ObjectEdit_Click);
			this.CmdBox.SelectedIndexChanged += new System.EventHandler(this.CmdBox_SelectedIndexChanged);
			this.ParmsBut.Click += new System.EventHandler(this.ParmsBut_Click);
			this.ResumeLayout(false);
		}
	}
}
