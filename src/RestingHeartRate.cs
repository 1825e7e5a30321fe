/*
 * A fixed-size dialog with one number box running from 0 to 250 and an OK button that closes it
 * with DialogResult.OK; Enter presses OK as well. RestingHR reads and writes the box as whole
 * beats per minute.
 */
using System;
using System.Windows.Forms;

namespace GarminEfficiency {

    /// <summary>
    /// Dialog that asks the user for the resting heart rate, in beats per minute.
    /// </summary>
    public class RestingHeartRate : Form {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown RestingHRNumericUpDown;
        private System.Windows.Forms.Button OKButton;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.RestingHRNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OKButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.RestingHRNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Resting Heart Rate (beats/minute)";
            // 
            // RestingHRNumericUpDown
            // 
            this.RestingHRNumericUpDown.Location = new System.Drawing.Point(190, 13);
            this.RestingHRNumericUpDown.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.RestingHRNumericUpDown.Name = "RestingHRNumericUpDown";
            this.RestingHRNumericUpDown.Size = new System.Drawing.Size(50, 20);
            this.RestingHRNumericUpDown.TabIndex = 1;
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(165, 45);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // RestingHeartRate
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 80);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.RestingHRNumericUpDown);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RestingHeartRate";
            this.Text = "Resting Heart Rate";
            ((System.ComponentModel.ISupportInitialize)(this.RestingHRNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public RestingHeartRate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The resting heart rate shown in, and entered into, the dialog.
        /// </summary>
        public int RestingHR {
            get { return (int)RestingHRNumericUpDown.Value; }
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside 0 to 250, so
            // callers must keep to that range.
            set { RestingHRNumericUpDown.Value = value; }
        }
    }
}
