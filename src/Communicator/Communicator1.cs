using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Devices;
using ObjectEdit;

namespace Communicator
{
	public partial class Communicator1 : System.Windows.Forms.Form
	{
		public CU                 CU_Device;     // CU device
		public CounterEdit        EditCount;     // Counter object 
		public TextEdit           EditText;      // Text object
		public TimeEdit           EditTime;      // Time object 
		public DateEdit           EditDate;      // Date object 
		public BarcodeEdit        EditBarcode;   // Bar code object
		public LogoEdit           EditLogo;      // LOgo object
		public ParmsEdit          EditParms;     // System parameters object
		private PasswordCtrl      Pass;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button Connect;
		private System.Windows.Forms.GroupBox ConnectGroup;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel ConnectStat;
		private System.Windows.Forms.StatusBarPanel PrinterStatus;
		private System.Windows.Forms.StatusBarPanel PrintCounter;
		private System.Windows.Forms.StatusBarPanel SysTime;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label ReleaseLabel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label uPVersionLabel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label FPGAVersionLabel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label EnetVersionLabel;
		private System.Windows.Forms.GroupBox VersionGroup;
		private System.Windows.Forms.GroupBox FileGroup;
		private System.Windows.Forms.ComboBox PrintFiles;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox ObjectsList;
		private System.Windows.Forms.GroupBox ExampleGroup;
		private System.Windows.Forms.ListBox CmdList;
		private System.Windows.Forms.Button RunExample;
		private System.Windows.Forms.ListBox TextObjects;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.RadioButton RS232But;
		private System.Windows.Forms.RadioButton EthernetBut;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox COMPortLst;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button ObjectEdit;
		private System.Windows.Forms.GroupBox CmdGroup;
		private System.Windows.Forms.Button ParmsBut;
		private System.Windows.Forms.ComboBox CmdBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox CmdListBox;
		private System.Windows.Forms.ComboBox IPNr;
		private System.ComponentModel.IContainer components;

		// Global variables
		static int[]       ObjectType;     // Type of object in selected buffer 
		static int[]       ObjectNr;       // Number of an specific object type in current buffer   
		static bool        DemoRunning;    // Signals a continous loop or send commands
		static int         oldMinute;      // Last value of minutes, used for status display
		static int         oldprintCount;  // Keeps counters for text object update,  
		static string      msg;       
		unsafe _LARGE_INTEGER* ticksPerSecond;      // Define a variable that will record how many ticks per second happen.
		unsafe _LARGE_INTEGER* tick1;               // performance counter   
		unsafe _LARGE_INTEGER* tick2;
		unsafe _LARGE_INTEGER* time;
		double             timer;
		int                logo_nr;       // Use this to toggle the two example logos

		[DllImport("kernel32.dll")]
		private static unsafe extern bool QueryPerformanceFrequency(_LARGE_INTEGER* frequency);

		[DllImport("kernel32.dll")]
		private static unsafe extern bool QueryPerformanceCounter(_LARGE_INTEGER* count);

		/// <summary>
		/// Allocates four unmanaged 8-byte buffers for the performance counter values. Each must
		/// hold a full 64-bit _LARGE_INTEGER. The frequency is read once here and reused for every
		/// later timing.
		/// </summary>
		public unsafe Communicator1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
 
			statusBar1.ShowPanels = true;
			VersionGroup.Enabled  = false;
			FileGroup.Enabled     = false;
			ExampleGroup.Enabled  = false;
			COMPortLst.Enabled    = false;
			CmdGroup.Enabled      = false;

			COMPortLst.SelectedIndex = 0;

			// Both arrays are indexed from 1, matching the object list fill, so a buffer holds at
			// most 59 objects. A 60th object would index past the end.
			ObjectType   = new int[60];		// Type of object in selected buffer
			ObjectNr     = new int[60];		// Number of an specific object type in current buffer 
			oldMinute    = -1;		// Matches no minute, so the first status poll always shows the clock
			oldprintCount= 0;
			DemoRunning = false;

			CU_Device   = new CU();

			FindCus();

