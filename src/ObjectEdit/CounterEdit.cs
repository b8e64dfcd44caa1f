/*
 * Dialog for viewing and changing one counter object held by a CU device. The constructor has the
 * device load the object into the static CU.ObjectData buffer and copies its fields into the
 * controls. OK parses the text boxes, writes every field back into that same buffer, then asks the
 * device to store it. The buffer is shared, so the load must come before reading it and all fields
 * must be written before SetObjectData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devices;
namespace ObjectEdit
{
  /// <summary>
  /// Summary description for counterEdit.
  /// </summary>
  public class CounterEdit : System.Windows.Forms.Form
  {
    private System.Windows.Forms.GroupBox DirectionBox;
    private System.Windows.Forms.CheckBox ActiveBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox CounterValue;
    private System.Windows.Forms.TextBox CounterMax;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox CounterMin;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox CounterDigits;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox CounterRepeats;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.RadioButton CounterUp;
    private System.Windows.Forms.RadioButton CounterDown;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton CounterZeros;
    private System.Windows.Forms.RadioButton CounterBlanks;
    private System.Windows.Forms.Button CounterCancel;
    private System.Windows.Forms.Button CounterOK;
    private string s;
    /// <summary>
    /// Kept so the OK handler can write back to the same device the data came from.
    /// </summary>
    private Devices.CU CU_Device_p;
    /// <summary>
    /// Index given to both GetObjectData and SetObjectData, so the edit returns to the object it
    /// was read from.
    /// </summary>
    private int ObjectNumber;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public CounterEdit(int Index, Devices.CU CU_Device)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      ObjectNumber = Index;
      CU_Device_p = CU_Device;

      // Fills the static CU.ObjectData; the reads below come from that buffer, not from the return
      // value.
      CU_Device.GetObjectData(1,ObjectNumber);

      if (CU.ObjectData.Active == true)
        ActiveBox.Checked = true;
      else
        ActiveBox.Checked = false;

      CounterDigits.Text = CU.ObjectData.Decimals.ToString();
      CounterValue.Text = CU.ObjectData.Count.ToString();
      // Direction true selects Up, false selects Down; the OK handler maps the radio buttons back
      // the same way.
      if (CU.ObjectData.Direction == true)
      {
        CounterUp.Checked = true;
        CounterDown.Checked = false;
      }
      else
      {
        CounterUp.Checked = false;
        CounterDown.Checked = true;
      }
      // Leadin true selects Blanks, false selects Zeros.
      if (CU.ObjectData.Leadin == true)
      {
        CounterBlanks.Checked = true;
        CounterZeros.Checked = false;
      }
      else
      {
        CounterBlanks.Checked = false;
        CounterZeros.Checked = true;
      }
      CounterMax.Text = CU.ObjectData.Max.ToString();
      CounterMin.Text = CU.ObjectData.Min.ToString();
      CounterRepeats.Text = CU.ObjectData.Repeat.ToString();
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
      this.ActiveBox = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.CounterValue = new System.Windows.Forms.TextBox();
      this.CounterMax = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.CounterMin = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.CounterDigits = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.CounterRepeats = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.DirectionBox = new System.Windows.Forms.GroupBox();
      this.CounterDown = new System.Windows.Forms.RadioButton();
      this.CounterUp = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.CounterZeros = new System.Windows.Forms.RadioButton();
      this.CounterBlanks = new System.Windows.Forms.RadioButton();
      this.CounterCancel = new System.Windows.Forms.Button();
      this.CounterOK = new System.Windows.Forms.Button();
      this.DirectionBox.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // ActiveBox
      // 
      this.ActiveBox.Location = new System.Drawing.Point(0, 8);
      this.ActiveBox.Name = "ActiveBox";
      this.ActiveBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.ActiveBox.Size = new System.Drawing.Size(92, 24);
      this.ActiveBox.TabIndex = 0;
      this.ActiveBox.Text = "Object active";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(9, 40);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(48, 23);
      this.label1.TabIndex = 1;
      this.label1.Text = "Value :";
      // 
      // CounterValue
      // 
      this.CounterValue.Location = new System.Drawing.Point(56, 40);
      this.CounterValue.Name = "CounterValue";
      this.CounterValue.Size = new System.Drawing.Size(56, 20);
      this.CounterValue.TabIndex = 2;
      this.CounterValue.Text = "";
      // 
      // CounterMax
      // 
      this.CounterMax.Location = new System.Drawing.Point(56, 64);
      this.CounterMax.Name = "CounterMax";
      this.CounterMax.Size = new System.Drawing.Size(56, 20);
      this.CounterMax.TabIndex = 4;
      this.CounterMax.Text = "";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 64);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(48, 23);
      this.label2.TabIndex = 3;
      this.label2.Text = "Max :";
      // 
      // CounterMin
      // 
      this.CounterMin.Location = new System.Drawing.Point(56, 88);
      this.CounterMin.Name = "CounterMin";
      this.CounterMin.Size = new System.Drawing.Size(56, 20);
      this.CounterMin.TabIndex = 6;
      this.CounterMin.Text = "";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 88);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(48, 23);
      this.label3.TabIndex = 5;
      this.label3.Text = "Min :";
      // 
      // CounterDigits
      // 
      this.CounterDigits.Location = new System.Drawing.Point(56, 112);
      this.CounterDigits.Name = "CounterDigits";
      this.CounterDigits.Size = new System.Drawing.Size(56, 20);
      this.CounterDigits.TabIndex = 8;
      this.CounterDigits.Text = "";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(8, 112);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(48, 23);
      this.label4.TabIndex = 7;
      this.label4.Text = "Digits :";
      // 
      // CounterRepeats
      // 
      this.CounterRepeats.Location = new System.Drawing.Point(56, 136);
      this.CounterRepeats.Name = "CounterRepeats";
      this.CounterRepeats.Size = new System.Drawing.Size(56, 20);
      this.CounterRepeats.TabIndex = 10;
      this.CounterRepeats.Text = "";
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(8, 136);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(56, 23);
      this.label5.TabIndex = 9;
      this.label5.Text = "Repeats:";
      // 
      // DirectionBox
      // 
      this.DirectionBox.Controls.Add(this.CounterDown);
      this.DirectionBox.Controls.Add(this.CounterUp);
      this.DirectionBox.Location = new System.Drawing.Point(128, 8);
      this.DirectionBox.Name = "DirectionBox";
      this.DirectionBox.Size = new System.Drawing.Size(72, 72);
      this.DirectionBox.TabIndex = 11;
      this.DirectionBox.TabStop = false;
      this.DirectionBox.Text = "Direction";
      // 
      // CounterDown
      // 
      this.CounterDown.Location = new System.Drawing.Point(8, 40);
      this.CounterDown.Name = "CounterDown";
      this.CounterDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.CounterDown.Size = new System.Drawing.Size(56, 24);
      this.CounterDown.TabIndex = 1;
      this.CounterDown.Text = "Down";
      // 
      // CounterUp
      // 
      this.CounterUp.Location = new System.Drawing.Point(8, 16);
      this.CounterUp.Name = "CounterUp";
      this.CounterUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.CounterUp.Size = new System.Drawing.Size(48, 24);
      this.CounterUp.TabIndex = 0;
      this.CounterUp.Text = "Up";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.CounterZeros);
      this.groupBox2.Controls.Add(this.CounterBlanks);
      this.groupBox2.Location = new System.Drawing.Point(128, 96);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(72, 72);
      this.groupBox2.TabIndex = 12;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Lead in";
      // 
      // CounterZeros
      // 
      this.CounterZeros.Location = new System.Drawing.Point(8, 40);
      this.CounterZeros.Name = "CounterZeros";
      this.CounterZeros.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.CounterZeros.Size = new System.Drawing.Size(56, 24);
      this.CounterZeros.TabIndex = 1;
      this.CounterZeros.Text = "Zeros";
      // 
      // CounterBlanks
      // 
      this.CounterBlanks.Location = new System.Drawing.Point(8, 16);
      this.CounterBlanks.Name = "CounterBlanks";
      this.CounterBlanks.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.CounterBlanks.Size = new System.Drawing.Size(56, 24);
      this.CounterBlanks.TabIndex = 0;
      this.CounterBlanks.Text = "Blanks";
      // 
      // CounterCancel
      // 
      this.CounterCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CounterCancel.Location = new System.Drawing.Point(8, 184);
      this.CounterCancel.Name = "CounterCancel";
      this.CounterCancel.TabIndex = 13;
      this.CounterCancel.Text = "Cancel";
      // 
      // CounterOK
      // 
      this.CounterOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.CounterOK.Location = new System.Drawing.Point(112, 184);
      this.CounterOK.Name = "CounterOK";
      this.CounterOK.TabIndex = 14;
      this.CounterOK.Text = "OK";
      this.CounterOK.Click += new System.EventHandler(this.CounterOK_Click);
      // 
      // CounterEdit
      // 
      this.AcceptButton = this.CounterOK;
      this.AutoScale = false;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.CounterCancel;
      this.ClientSize = new System.Drawing.Size(200, 213);
      this.Controls.Add(this.CounterOK);
      this.Controls.Add(this.CounterCancel);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.DirectionBox);
      this.Controls.Add(this.CounterRepeats);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.CounterDigits);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.CounterMin);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.CounterMax);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.CounterValue);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.ActiveBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CounterEdit";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "CounterEdit";
      this.DirectionBox.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void CounterOK_Click(object sender, System.EventArgs e)
    {
      // Convert.ToInt32 throws FormatException on empty or non-numeric text such as "12a", and
      // OverflowException beyond the Int32 range, for example 3000000000. Every field is converted
      // before the shared buffer changes, so such text is reported and leaves it and the device as
      // they were.
      int count, max, min, decimals, repeat;
      try
      {
        count = Convert.ToInt32(CounterValue.Text);
        max = Convert.ToInt32(CounterMax.Text);
        min = Convert.ToInt32(CounterMin.Text);
        decimals = Convert.ToInt32(CounterDigits.Text);
        repeat = Convert.ToInt32(CounterRepeats.Text);
      }
      catch (Exception ex) when (ex is FormatException || ex is OverflowException)
      {
        MessageBox.Show(ex.Message, "Counter error");
        return;
      }
      // Reached only after all five numbers parsed, so the shared buffer is never half updated.
      CU.ObjectData.Active = ActiveBox.Checked;
      if (CounterUp.Checked == true)
        CU.ObjectData.Direction = true;
      else
        CU.ObjectData.Direction = false;
      if (CounterBlanks.Checked == true)
        CU.ObjectData.Leadin = true;
      else
        CU.ObjectData.Leadin = false;
      CU.ObjectData.Count = count;
      CU.ObjectData.Max = max;
      CU.ObjectData.Min = min;
      CU.ObjectData.Decimals = decimals;
      CU.ObjectData.Repeat = repeat;
      // Sends the whole CU.ObjectData buffer, with the same first argument 1 used when it was
      // loaded.
      CU_Device_p.SetObjectData(1,ObjectNumber);
    }
  }
}
