/*
 * Dialog for viewing and changing one text object held by a CU device. The constructor has the
 * device load the object into the static CU.ObjectData buffer and shows its active flag and text.
 * OK writes those two fields back into the buffer and asks the device to store it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devices;

namespace ObjectEdit
{
    /// <summary>
    /// Summary description for textEdit.
    /// </summary>
    public class TextEdit : System.Windows.Forms.Form
  {
	  private System.Windows.Forms.TextBox TextValue;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox TextActive;
    private string s;
    private int ObjectNumber;
    private Devices.CU CU_Device_p;
    private System.Windows.Forms.Button TextOK;
    private System.Windows.Forms.Button TextCancel;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public TextEdit(int Index, Devices.CU CU_Device)
		{
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      ObjectNumber = Index;
      CU_Device_p = CU_Device;

      CU_Device.GetObjectData(0,ObjectNumber);

      if (CU.ObjectData.Active == true)
        TextActive.Checked = true;
      else
        TextActive.Checked = false;

      // When Barcode is true the checkbox is locked, so OK sends back the Active value that was
      // loaded.
      if (CU.ObjectData.Barcode == false)
        TextActive.Enabled = true;
      else
        TextActive.Enabled = false;

      TextValue.Text = CU.ObjectData.Text;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.TextOK = new System.Windows.Forms.Button();
      this.TextCancel = new System.Windows.Forms.Button();
      this.TextValue = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.TextActive = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // TextOK
      // 
      this.TextOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.TextOK.Location = new System.Drawing.Point(112, 112);
      this.TextOK.Name = "TextOK";
      this.TextOK.TabIndex = 29;
      this.TextOK.Text = "OK";
      this.TextOK.Click += new System.EventHandler(this.TextOK_Click);
      // 
      // TextCancel
      // 
      this.TextCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.TextCancel.Location = new System.Drawing.Point(8, 112);
      this.TextCancel.Name = "TextCancel";
      this.TextCancel.TabIndex = 28;
      this.TextCancel.Text = "Cancel";
      // 
      // TextValue
      // 
      this.TextValue.Location = new System.Drawing.Point(48, 40);
      this.TextValue.Multiline = true;
      this.TextValue.Name = "TextValue";
      this.TextValue.Size = new System.Drawing.Size(144, 56);
      this.TextValue.TabIndex = 17;
      this.TextValue.Text = "";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 40);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(48, 23);
      this.label1.TabIndex = 16;
      this.label1.Text = "Text :";
      // 
      // TextActive
      // 
      this.TextActive.Location = new System.Drawing.Point(0, 8);
      this.TextActive.Name = "TextActive";
      this.TextActive.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.TextActive.Size = new System.Drawing.Size(92, 24);
      this.TextActive.TabIndex = 15;
      this.TextActive.Text = "Object active";
      // 
      // TextEdit
      // 
      this.AcceptButton = this.TextOK;
      this.AutoScale = false;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.TextCancel;
      this.ClientSize = new System.Drawing.Size(200, 141);
      this.Controls.Add(this.TextOK);
      this.Controls.Add(this.TextCancel);
      this.Controls.Add(this.TextValue);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.TextActive);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TextEdit";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "TextEdit";
      this.Load += new System.EventHandler(this.TextEdit_Load);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Only Active and Text are overwritten; every other field is sent with whatever CU.ObjectData
    /// holds at this point, normally what the constructor loaded.
    /// </summary>
    private void TextOK_Click(object sender, System.EventArgs e)
    {
      CU.ObjectData.Active = TextActive.Checked;
      CU.ObjectData.Text = TextValue.Text;
      CU_Device_p.SetObjectData(0,ObjectNumber);
    }

    private void TextEdit_Load(object sender, System.EventArgs e)
    {
    
    }

  
  }
}