			// AllocHGlobal memory is not collected by the garbage collector, so these pointers
			// stay valid for the life of the form; Dispose frees them.
			ticksPerSecond=(_LARGE_INTEGER*) Marshal.AllocHGlobal(8).ToPointer();
			tick1=(_LARGE_INTEGER*) Marshal.AllocHGlobal(8).ToPointer();
			tick2=(_LARGE_INTEGER*) Marshal.AllocHGlobal(8).ToPointer();
			time =(_LARGE_INTEGER*) Marshal.AllocHGlobal(8).ToPointer();

			QueryPerformanceFrequency(ticksPerSecond);

			logo_nr    = 2;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override unsafe void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			if (ticksPerSecond != null)
			{
				Marshal.FreeHGlobal((IntPtr)ticksPerSecond);
				Marshal.FreeHGlobal((IntPtr)tick1);
				Marshal.FreeHGlobal((IntPtr)tick2);
				Marshal.FreeHGlobal((IntPtr)time);
				ticksPerSecond = null;
			}
 
			base.Dispose( disposing );
		}

		/******************************************************************************************/
		/***   CUConnect   				                                                     ***/
		/***	  Open or closes a connection to a CU by either an RS232 or an Ethernet connection ***/
		//***   depending on which radio button is selected                                      ***/
		//******************************************************************************************/

            private void CUConnect()
		{
			int        response;
      
			if (!CU.connected)
			{
				// Check the outocome of connect
				if (EthernetBut.Checked)
				{
					// Ethernet connect loops until login succeeds. It leaves only when the
					// password dialog is cancelled or the socket connect returns -1.
					Pass?.Dispose();
					Pass = new PasswordCtrl("...");
          
					while (CU.connected == false)
					{
						// Get user password
						if (Pass.ShowDialog() == DialogResult.OK)
						{
							// Open an ethenet connection to CU_Device
							if (CU_Device.Connect(true,CU_Device.CUCon.CUDevice[IPNr.SelectedIndex].IP, 1500, PasswordCtrl.CUPassword) == -1)
							{
								return;
							}
					
							// Send login message
							ConnectStat.Text = "Connecting...";

							// Retrive response message
							response = CU_Device.ReceiveMsg();
							// A -1 from ReceiveMsg means no login reply. The socket is closed and
							// the loop asks for the password again.
							if (response == -1)
							{
								CU_Device.Disconnect();
								ConnectStat.Text = "Disconnected";
							}
							else    
							{
								// Check result of login
								if (response == 10)
								{
									ConnectStat.Text = "Connected";
									CU.connected = true;
									Connect.Text    = "Disconnect";
									IPNr.Enabled = false;
									VersionGroup.Enabled = true;
									FileGroup.Enabled    = true;
									ExampleGroup.Enabled = true;
									CmdGroup.Enabled     = true;
									EthernetBut.Enabled  = false;
									RS232But.Enabled     = false;

									// Inidicate CU_Device
									SetVersionInfo();
						
									// Refresh diskfile objects
									SetFileList();
						
									// Refresh selected object list
									SetObjectList();

									// This assumes TextObjects holds at least one item. An empty
									// list would make index 0 out of range.
									TextObjects.SelectedIndex = 0;
									timer1.Start();
								}
								else
								{
									// On a rejected login the logoff command is sent and its reply
									// read before disconnecting. A new dialog titled "Password
									// error" then prompts again.
									msg = "CMD:D#";
									CU_Device.SendMsg(msg);
									CU_Device.ReceiveMsg();
									CU_Device.Disconnect();
									Pass.Dispose();
									Pass = new PasswordCtrl("Password error");
								}
							}
						}			
						else
						{
							return;
						}
					}					
				}
				else    // Serial connection
				{
						// Open an RS232 connection to CU
						if (CU_Device.Connect(false,"", COMPortLst.SelectedIndex, "") == -1)
						{
							return;
						}
					
						// Inidicate CU_Device
						ConnectStat.Text = "Connected";
						CU.connected = true;
						Connect.Text    = "Disconnect";
                                                                COMPortLst.Enabled = false;
						VersionGroup.Enabled = true;
						FileGroup.Enabled    = true;
						ExampleGroup.Enabled = true;
						CmdGroup.Enabled     = true;
						EthernetBut.Enabled  = false;
						RS232But.Enabled     = false;

						// Refresh version info
						SetVersionInfo();
						
						// Refresh diskfile objects
						SetFileList();
						
						// Refresh selected object list
						SetObjectList();
						TextObjects.SelectedIndex = 0;
						timer1.Start();
					}
			}   // CU.connected
			else
			{
				// The timer is stopped first so that a tick cannot poll the device while the
				// logoff and disconnect are in progress.
				timer1.Stop();

				// Choice of RS232 or Ethernet connection
				if (EthernetBut.Checked)
				{
					// Send logoff message
					msg = "CMD:D#";
					CU_Device.SendMsg(msg);
					CU_Device.ReceiveMsg();
					IPNr.Enabled = true;
				}
				else
				{
					COMPortLst.Enabled = true;
				}
					// Disconnect ethernet connection
				CU_Device.Disconnect();
				ConnectStat.Text = "Disconnected";
				CU.connected     = false;
				Connect.Text        = "Connect";
				DemoRunning      = false;
				RunExample.Text  = "Run";

				// Disable group boxes
				FileGroup.Enabled    = false;
				ExampleGroup.Enabled = false;
				VersionGroup.Enabled = false;
				CmdGroup.Enabled     = false;
				EthernetBut.Enabled  = true;
				RS232But.Enabled     = true;

				// Change form's title 
				this.Text = "CUmunicator";
			}
		}

		/******************************************************************************************/
		/***   SetVersionInfo   			    		                        ***/
		/***	  Gets and displays version information from CU_Device                      ***/
		/******************************************************************************************/

		private void SetVersionInfo()
		{
			// The request fills the static CU.version and CU.DeviceName, which are read right
			// after it.
			CU_Device.reqVersionInfo();
			ReleaseLabel.Text    = CU.version.release;
			uPVersionLabel.Text  = CU.version.uPVersion;
			FPGAVersionLabel.Text= CU.version.FPGAVersion;
			EnetVersionLabel.Text= CU.version.enetVersion;

			// Change form's title 
			this.Text = "CUmunicator - " + CU.DeviceName;
		}

		/******************************************************************************************/
		/***   SetFileList   				                                                     ***/
		/***	  Gets a list of stored selected files                                             ***/
		/******************************************************************************************/

		private void  SetFileList()
		{
			// The directory reply is read as a stream of tokens until one containing "RES" ends
			// it. Each entry takes two reads, and only the second token of each pair is listed as
			// a file name.
			string ret_msg = null;

			PrintFiles.Items.Clear();

			// Fliles in selected directory
			CU_Device.reqFileDir();
			do
			{
				ret_msg = CU_Device.ReadNextMsg();
				if (ret_msg.IndexOf("RES",0,ret_msg.Length) == (-1))
				{
					ret_msg = CU_Device.ReadNextMsg();
					PrintFiles.Items.Add(ret_msg);	
				}
			} while (ret_msg.IndexOf("RES",0,ret_msg.Length) == (-1));

			// "New file..." is always the last item. PrintFiles_SelectedIndexChanged detects it by
			// that position, so no item may be added after it.
			PrintFiles.Items.Add("New file...");

			// Set last selected file as default in combo list
			CU_Device.reqStatusInfo();
			// If the selected file is not in the list, IndexOf returns -1, which leaves the combo
			// with no selection.
			PrintFiles.SelectedIndex = PrintFiles.Items.IndexOf(CU.status.selectedFile);
		}
		/******************************************************************************************/
		/***   SetObjectList   		                                                     ***/
		/***	  Gets a list of selected buffer's existing objects                                ***/
		/******************************************************************************************/

		private void SetObjectList()
		{
			int	       i;
			string    ret_msg = null;

			ObjectsList.Items.Clear();

			// Each object entry takes four reads: a leading token, then type, then number, then
			// the display name. The type and number are stored at index i, starting at 1, so list
			// position p maps to array index p + 1.
			CU_Device.reqObjectList();
			i = 1;
			do
			{
				ret_msg = CU_Device.ReadNextMsg();
				if (ret_msg.IndexOf("RES",0,ret_msg.Length) == (-1))
				{ 
					// Store a list of object numbers and types, per selected buffer
					ret_msg = CU_Device.ReadNextMsg();
					ObjectType[i] = Convert.ToInt32(ret_msg);
					ret_msg = CU_Device.ReadNextMsg();
					ObjectNr[i] = Convert.ToInt32(ret_msg);						
			
					// Get the first available object Id
					ret_msg = CU_Device.ReadNextMsg();
					ObjectsList.Items.Add(ret_msg);				
				}
				// i also advances on the closing "RES" token. That does not matter, because the
				// loop ends there.
				i++;
			} while (ret_msg.IndexOf("RES",0,ret_msg.Length) == (-1));

			// This assumes the buffer holds at least one object. With none, selecting index 0
			// throws.
			ObjectsList.SelectedIndex = 0;
		}

		/******************************************************************************************/
		/***   UpdateTextObject                        					         ***/
		/***	  Updates print counter and sysdate text objects                                   ***/
		/******************************************************************************************/

		unsafe private void UpdateTextObject()
		{
			// This is called once per new print during the demo. It advances the text selection
			// cyclically, wrapping from the last item back to 0.
			int        i;

			CmdList.BeginUpdate(); 

			// Change text messages
			i = TextObjects.SelectedIndex;
			i++;
			if (i > (TextObjects.Items.Count-1))
			{
				i = 0;
			}
			TextObjects.SelectedIndex = i;

			// Change logo (toggle between different logos)
			logo_nr = logo_nr + 1;
			if (logo_nr == 5)
				logo_nr = 2;

			// Only the round trip of the "PAR:dir" request is timed, between tick1 and tick2.
			QueryPerformanceCounter(tick1);

			// Read system parameter as a long cmd (the default directory in this case)
			msg = "PAR:dir;0#";
			CU_Device.SendMsg(msg);
			CU_Device.ReceiveMsg();	

			QueryPerformanceCounter(tick2);

			time->QuadPart=tick2->QuadPart-tick1->QuadPart;
			// Frequency divided by elapsed ticks gives round trips per second. 1000 divided by
			// that gives milliseconds. For example, 3,000,000 ticks/s over 6,000 ticks is 500,
			// which shows as 2 ms. The division is in double, so fractions are kept.
			timer=(double)ticksPerSecond->QuadPart/time->QuadPart;
			CmdList.Items.Add(Convert.ToString(1000/timer));

			CmdList.Items.Add(msg);
			CmdList.Items.Add(CU.rcv);
         
			// Read system status
			msg = "CMD:U#";
			CU_Device.SendMsg(msg);
			CU_Device.ReceiveMsg();	
			CmdList.Items.Add(msg);
			CmdList.Items.Add(CU.rcv);
             
			// The last added line is selected so the list scrolls to the newest reply.
			i = CmdList.Items.Count - 1;
			CmdList.SelectedIndex = i;
			CmdList.EndUpdate(); 
		}  
          
		/******************************************************************************************/
		/***   FindCus       					                                           ***/
		/***	  Searchs for available CUs over Ethernet                                          ***/
		/******************************************************************************************/
		private void FindCus()
		{
			int i;               // indexing the found CUs
			string IPdata = null;

			// Search devices
			CU_Device.SearchCUs();

			// The list is rebuilt from scratch. "Search..." is always added last, so choosing it
			// triggers a new search through IPNr_SelectedIndexChanged.
			IPNr.Items.Clear();
			if (CU.FoundCUs > 0)
			{
				IPNr.Items.Clear();
				for(i= 0;i < CU.FoundCUs; ++i)
				{
					// Name and IP are joined with no separator for display only. Connecting reads
					// the IP from CUDevice by the selected index, which lines up with the order
					// the devices were found.
					IPdata=CU_Device.CUCon.CUDevice[i].Name + CU_Device.CUCon.CUDevice[i].IP ;
					IPNr.Items.Add(IPdata);
				}
				IPNr.SelectedIndex = 0;
				Connect.Enabled = true;
			}
			else
			{
				// With no devices found, Connect is disabled only in Ethernet mode. A serial
				// connection does not need a found device.
				if (EthernetBut.Checked == true)
				{
					Connect.Enabled = false;
				}
				IPNr.Text = "No devices found";
			}	
			IPNr.Items.Add("Search...");
		}     
		/******************************************************************************************/
		/***   Connect_Click          					                                   ***/
		/***	  Pushbutton that connects to a device, depending on which button is selected in   ***/
		//***   the Communication group                                              		   ***/
		/******************************************************************************************/

		private void Connect_Click(object sender, System.EventArgs e)
		{
			CUConnect();	
			RunExample.Focus();
		}

		/******************************************************************************************/
		/***   timer1_Tick				                                                   ***/
		/***	  Updates system's time, date and print count. Also performs update of demo	         ***/
		/******************************************************************************************/

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The tick stops the timer while it works and restarts it at the end. This prevents
			// overlapping polls when a device round trip takes longer than the interval.
			timer1.Stop();

			if (CU.connected)
			{
				// Status, clock and print count are polled only over Ethernet. Over serial these
				// panels are not refreshed.
				if (CU.EnetConn)   //use enet
				{
					CU_Device.reqStatusInfo();

					if (CU.status.printActive)
					{
						PrinterStatus.Text  = "printer active";
						PrintCounter.Text   = CU.status.printCount.ToString();
					}
					else
					{
						PrinterStatus.Text = "printer inactive";
						PrintCounter.Text = "";
					}

					// Change time or date 
					if (oldMinute != CU.status.sysTime.minute)
					{
						SysTime.Text        = CU.status.sysTime.time;
						SysTime.Text        = SysTime.Text + "   ";
						SysTime.Text        = SysTime.Text + CU.status.sysTime.date;
						oldMinute           = CU.status.sysTime.minute;
					}
				}
				// Any demo running?
				if (DemoRunning)
				{
					if (CU.EnetConn)
					{
						// Update text objects after every new print
						if (oldprintCount != CU.status.printCount)
						{
							UpdateTextObject();
							oldprintCount = CU.status.printCount;
						}
					}
					else        // use Serial connection
					{
						// Over serial, the request blocks until the device reports the next print.
						// A reply of 0 triggers the demo step.
						msg = "REQ:wait next#";
						CU_Device.SendMsg(msg);
						// Will wait for response from RequestAndWaitNextPrint 
						int response = CU_Device.ReceiveMsg();
						if (response == 0)
						{
							UpdateTextObject();
						}
					}
				}
			}
			timer1.Start();
		}
		/******************************************************************************************/
		/***   ObjectsList_SelectedIndexChanged                                    		   ***/
		/***	  Displays data from a selected object			                                   ***/
		/******************************************************************************************/

		private void ObjectsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string    ret_msg = null;
			string    object_data = null;
			int       index;

			timer1.Stop();
			index = ObjectsList.SelectedIndex;

			// The list position is shifted by 1 to match the arrays, which SetObjectList fills
			// from index 1.
			index++;
			CU_Device.reqObjectData(ObjectType[index],ObjectNr[index]);

			do
			{
				ret_msg = CU_Device.ReadNextMsg();

				if (ret_msg.IndexOf("RES",0,ret_msg.Length) == (-1))
				{
					object_data = CU_Device.ReadNextMsg();
					object_data = object_data + "=";
					// The value is built from tokens until the last one received ends with '#'.
					// The result is collected but not shown anywhere.
					do
					{
						ret_msg = CU_Device.ReadNextMsg();
						object_data = object_data + ret_msg;
					} while (CU.LastEndChar != '#');
				}
			} while (ret_msg.IndexOf("RES",0,ret_msg.Length) == (-1));
			timer1.Start();
		}
		/******************************************************************************************/
		/***   RunExample_Click       				                                           ***/
		/***	  Starts and stops a demo program running                                          ***/
		/******************************************************************************************/

		private void RunExample_Click(object sender, System.EventArgs e)
		{
			int       lastindex, response;

			timer1.Stop();

			// The same button toggles the demo. "CMD:R#" starts it and "CMD:S#" stops it.
			// DemoRunning controls whether the timer runs demo steps.
			if (DemoRunning == false)
			{
				CmdList.Items.Clear();
				// Tell CU_Device to run demo
				ConnectStat.Text = "Running...";
				msg = "CMD:R#";
				CU_Device.SendMsg(msg);
				CmdList.Items.Add(msg);
				response = CU_Device.ReceiveMsg();
				CmdList.Items.Add(CU.rcv);
				DemoRunning = true;
				RunExample.Text = "Stop";
			}
			else
			{
				msg = "CMD:S#";
				CU_Device.SendMsg(msg);
				CmdList.Items.Add(msg);
				response = CU_Device.ReceiveMsg();
				CmdList.Items.Add(CU.rcv);
				lastindex = CmdList.Items.Count - 1;
				// Force update to last position
				CmdList.SelectedIndex = lastindex;
				CmdList.SelectedIndex = lastindex;
				DemoRunning = false;
				RunExample.Text = "Run";
				ConnectStat.Text = "Connected";
			}

			timer1.Start();
		}

		/******************************************************************************************/
		/***   PrintFiles_SelectedIndexChanged						                           ***/
		/***	  Pulls out data from a selected Print File                                        ***/
		/******************************************************************************************/

		private void PrintFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string    fileName = null;
			int       response, index;
			string    fontFile = null;

			timer1.Stop();

			CU_Device.reqStatusInfo();
			// index is the position of the file already selected on the device. Reselecting that
			// same file does nothing, and this also stops the programmatic selection in
			// SetFileList from sending a command.
			index = PrintFiles.Items.IndexOf(CU.status.selectedFile);

			if (PrintFiles.SelectedIndex != (-1))
			{
				if (PrintFiles.SelectedIndex != index)
				{
					// If the selected item is "New file", send new file
					if (PrintFiles.SelectedIndex == (PrintFiles.Items.Count-1))
					{
						ConnectStat.Text = "Sending file...";

						if (openFileDialog1.ShowDialog() == DialogResult.OK)
						{
							fileName = openFileDialog1.FileName;

							// Get name of corresponding font file 
							fontFile = System.IO.Path.ChangeExtension(fileName, ".fnt");
   
							if (System.IO.File.Exists(fontFile))
							{
								// Send print file
								response = CU_Device.SendFile(fileName);
								// Any nonzero result aborts before the font is sent, and the timer
								// is restarted.
								if (response != 0)
								{
									MessageBox.Show(response.ToString(),"File transmission error");
									timer1.Start();
									return;
								}

								// Send associated font file
								response = CU_Device.SendFile(fontFile);
								if (response != 0)
								{
									MessageBox.Show(response.ToString(),"File transmission error");
									timer1.Start();
									return;
								}

								//After transfer to CU device, send file as selected file to CU device 
								fileName = System.IO.Path.GetFileName(fileName);		// Take path and leave only filename
								// Everything from the first dot onward is removed and the rest is
								// upper-cased to form the file name the device expects. A name
								// with no dot gives -1 here, and Substring then throws.
								index                = fileName.IndexOf(".", 0, fileName.Length);
								fileName = fileName.Substring(0, index);    // Chop off extenion

								fileName = fileName.ToUpper();

								msg = "CMD:F;";
								msg = msg + fileName;
								msg = msg + "#";
								CU_Device.SendMsg(msg);

								response = CU_Device.ReceiveMsg();
								if (response != 0)
								{
									MessageBox.Show("Filename error","File error");
								}
								SetFileList();
								SetObjectList();
								ConnectStat.Text = "Connected";
							}
               
							else
							{
								MessageBox.Show("CU font file (*.fnt) not found");
							}
						} 
					}
					else        // Selected item is existing file
					{
						// Send stop command before selecting a new file
						msg = "CMD:S#";
						CU_Device.SendMsg(msg);
						response = CU_Device.ReceiveMsg();

						// Send select file command
						msg = "CMD:F;";
						msg = msg + PrintFiles.Items[PrintFiles.SelectedIndex];
						msg = msg + "#";
						CU_Device.SendMsg(msg);
						response = CU_Device.ReceiveMsg();
						SetObjectList();
					}
				}
			}
			timer1.Start();
		}

		private void IPNr_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			timer1.Stop();	
			// Key code 13 is Enter, which acts as a click on Connect.
			if (e.KeyChar == 13)
			{
				Connect.PerformClick();
			}
			timer1.Start();
		}     

		private void EthernetBut_CheckedChanged(object sender, System.EventArgs e)
		{
			timer1.Stop();	
			IPNr.Enabled = true;
			COMPortLst.Enabled = false;
			IPNr.Focus();
			FindCus();
			timer1.Start();
		}

		private void RS232But_CheckedChanged(object sender, System.EventArgs e)
		{
			timer1.Stop();	
			IPNr.Enabled = false;
			COMPortLst.Enabled = true;
			COMPortLst.Focus();
			// Connect is always enabled for serial, unlike Ethernet where it depends on finding
			// devices.
			Connect.Enabled = true;
			timer1.Start();
		}

		private void ObjectEdit_Click(object sender, System.EventArgs e)
		{
			int        index;

			index = ObjectsList.SelectedIndex;
			// Same index shift as the object list. ObjectType picks the editor: 0 text, 1 counter,
			// 2 time, 3 date, 4 barcode, 5 logo. Other types open nothing.
			index++;
			switch (ObjectType[index])
			{
				case 0:     // text
					EditText      = new TextEdit(ObjectNr[index], CU_Device);
					EditText.Text = "Edit " ;                    
					EditText.Text = EditText.Text + ObjectsList.Text;
					EditText.ShowDialog();
					EditText.Dispose();
					break;

				case 1:     // counter
					EditCount      = new CounterEdit(ObjectNr[index], CU_Device);
					EditCount.Text = "Edit ";
					EditCount.Text = EditCount.Text + ObjectsList.Text;
					EditCount.ShowDialog();
					EditCount.Dispose();
					break;

				case 2:     // time     
					EditTime     = new TimeEdit(ObjectNr[index], CU_Device);
					EditTime.Text = "Edit ";
					EditTime.Text = EditTime.Text + ObjectsList.Text;
					EditTime.ShowDialog();
					EditTime.Dispose();
					break;

				case 3:     // date
					EditDate     = new DateEdit(ObjectNr[index], CU_Device);
					EditDate.Text = "Edit ";
					EditDate.Text = EditDate.Text + ObjectsList.Text;
					EditDate.ShowDialog();
					EditDate.Dispose();
					break;

				case 4:     // barcode
					EditBarcode     = new BarcodeEdit(ObjectNr[index], CU_Device);
					EditBarcode.Text = "Edit ";
					EditBarcode.Text = EditBarcode.Text + ObjectsList.Text;
					EditBarcode.ShowDialog();
					EditBarcode.Dispose();
					break;

				case 5:     // logo
					EditLogo      = new LogoEdit(ObjectNr[index], CU_Device);
					EditLogo.Text = "Edit ";
					EditLogo.Text = EditLogo.Text + ObjectsList.Text;
					EditLogo.ShowDialog();
					EditLogo.Dispose();
					break;

			}
		}

		private void CmdBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int response;

			// Item 0 acts as a placeholder. Choosing it sends nothing, and the box is reset to it
			// after each command so the same command can be chosen again.
			if (CmdBox.SelectedIndex > 0)
			{
				// CmdBox and CmdListBox are parallel lists. The command text is taken from
				// CmdListBox at the same position.
				CmdListBox.SelectedIndex = CmdBox.SelectedIndex;
				msg = CmdListBox.Text;
				CU_Device.SendMsg(msg);
				response = CU_Device.ReceiveMsg();
				if (response != 0)
				{
					MessageBox.Show(response.ToString(),"Error response");
				}
				CmdBox.SelectedIndex = 0;
			}
		}

		private void ParmsBut_Click(object sender, System.EventArgs e)
		{
			EditParms = new ParmsEdit(CU_Device);
			EditParms.ShowDialog();
			EditParms.Dispose();
		}

		private void IPNr_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (string.Compare(IPNr.Text,"Search...") == 0)
			{
				FindCus();
			}
		}

	}
	/******************************************************************************************/
	/***   class for LARGE_INTEGER                                                           ***/
	/******************************************************************************************/

	[StructLayout(LayoutKind.Sequential)]
		public struct LOWERHIGH
	{
		public uint LowPart;
		public int HighPart;
	}

	/// <summary>
	/// Both fields share offset 0, so QuadPart and the Low/High pair are the same 8 bytes, matching
	/// the Win32 LARGE_INTEGER layout.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
		public struct _LARGE_INTEGER
	{
		[FieldOffset(0)] public LOWERHIGH u;
		[FieldOffset(0)] public long QuadPart;
	}
}
