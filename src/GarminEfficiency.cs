/*
 * Loads TCX activity files, works out running efficiency for each run and each lap, lists them in
 * a tree and plots the selected one. At start-up it asks for a resting heart rate if none is
 * saved. It then scans the device folder under the user's application data, or loads the single
 * file given on the command line, wrapping each file in an EfficiencyTCX held in the parallel
 * lists files and shortnames, from which DisplayFiles rebuilds the tree. Selecting a node, or
 * changing any display option, calls RefreshGraphs, which picks the run or lap segment and passes
 * it to DrawPoints to build and plot the raw, distance-averaged, smoothed and gradient-adjusted
 * series. The option controls are bound to the application settings, which are saved when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NPlot;
using NPlot.Windows;

namespace GarminEfficiency {

    /// <summary>
    /// This application reads Garmin TCX files containing heart rate, GPS and footpod data
    /// and calculates efficiencies and displays them.
    /// </summary>
    public class GarminEfficiency : Form {
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restingHeartRateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onlineHelpToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private NPlot.Windows.PlotSurface2D plotSurface2D1;
        private System.Windows.Forms.CheckBox SmoothedFootpodCheckBox;
        private System.Windows.Forms.CheckBox SmoothedGPSCheckBox;
        private System.Windows.Forms.CheckBox RawFPCheckBox;
        private System.Windows.Forms.CheckBox RawGPSCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown SamplesNumericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown AverageNumericUpDown;
        private System.Windows.Forms.CheckBox AveragedFPCheckBox;
        private System.Windows.Forms.CheckBox AveragedGPSCheckBox;
        private System.Windows.Forms.CheckBox KmCheckBox;
        private System.Windows.Forms.CheckBox DebugCheckBox;
        private System.Windows.Forms.CheckBox PostPauseCheckBox;
        private System.Windows.Forms.CheckBox AlignCheckBox;
        private System.Windows.Forms.NumericUpDown PostPauseNumericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox GradientGPSCheckBox;
        private System.Windows.Forms.CheckBox ElevationCheckBox;
        private System.Windows.Forms.NumericUpDown GradientAvgNumericUpDown;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox GradientFPCheckBox;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown IgnoreGreaterNumericUpDown;
        private System.Windows.Forms.NumericUpDown IgnoreLessNumericUpDown;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Container that owns toolTip1, so the tooltip is disposed along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container as well as the form, and only on an explicit dispose,
        /// not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout. Each option control is bound two-way to an application setting and
        /// also has a change handler that redraws. The ranges are: Samples 2 to 32, Average 50 to
        /// 3200 metres in steps of 100, post-pause window 10 to 180 seconds with a default of 60,
        /// and ignore bounds 0 to 1000 and 10 to 1000. GradientAvg has a minimum of 10 and keeps
        /// the control's default maximum of 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GarminEfficiency));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restingHeartRateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.PostPauseNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.DebugCheckBox = new System.Windows.Forms.CheckBox();
            this.plotSurface2D1 = new NPlot.Windows.PlotSurface2D();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.RawGPSCheckBox = new System.Windows.Forms.CheckBox();
            this.RawFPCheckBox = new System.Windows.Forms.CheckBox();
            this.AveragedGPSCheckBox = new System.Windows.Forms.CheckBox();
            this.AveragedFPCheckBox = new System.Windows.Forms.CheckBox();
            this.AverageNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SamplesNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.SmoothedFootpodCheckBox = new System.Windows.Forms.CheckBox();
            this.SmoothedGPSCheckBox = new System.Windows.Forms.CheckBox();
            this.GradientGPSCheckBox = new System.Windows.Forms.CheckBox();
            this.GradientFPCheckBox = new System.Windows.Forms.CheckBox();
            this.GradientAvgNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ElevationCheckBox = new System.Windows.Forms.CheckBox();
            this.PostPauseCheckBox = new System.Windows.Forms.CheckBox();
            this.IgnoreGreaterNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.IgnoreLessNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.AlignCheckBox = new System.Windows.Forms.CheckBox();
            this.KmCheckBox = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PostPauseNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AverageNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SamplesNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GradientAvgNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IgnoreGreaterNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IgnoreLessNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1115, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restingHeartRateToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // restingHeartRateToolStripMenuItem
            // 
            this.restingHeartRateToolStripMenuItem.Name = "restingHeartRateToolStripMenuItem";
            this.restingHeartRateToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.restingHeartRateToolStripMenuItem.Text = "Resting Heart Rate...";
            this.restingHeartRateToolStripMenuItem.Click += new System.EventHandler(this.restingHeartRateToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineHelpToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // onlineHelpToolStripMenuItem
            // 
            this.onlineHelpToolStripMenuItem.Name = "onlineHelpToolStripMenuItem";
            this.onlineHelpToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.onlineHelpToolStripMenuItem.Text = "Online Help...";
            this.onlineHelpToolStripMenuItem.Click += new System.EventHandler(this.onlineHelpToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox6);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox5);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox4);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.AlignCheckBox);
            this.splitContainer1.Panel2.Controls.Add(this.DebugCheckBox);
            this.splitContainer1.Panel2.Controls.Add(this.KmCheckBox);
            this.splitContainer1.Panel2.Controls.Add(this.plotSurface2D1);
            this.splitContainer1.Size = new System.Drawing.Size(1115, 639);
            this.splitContainer1.SplitterDistance = 538;
            this.splitContainer1.TabIndex = 1;
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(535, 636);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.RawGPSCheckBox);
            this.groupBox6.Controls.Add(this.RawFPCheckBox);
            this.groupBox6.Location = new System.Drawing.Point(13, 35);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(134, 57);
            this.groupBox6.TabIndex = 29;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Raw Data";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.AveragedGPSCheckBox);
            this.groupBox5.Controls.Add(this.AveragedFPCheckBox);
            this.groupBox5.Controls.Add(this.AverageNumericUpDown);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Location = new System.Drawing.Point(14, 91);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(380, 56);
            this.groupBox5.TabIndex = 28;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Averaged Data";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(192, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Average (meters)";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.SamplesNumericUpDown);
            this.groupBox4.Controls.Add(this.SmoothedFootpodCheckBox);
            this.groupBox4.Controls.Add(this.SmoothedGPSCheckBox);
            this.groupBox4.Location = new System.Drawing.Point(14, 148);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(380, 54);
            this.groupBox4.TabIndex = 27;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Smoothed";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(192, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Samples";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.GradientGPSCheckBox);
            this.groupBox3.Controls.Add(this.GradientFPCheckBox);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.GradientAvgNumericUpDown);
            this.groupBox3.Controls.Add(this.ElevationCheckBox);
            this.groupBox3.Location = new System.Drawing.Point(13, 203);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(381, 54);
            this.groupBox3.TabIndex = 26;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Gradient Adjust";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(194, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 13);
            this.label4.TabIndex = 21;
            this.label4.Text = "Gradient Avg (m)";
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.PostPauseCheckBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.PostPauseNumericUpDown);
            this.groupBox2.Location = new System.Drawing.Point(308, 35);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(176, 57);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Post Pause";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Post Pause Window";
            // 
            // PostPauseNumericUpDown
            // 
            this.PostPauseNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.PostPauseNumericUpDown.Location = new System.Drawing.Point(112, 31);
            this.PostPauseNumericUpDown.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.PostPauseNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.PostPauseNumericUpDown.Name = "PostPauseNumericUpDown";
            this.PostPauseNumericUpDown.Size = new System.Drawing.Size(47, 20);
            this.PostPauseNumericUpDown.TabIndex = 18;
            this.toolTip1.SetToolTip(this.PostPauseNumericUpDown, "This is the number of seconds to ignore, \r\nwhen \'ignore post pause data\' is selected.");
            this.PostPauseNumericUpDown.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.PostPauseNumericUpDown.ValueChanged += new System.EventHandler(this.PostPauseNumericUpDown_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.IgnoreGreaterNumericUpDown);
            this.groupBox1.Controls.Add(this.IgnoreLessNumericUpDown);
            this.groupBox1.Location = new System.Drawing.Point(153, 35);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(140, 57);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Ignore Values";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 37);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 13);
            this.label6.TabIndex = 27;
            this.label6.Text = "Greater Than";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 26;
            this.label5.Text = "Less than";
            // 
            // DebugCheckBox
            // 
            this.DebugCheckBox.AutoSize = true;
            this.DebugCheckBox.Location = new System.Drawing.Point(473, 12);
            this.DebugCheckBox.Name = "DebugCheckBox";
            this.DebugCheckBox.Size = new System.Drawing.Size(58, 17);
            this.DebugCheckBox.TabIndex = 14;
            this.DebugCheckBox.Text = "Debug";
            this.DebugCheckBox.UseVisualStyleBackColor = true;
            this.DebugCheckBox.Visible = false;
            this.DebugCheckBox.CheckedChanged += new System.EventHandler(this.DebugCheckBox_CheckedChanged);
            // 
            // plotSurface2D1
            // 
            this.plotSurface2D1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plotSurface2D1.AutoScaleAutoGeneratedAxes = false;
            this.plotSurface2D1.AutoScaleTitle = false;
            this.plotSurface2D1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.plotSurface2D1.DateTimeToolTip = false;
            this.plotSurface2D1.Legend = null;
            this.plotSurface2D1.LegendZOrder = -1;
            this.plotSurface2D1.Location = new System.Drawing.Point(3, 263);
            this.plotSurface2D1.Name = "plotSurface2D1";
            this.plotSurface2D1.RightMenu = null;
            this.plotSurface2D1.ShowCoordinates = true;
            this.plotSurface2D1.Size = new System.Drawing.Size(567, 373);
            this.plotSurface2D1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            this.plotSurface2D1.TabIndex = 0;
            this.plotSurface2D1.Text = "plotSurface2D1";
            this.plotSurface2D1.Title = "";
            this.plotSurface2D1.TitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.plotSurface2D1.XAxis1 = null;
            this.plotSurface2D1.XAxis2 = null;
            this.plotSurface2D1.YAxis1 = null;
            this.plotSurface2D1.YAxis2 = null;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "*.TCX";
            this.openFileDialog1.Filter = "Garmin TCX Files|*.tcx";
            // 
            // RawGPSCheckBox
            // 
            this.RawGPSCheckBox.AutoSize = true;
            this.RawGPSCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.RawGPS;
            this.RawGPSCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "RawGPS", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.RawGPSCheckBox.ForeColor = System.Drawing.Color.LightBlue;
            this.RawGPSCheckBox.Location = new System.Drawing.Point(6, 16);
            this.RawGPSCheckBox.Name = "RawGPSCheckBox";
            this.RawGPSCheckBox.Size = new System.Drawing.Size(103, 17);
            this.RawGPSCheckBox.TabIndex = 3;
            this.RawGPSCheckBox.Text = "Show Raw GPS";
            this.toolTip1.SetToolTip(this.RawGPSCheckBox, "The raw GPS data will be rather noisy and confusing,\r\nand the option is included primarily for troubleshooting.");
            this.RawGPSCheckBox.UseVisualStyleBackColor = true;
            this.RawGPSCheckBox.CheckedChanged += new System.EventHandler(this.RawGPSCheckBox_CheckedChanged);
            // 
            // RawFPCheckBox
            // 
            this.RawFPCheckBox.AutoSize = true;
            this.RawFPCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.RawFP;
            this.RawFPCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "RawFP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.RawFPCheckBox.ForeColor = System.Drawing.Color.Pink;
            this.RawFPCheckBox.Location = new System.Drawing.Point(6, 33);
            this.RawFPCheckBox.Name = "RawFPCheckBox";
            this.RawFPCheckBox.Size = new System.Drawing.Size(120, 17);
            this.RawFPCheckBox.TabIndex = 4;
            this.RawFPCheckBox.Text = "Show Raw Footpod";
            this.toolTip1.SetToolTip(this.RawFPCheckBox, "The raw Footpod data will be rather noisy and confusing,\r\nand the option is included primarily for troubleshooting.\r\n");
            this.RawFPCheckBox.UseVisualStyleBackColor = true;
            this.RawFPCheckBox.CheckedChanged += new System.EventHandler(this.RawFPCheckBox_CheckedChanged);
            // 
            // AveragedGPSCheckBox
            // 
            this.AveragedGPSCheckBox.AutoSize = true;
            this.AveragedGPSCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.AverageGPS;
            this.AveragedGPSCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "AverageGPS", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AveragedGPSCheckBox.ForeColor = System.Drawing.Color.DarkBlue;
            this.AveragedGPSCheckBox.Location = new System.Drawing.Point(6, 16);
            this.AveragedGPSCheckBox.Name = "AveragedGPSCheckBox";
            this.AveragedGPSCheckBox.Size = new System.Drawing.Size(127, 17);
            this.AveragedGPSCheckBox.TabIndex = 9;
            this.AveragedGPSCheckBox.Text = "Show Averaged GPS";
            this.toolTip1.SetToolTip(this.AveragedGPSCheckBox, "Checking this box will show efficiency values based on GPS data \r\nthat has been averaged, rather than the raw data.");
            this.AveragedGPSCheckBox.UseVisualStyleBackColor = true;
            this.AveragedGPSCheckBox.CheckedChanged += new System.EventHandler(this.AveragedGPSCheckBox_CheckedChanged);
            // 
            // AveragedFPCheckBox
            // 
            this.AveragedFPCheckBox.AutoSize = true;
            this.AveragedFPCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.AverageFP;
            this.AveragedFPCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "AverageFP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AveragedFPCheckBox.ForeColor = System.Drawing.Color.DarkRed;
            this.AveragedFPCheckBox.Location = new System.Drawing.Point(6, 33);
            this.AveragedFPCheckBox.Name = "AveragedFPCheckBox";
            this.AveragedFPCheckBox.Size = new System.Drawing.Size(144, 17);
            this.AveragedFPCheckBox.TabIndex = 10;
            this.AveragedFPCheckBox.Text = "Show Averaged Footpod";
            this.toolTip1.SetToolTip(this.AveragedFPCheckBox, "Checking this box will show efficiency values based on GPS data \r\nthat has been averaged, rather than the raw data.\r\n");
            this.AveragedFPCheckBox.UseVisualStyleBackColor = true;
            this.AveragedFPCheckBox.CheckedChanged += new System.EventHandler(this.AveragedFPCheckBox_CheckedChanged);
            // 
            // AverageNumericUpDown
            // 
            this.AverageNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::GarminEfficiency.Properties.Settings.Default, "Avg", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AverageNumericUpDown.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.AverageNumericUpDown.Location = new System.Drawing.Point(285, 18);
            this.AverageNumericUpDown.Maximum = new decimal(new int[] {
            3200,
            0,
            0,
            0});
            this.AverageNumericUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.AverageNumericUpDown.Name = "AverageNumericUpDown";
            this.AverageNumericUpDown.Size = new System.Drawing.Size(46, 20);
            this.AverageNumericUpDown.TabIndex = 11;
            this.toolTip1.SetToolTip(this.AverageNumericUpDown, "This is the distance in meters over which averaging occurs.");
            this.AverageNumericUpDown.Value = global::GarminEfficiency.Properties.Settings.Default.Avg;
            this.AverageNumericUpDown.ValueChanged += new System.EventHandler(this.AverageNumericUpDown_ValueChanged);
            // 
            // SamplesNumericUpDown
            // 
            this.SamplesNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::GarminEfficiency.Properties.Settings.Default, "Samples", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.SamplesNumericUpDown.Location = new System.Drawing.Point(285, 9);
            this.SamplesNumericUpDown.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.SamplesNumericUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.SamplesNumericUpDown.Name = "SamplesNumericUpDown";
            this.SamplesNumericUpDown.Size = new System.Drawing.Size(46, 20);
            this.SamplesNumericUpDown.TabIndex = 7;
            this.toolTip1.SetToolTip(this.SamplesNumericUpDown, "This is the number of samples of averaged data that are smoothed. ");
            this.SamplesNumericUpDown.Value = global::GarminEfficiency.Properties.Settings.Default.Samples;
            this.SamplesNumericUpDown.ValueChanged += new System.EventHandler(this.SamplesNumericUpDown_ValueChanged);
            // 
            // SmoothedFootpodCheckBox
            // 
            this.SmoothedFootpodCheckBox.AutoSize = true;
            this.SmoothedFootpodCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.SmoothFP;
            this.SmoothedFootpodCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SmoothedFootpodCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "SmoothFP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.SmoothedFootpodCheckBox.ForeColor = System.Drawing.Color.Red;
            this.SmoothedFootpodCheckBox.Location = new System.Drawing.Point(7, 31);
            this.SmoothedFootpodCheckBox.Name = "SmoothedFootpodCheckBox";
            this.SmoothedFootpodCheckBox.Size = new System.Drawing.Size(189, 17);
            this.SmoothedFootpodCheckBox.TabIndex = 6;
            this.SmoothedFootpodCheckBox.Text = "Show Smoothed Average Footpod";
            this.toolTip1.SetToolTip(this.SmoothedFootpodCheckBox, "When selected this will show the efficiency values based on a \r\nsmoothing of the average footpod data.\r\n");
            this.SmoothedFootpodCheckBox.UseVisualStyleBackColor = true;
            this.SmoothedFootpodCheckBox.CheckedChanged += new System.EventHandler(this.SmoothedFootpodCheckBox_CheckedChanged);
            // 
            // SmoothedGPSCheckBox
            // 
            this.SmoothedGPSCheckBox.AutoSize = true;
            this.SmoothedGPSCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.SmoothGPS;
            this.SmoothedGPSCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SmoothedGPSCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "SmoothGPS", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.SmoothedGPSCheckBox.ForeColor = System.Drawing.Color.Blue;
            this.SmoothedGPSCheckBox.Location = new System.Drawing.Point(7, 14);
            this.SmoothedGPSCheckBox.Name = "SmoothedGPSCheckBox";
            this.SmoothedGPSCheckBox.Size = new System.Drawing.Size(172, 17);
            this.SmoothedGPSCheckBox.TabIndex = 5;
            this.SmoothedGPSCheckBox.Text = "Show Smoothed Average GPS";
            this.toolTip1.SetToolTip(this.SmoothedGPSCheckBox, "When selected this will show the efficiency values based on a \r\nsmoothing of the average GPS data.");
            this.SmoothedGPSCheckBox.UseVisualStyleBackColor = true;
            this.SmoothedGPSCheckBox.CheckedChanged += new System.EventHandler(this.SmoothedGPSCheckBox_CheckedChanged);
            // 
            // GradientGPSCheckBox
            // 
            this.GradientGPSCheckBox.AutoSize = true;
            this.GradientGPSCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.GradientAdjust;
            this.GradientGPSCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "GradientAdjust", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.GradientGPSCheckBox.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.GradientGPSCheckBox.Location = new System.Drawing.Point(6, 13);
            this.GradientGPSCheckBox.Name = "GradientGPSCheckBox";
            this.GradientGPSCheckBox.Size = new System.Drawing.Size(153, 17);
            this.GradientGPSCheckBox.TabIndex = 19;
            this.GradientGPSCheckBox.Text = "Show Gradient Adjust GPS";
            this.toolTip1.SetToolTip(this.GradientGPSCheckBox, resources.GetString("GradientGPSCheckBox.ToolTip"));
            this.GradientGPSCheckBox.UseVisualStyleBackColor = true;
            this.GradientGPSCheckBox.CheckedChanged += new System.EventHandler(this.GradientGPSCheckBox_CheckedChanged);
            // 
            // GradientFPCheckBox
            // 
            this.GradientFPCheckBox.AutoSize = true;
            this.GradientFPCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.GradientAdjustFP;
            this.GradientFPCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "GradientAdjustFP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.GradientFPCheckBox.ForeColor = System.Drawing.Color.Coral;
            this.GradientFPCheckBox.Location = new System.Drawing.Point(6, 31);
            this.GradientFPCheckBox.Name = "GradientFPCheckBox";
            this.GradientFPCheckBox.Size = new System.Drawing.Size(170, 17);
            this.GradientFPCheckBox.TabIndex = 23;
            this.GradientFPCheckBox.Text = "Show Gradient Adjust Footpod";
            this.toolTip1.SetToolTip(this.GradientFPCheckBox, resources.GetString("GradientFPCheckBox.ToolTip"));
            this.GradientFPCheckBox.UseVisualStyleBackColor = true;
            this.GradientFPCheckBox.CheckedChanged += new System.EventHandler(this.GradientFPCheckBox_CheckedChanged);
            // 
            // GradientAvgNumericUpDown
            // 
            this.GradientAvgNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::GarminEfficiency.Properties.Settings.Default, "GradientAvg", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.GradientAvgNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.GradientAvgNumericUpDown.Location = new System.Drawing.Point(286, 10);
            this.GradientAvgNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.GradientAvgNumericUpDown.Name = "GradientAvgNumericUpDown";
            this.GradientAvgNumericUpDown.Size = new System.Drawing.Size(46, 20);
            this.GradientAvgNumericUpDown.TabIndex = 22;
            this.toolTip1.SetToolTip(this.GradientAvgNumericUpDown, "The elevation adjustment smooths the data over this horizontal distance. ");
            this.GradientAvgNumericUpDown.Value = global::GarminEfficiency.Properties.Settings.Default.GradientAvg;
            this.GradientAvgNumericUpDown.ValueChanged += new System.EventHandler(this.GradientAvgNumericUpDown_ValueChanged);
            // 
            // ElevationCheckBox
            // 
            this.ElevationCheckBox.AutoSize = true;
            this.ElevationCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.Elevation;
            this.ElevationCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "Elevation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ElevationCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ElevationCheckBox.Location = new System.Drawing.Point(196, 31);
            this.ElevationCheckBox.Name = "ElevationCheckBox";
            this.ElevationCheckBox.Size = new System.Drawing.Size(100, 17);
            this.ElevationCheckBox.TabIndex = 20;
            this.ElevationCheckBox.Text = "Show Elevation";
            this.toolTip1.SetToolTip(this.ElevationCheckBox, "Show the elevation profile above the efficiency data.");
            this.ElevationCheckBox.UseVisualStyleBackColor = true;
            this.ElevationCheckBox.CheckedChanged += new System.EventHandler(this.ElevationCheckBox_CheckedChanged);
            // 
            // PostPauseCheckBox
            // 
            this.PostPauseCheckBox.AutoSize = true;
            this.PostPauseCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.IgnorePostPauseData;
            this.PostPauseCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "IgnorePostPauseData", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.PostPauseCheckBox.Location = new System.Drawing.Point(6, 13);
            this.PostPauseCheckBox.Name = "PostPauseCheckBox";
            this.PostPauseCheckBox.Size = new System.Drawing.Size(139, 17);
            this.PostPauseCheckBox.TabIndex = 15;
            this.PostPauseCheckBox.Text = "Ignore Post Pause Data";
            this.toolTip1.SetToolTip(this.PostPauseCheckBox, resources.GetString("PostPauseCheckBox.ToolTip"));
            this.PostPauseCheckBox.UseVisualStyleBackColor = true;
            this.PostPauseCheckBox.CheckedChanged += new System.EventHandler(this.PostPauseCheckBox_CheckedChanged);
            // 
            // IgnoreGreaterNumericUpDown
            // 
            this.IgnoreGreaterNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::GarminEfficiency.Properties.Settings.Default, "IgnoreGreater", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.IgnoreGreaterNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.IgnoreGreaterNumericUpDown.Location = new System.Drawing.Point(81, 33);
            this.IgnoreGreaterNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.IgnoreGreaterNumericUpDown.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.IgnoreGreaterNumericUpDown.Name = "IgnoreGreaterNumericUpDown";
            this.IgnoreGreaterNumericUpDown.Size = new System.Drawing.Size(46, 20);
            this.IgnoreGreaterNumericUpDown.TabIndex = 25;
            this.toolTip1.SetToolTip(this.IgnoreGreaterNumericUpDown, resources.GetString("IgnoreGreaterNumericUpDown.ToolTip"));
            this.IgnoreGreaterNumericUpDown.Value = global::GarminEfficiency.Properties.Settings.Default.IgnoreGreater;
            this.IgnoreGreaterNumericUpDown.ValueChanged += new System.EventHandler(this.IgnoreGreaterNumericUpDown_ValueChanged);
            // 
            // IgnoreLessNumericUpDown
            // 
            this.IgnoreLessNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::GarminEfficiency.Properties.Settings.Default, "IgnoreLess", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.IgnoreLessNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.IgnoreLessNumericUpDown.Location = new System.Drawing.Point(81, 10);
            this.IgnoreLessNumericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.IgnoreLessNumericUpDown.Name = "IgnoreLessNumericUpDown";
            this.IgnoreLessNumericUpDown.Size = new System.Drawing.Size(46, 20);
            this.IgnoreLessNumericUpDown.TabIndex = 0;
            this.toolTip1.SetToolTip(this.IgnoreLessNumericUpDown, resources.GetString("IgnoreLessNumericUpDown.ToolTip"));
            this.IgnoreLessNumericUpDown.Value = global::GarminEfficiency.Properties.Settings.Default.IgnoreLess;
            this.IgnoreLessNumericUpDown.ValueChanged += new System.EventHandler(this.IgnoreLessNumericUpDown_ValueChanged);
            // 
            // AlignCheckBox
            // 
            this.AlignCheckBox.AutoSize = true;
            this.AlignCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.Align;
            this.AlignCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AlignCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "Align", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AlignCheckBox.Location = new System.Drawing.Point(19, 12);
            this.AlignCheckBox.Name = "AlignCheckBox";
            this.AlignCheckBox.Size = new System.Drawing.Size(137, 17);
            this.AlignCheckBox.TabIndex = 16;
            this.AlignCheckBox.Text = "Align GPS and Footpod";
            this.toolTip1.SetToolTip(this.AlignCheckBox, resources.GetString("AlignCheckBox.ToolTip"));
            this.AlignCheckBox.UseVisualStyleBackColor = true;
            this.AlignCheckBox.CheckedChanged += new System.EventHandler(this.AlignCheckBox_CheckedChanged);
            // 
            // KmCheckBox
            // 
            this.KmCheckBox.AutoSize = true;
            this.KmCheckBox.Checked = global::GarminEfficiency.Properties.Settings.Default.ShowKm;
            this.KmCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::GarminEfficiency.Properties.Settings.Default, "ShowKm", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.KmCheckBox.Location = new System.Drawing.Point(162, 12);
            this.KmCheckBox.Name = "KmCheckBox";
            this.KmCheckBox.Size = new System.Drawing.Size(71, 17);
            this.KmCheckBox.TabIndex = 13;
            this.KmCheckBox.Text = "Show Km";
            this.toolTip1.SetToolTip(this.KmCheckBox, "If selected distances will be shown in \r\nkilometers rather than miles.");
            this.KmCheckBox.UseVisualStyleBackColor = true;
            this.KmCheckBox.CheckedChanged += new System.EventHandler(this.KmCheckBox_CheckedChanged);
            // 
            // GarminEfficiency
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1115, 663);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "GarminEfficiency";
            this.Text = "Ralvotor.com Garmin Efficiency";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GarminEfficiency_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PostPauseNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AverageNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SamplesNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GradientAvgNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IgnoreGreaterNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IgnoreLessNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The resting heart rate is asked for before the window is built, so that dialog appears
        /// first. With no argument the device folders are scanned. One argument loads that file
        /// with an empty short name. More than one only shows the usage text. In all cases the tree
        /// is then built, and any exception goes to ReportError.
        /// </summary>
        public GarminEfficiency(String[] args) {
            try {
                if (Properties.Settings.Default.RestingHR == 0) AskForRHR();
                InitializeComponent();
                if (args.Length == 0) {
                    LookForFiles();
                } else if (args.Length > 1) {
                    System.Windows.Forms.MessageBox.Show("Usage: GarminFootpodCalibration [<file.tcx>] (too many parameters - did you forget to quote the filename?)");
                } else {
                    ProcessFile(args[0], "");
                }
                DisplayFiles();
            } catch (Exception ex) {
                ReportError(ex);
            }
        }

        /// <summary>
        /// Parallel lists: entry i of shortnames labels entry i of files. ProcessFile appends to
        /// both together, and DisplayFiles depends on their indexes staying matched.
        /// </summary>
        List<EfficiencyTCX> files = new List<EfficiencyTCX>();
        List<string> shortnames = new List<string>();

        /// <summary>
        /// If the device folder does not exist, nothing is loaded and the tree stays empty.
        /// </summary>
        private void LookForFiles()
        {
            string appData = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string garminDevice = appData + "\\GARMIN\\Devices";
            if (!Directory.Exists(garminDevice)) {
                // nothing to do but give up silently
                return;
            }
            DirectoryInfo start = new DirectoryInfo(garminDevice);
            LookForFiles(start);
        }

        /// <summary>
        /// Depth-first: every subfolder is searched before this folder's own .tcx files. Load order
        /// is therefore deepest folders first, and DisplayFiles shows that order reversed.
        /// </summary>
        private void LookForFiles(DirectoryInfo start)
        {
            foreach (DirectoryInfo direct in start.GetDirectories()) {
                LookForFiles(direct);
            }
            FileInfo[] files = start.GetFiles("*.tcx");
            foreach (FileInfo tcx in files) {
                ProcessFile(tcx.FullName, tcx.Name);
            }
        }

        /// <summary>
        /// Any file whose short name contains "userprofile", in any letter case, is skipped. A file
        /// given on the command line has an empty short name, so it is never skipped and its tree
        /// label starts with " - ". The resting heart rate is passed in at load time. Changing it
        /// later from the menu does not reprocess files already in the list. Loading the same file
        /// twice adds a second entry.
        /// </summary>
        private void ProcessFile(string filename, string shortname)
        {
            if (shortname.ToLower().Contains("userprofile")) return;
            EfficiencyTCX efficiencyTCX = new EfficiencyTCX();
            efficiencyTCX.ProcessFile(filename, shortname, Properties.Settings.Default.RestingHR);
            files.Add(efficiencyTCX);
            shortnames.Add(shortname);
        }

        /// <summary>
        /// Rebuilds the whole tree from the two lists, last loaded first. Each root node and each
        /// lap node carries the same EfficiencyTCX in its Tag. Lap nodes are added only when there
        /// are two or more laps. Their "Lap N - " text prefix is parsed back by
        /// GetSelectedEfficiencySegment, so that format must not change.
        /// </summary>
        private void DisplayFiles()
        {
            treeView1.Nodes.Clear();
            // order files newest first.
            for (int findex = files.Count-1; findex >=0; findex--) {
                EfficiencyTCX tcx = files[findex];
                string shortname = shortnames[findex];
                // add the root node
                TreeNode rootNode = new TreeNode();
                rootNode.Text = shortname +" - "+GetMessage(tcx);
                rootNode.Name = shortname;
                rootNode.Tag = tcx;
                treeView1.Nodes.Add(rootNode);

                // now add subnodes, if they are relevant.
                if (tcx.Efficiency.subEfficiency.Count > 1) {
                    // there is more than one subEfficiency, so add a subnode for each.
                    for (int index = 0; index < tcx.Efficiency.subEfficiency.Count; index++) {
                        TreeNode efficiencySegmentNode = new TreeNode();
                        efficiencySegmentNode.Text = "Lap " + (index + 1) + " - " + GetEfficiencyMessage(tcx.Efficiency.subEfficiency[index]);
                        efficiencySegmentNode.Tag = tcx;
                        rootNode.Nodes.Add(efficiencySegmentNode);
                    }
                } 
            }
        }

        /// <summary>
        /// Gets the display text to show in the tree node about this activity.
        /// </summary>
        private string GetMessage(EfficiencyTCX aEfficiencyTCX)
        {
            // Chooses the label in the same order RefreshGraphs checks a file: a load error first,
            // then missing heart-rate data, then the efficiency figures.
            if (!string.IsNullOrEmpty(aEfficiencyTCX.ErrorMessage)) {
                return aEfficiencyTCX.ErrorMessage;
            } else if (!aEfficiencyTCX.FoundHeartRateData) {
                return "No heart rate data found";
            
            } else {
            
            return GetEfficiencyMessage(aEfficiencyTCX.Efficiency);
            }
        }

        /// <summary>
        /// The first flag to Efficiency picks GPS (true) or footpod (false) distance, as everywhere
        /// in this file. The footpod figure is left out when it is exactly zero.
        /// </summary>
        private string GetEfficiencyMessage(EfficiencyTCX.EfficiencySegment efficiency)
        {
            string mesg = "Efficiency GPS " + efficiency.Efficiency(true,false);
            if (efficiency.Efficiency(false,false)!=0) mesg += ", Footpod " + efficiency.Efficiency(false,false);
            return mesg;
           
        }

        /// <summary>
        /// Passes the URL to Process.Start as the file name of a new process.
        /// </summary>
        public static void ShowInBrowser(string webURL)
        {
            //create a new process and set the file name to our URL argument
            Process p = new Process();
            p.StartInfo.FileName = webURL;
            // start the process
            p.Start();
        }

        /// <summary>
        /// Ask the user for a resting HR value, if we don't have one yet.
        /// </summary>
        private static void AskForRHR()
        {
            // Opens a modal dialog seeded with the current setting. Whatever value the dialog
            // holds when it closes is stored and saved at once.
            RestingHeartRate rhrForm = new RestingHeartRate();
            rhrForm.RestingHR = Properties.Settings.Default.RestingHR;
            rhrForm.ShowDialog();
            Properties.Settings.Default.RestingHR = rhrForm.RestingHR;
            Properties.Settings.Default.Save();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same load path as at start-up: the new file is appended and the whole tree is
            // rebuilt.
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                try {
                    ProcessFile(openFileDialog1.FileName, new FileInfo(openFileDialog1.FileName).Name);
                    DisplayFiles();
                } catch (Exception ex) {
                    ReportError(ex);
                }
            }
        }

        /// <summary>
        /// The message includes the full exception text with its stack trace. It is put on the
        /// clipboard before the box is shown, so the user can paste it as the message says.
        /// </summary>
        private static void ReportError(Exception ex)
        {
            string mesg = "I'm Sorry, but a problem occured. Please send the details of this message to support@efficiency.example (use ^v to paste this message)\r\n\r\n" + ex;
            System.Windows.Forms.Clipboard.SetText(mesg);
            System.Windows.Forms.MessageBox.Show(mesg,"Oops", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        
        }

        private void onlineHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowInBrowser("http://efficiency.example/wiki/Running_Efficiency_Calculator");
        }

        private void restingHeartRateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AskForRHR();
        }

        /// <summary>
        /// Keeps the display options, which the controls write to the settings, for the next start.
        /// </summary>
        private void GarminEfficiency_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the settings that the bound controls have been updating during the session.
            Properties.Settings.Default.Save();
        }

        #region GUI
        /// <summary>
        /// Node last painted red as the selection, kept so the next refresh can paint it back to
        /// black.
        /// </summary>
        private TreeNode LastHighlighted = null;
  
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            RefreshGraphs();
        }

        /// <summary>
        /// Show the relevant chart of distance covered with GPS and Footpod for the current run.
        /// </summary>
        private void RefreshGraphs()
        {
            // The previous highlight is reset first, so only one node is ever red. With no
            // selection the chart is just cleared.
            if (LastHighlighted != null) LastHighlighted.ForeColor = Color.Black;
            if (treeView1.SelectedNode == null) {
                ClearCharts();
                return;
            }
            treeView1.SelectedNode.ForeColor = Color.Red;
            LastHighlighted = treeView1.SelectedNode;
            // Both root and lap nodes hold the whole file's EfficiencyTCX; which segment to draw
            // is decided from the node text.
            EfficiencyTCX aEfficiencyTCX = (EfficiencyTCX)treeView1.SelectedNode.Tag;

            // don't show anything for any bad files.
            if (!string.IsNullOrEmpty(aEfficiencyTCX.ErrorMessage)) {
                ClearCharts();
                return;
            } else if (!aEfficiencyTCX.FoundHeartRateData) {
                ClearCharts();
                return;
            }
            EfficiencyTCX.EfficiencySegment efficiency = GetSelectedEfficiencySegment(aEfficiencyTCX);
            DrawPoints(efficiency);
        }

        /// <summary>
        /// Parses the lap number from the node text. For example, "Lap 3 - Efficiency GPS ..."
        /// becomes "3 - Efficiency GPS ..." after Substring(4), "3" after cutting at the first
        /// space, and then subEfficiency[2]. The number is parsed with the en-US culture. Root
        /// nodes return the whole-run segment.
        /// </summary>
        private EfficiencyTCX.EfficiencySegment GetSelectedEfficiencySegment(EfficiencyTCX aEfficiencyTCX)
        {
            System.Globalization.CultureInfo en_us = new System.Globalization.CultureInfo("en-US");
            if (treeView1.SelectedNode.Text.StartsWith("Lap ")) {
                // this a lap number we're interested in.
                string node = treeView1.SelectedNode.Text.Substring(4);
                node = node.Substring(0, node.IndexOf(' '));
                int lapnum = int.Parse(node,en_us);
                return aEfficiencyTCX.Efficiency.subEfficiency[lapnum-1];
            } else {
                // show them all
                return aEfficiencyTCX.Efficiency;
            }
        }

        /// <summary>
        /// Returns one gradient factor per metre of GPS distance from the first sample, smoothed.
        /// Slot i is i metres past the start of the list, and a flat slot gets 1.0. This is the
        /// array DrawPoints indexes by each segment's own metre offset.
        /// </summary>
        private double[] GetElevations(List<EfficiencyTCX.EfficiencySegment> list)
        {
            double start = list[0].cumulativeDistanceMetersGPS;
            int arraysize = (int)(list[list.Count - 1].cumulativeDistanceMetersGPS - start);
            int fullarraysize = arraysize+1;
            double[] elevationsSummed = new double[fullarraysize];
            double[] elevationsAvgd = new double[fullarraysize];
            double[] elevationCounters = new double[fullarraysize];
            double[] gradients = new double[fullarraysize];

            // expect there to be data for almost every meter
            bool foundFirst = true;
            foreach (EfficiencyTCX.EfficiencySegment segment in list) {
                // A zero elevation counts as no reading and adds nothing to any slot.
                if (segment.elevationAbs == 0) continue;
                int offset = (int)(segment.cumulativeDistanceMetersGPS - start);
                elevationsSummed[offset] += segment.elevationAbs;
                elevationCounters[offset]++;
                // The first reading is also copied into every slot before it, so the start of the
                // array has a value to interpolate from.
                if (foundFirst) {
                    for (int i = 0; i < offset; i++) {
                        elevationsSummed[i] += segment.elevationAbs;
                        elevationCounters[i]++;
                    }
                    foundFirst = false;
                }
            }
            for (int i = 0; i < elevationsSummed.Length; i++) {
                // A slot with no readings becomes 0/0, which is NaN; the next pass fills these
                // gaps.
                elevationsAvgd[i] = elevationsSummed[i] / elevationCounters[i];
            }
            // now fill in all the nan's over distance
            for (int i = 0; i < elevationsAvgd.Length; i++) {
                if (!double.IsNaN(elevationsAvgd[i])) continue;
                int offset = 0;
                while (i+offset<elevationsAvgd.Length && double.IsNaN(elevationsAvgd[i+offset])) {
                    offset++;
                }
                // The gap runs to the end of the array, so there is no right-hand value; the last
                // known elevation is carried forward. A gap from slot 0 has none, so it is flat ground.
                if (i+offset == elevationsSummed.Length)  {
                    for (int k = 0; i + k < elevationsAvgd.Length && double.IsNaN(elevationsAvgd[i + k]); k++) {
                        elevationsAvgd[i + k] = i == 0 ? 0 : elevationsAvgd[i - 1];
                    }
                    
                } else {
                    // Linear interpolation between the neighbours of the gap. For example, slot 9
                    // is 100, slots 10 and 11 are NaN and slot 12 is 103. Then offset is 2, diff
                    // is (100 - 103) / 3 = -1, and the gap becomes 101 and 102.
                    double diff = (elevationsAvgd[i - 1] - elevationsAvgd[i + offset]) / (offset + 1);
                    for (int k = 0; k < offset; k++) {
                        elevationsAvgd[i + k] = elevationsAvgd[i - 1] - (diff * (k + 1));
                    }
                }
            }
            // Slot 0 has no previous metre to compare with, so it gets the flat-ground factor.
            gradients[0] = 1;
            for (int i = 1; i < gradients.Length; i++) {
                // Elevations are one metre apart, so this difference is the rise over a 1 m run,
                // i.e. the grade as a fraction. It is clamped to plus or minus 0.5.
                double diff = elevationsAvgd[i] - elevationsAvgd[i - 1];
                diff = diff > .5 ? .5 : diff < -.5 ? -.5 : diff;
                double gradientVO2percentage = Math.Pow(diff, 5) * 155.4 - Math.Pow(diff, 4) * 30.4 - Math.Pow(diff, 3) * 43.3 + Math.Pow(diff, 2) * 46.3 + diff * 19.5 + 3.6;
                // The divisor equals the polynomial's constant term, so a grade of 0 gives exactly
                // 1. For example, a grade of 0.1 gives about 5.968 from the polynomial, and 5.968
                // / 3.6 is about 1.66.
                double gradientRate = gradientVO2percentage / 3.6d;
                gradients[i] = gradientRate;
            }
            // The window size, in one-metre slots, comes from the Gradient Avg control.
            int samples = (int)GradientAvgNumericUpDown.Value;
            return SmoothArray(gradients, samples);
        }

        /// <summary>
        /// Builds every series for one segment and redraws the chart with one line per checked
        /// option. The raw series hold one point per sample. The averaged series hold one bucket
        /// per Average-metres stretch of distance, and the smoothed series are those buckets after
        /// SmoothArray.
        /// </summary>
        private void DrawPoints(EfficiencyTCX.EfficiencySegment efficiency)
        {
            plotSurface2D1.Clear();
            List<EfficiencyTCX.EfficiencySegment> list = efficiency.getAllSubEfficiencies();
            // An empty segment list clears the chart, as RefreshGraphs does for a bad file.
            // GetElevations would fail on an empty list.
            if (list.Count == 0) {
                ClearCharts();
                return;
            }
            double divideBy = KmCheckBox.Checked ? 1000 : 1609 /* m -> mi */;
            double start = list[0].cumulativeDistanceMetersGPS;
            int count = (int)(list[list.Count - 1].cumulativeDistanceMetersGPS - start);
            int averageMeters = (int)AverageNumericUpDown.Value;
            // Number of distance buckets. For example, a 5000 m span with 400 m buckets gives 5000
            // / 400 = 12, plus 1, so 13 buckets, indexes 0 to 12.
            int averageCount = (count / averageMeters) + 1;
            double[] elevations = GetElevations(list);

            double[] efficiencyGPS = new double[list.Count];
            double[] distancemilesGPS=new double[list.Count];
            double[] elevation=new double[list.Count];
            double[] individualEfficiencyFP = new double[list.Count];
            double[] distancemilesFP = new double[list.Count];

            double[] averagedEfficiencyGPS = new double[averageCount];
            double[] averagedEfficiencyGradGPS = new double[averageCount];
            double[] averagedEfficiencyFP = new double[averageCount];
            double[] averagedEfficiencyGradFP = new double[averageCount];

            double[] averagedCountersGPS = new double[averageCount];
            double[] averagedCountersFP = new double[averageCount];

            double[] smoothedEfficiencyGPS;
            double[] smoothedEfficiencyGradGPS;
            double[] smoothedEfficiencyFP;
            double[] smoothedEfficiencyGradFP;

            double[] milesFromGPS = new double[averageCount];
            double[] milesFromFP = new double[averageCount];

            int datacounter=0;
            double cumulativeDistanceMetersGPS=0;
            double cumulativeDistanceMetersFP = 0;
            // Seeded with the extremes so the first reading always replaces both values.
            double elevMin=double.MaxValue;
            double elevMax=double.MinValue;
            int pauseSeconds = (int)PostPauseNumericUpDown.Value;

            // work out minimum and maximum elevation; a zero elevation is no reading, as in
            // GetElevations, and is left out.
            foreach (EfficiencyTCX.EfficiencySegment segment in list) {
                if (segment.elevationAbs == 0) continue;
                elevMin = Math.Min(elevMin, segment.elevationAbs);
                elevMax = Math.Max(elevMax, segment.elevationAbs);
            }

            // now calculate the efficiency values
            foreach (EfficiencyTCX.EfficiencySegment segment in list) {
                cumulativeDistanceMetersGPS += segment.distanceMetersGPS;
                cumulativeDistanceMetersFP += segment.distanceMetersFP;
                // Samples within the post-pause window are excluded only while that option is
                // checked. Excluded samples become NaN in the raw series and are left out of every
                // bucket.
                if (!PostPauseCheckBox.Checked || segment.secondsSincePause > pauseSeconds) {
                    // distance in M, converted to miles or km for the final display.
                    distancemilesGPS[datacounter] = cumulativeDistanceMetersGPS / divideBy;
                    // Scales elevation into a fixed band of 150 to 200 on the efficiency axis, so
                    // the profile is drawn above the efficiency lines. If every elevation is
                    // equal, the range is 0 and every value becomes NaN. A sample with no reading
                    // is NaN, a gap.
                    elevation[datacounter] = segment.elevationAbs == 0 ? double.NaN : (segment.elevationAbs - elevMin)/(elevMax - elevMin)*50+150;
                    efficiencyGPS[datacounter] = segment.Efficiency(true, false);
                    // With Align checked, footpod values are placed at the GPS distance, so both
                    // lines share one distance scale.
                    distancemilesFP[datacounter] = (AlignCheckBox.Checked ? cumulativeDistanceMetersGPS : cumulativeDistanceMetersFP) / divideBy;
                    individualEfficiencyFP[datacounter] = segment.Efficiency(false, false);

                    // The cast applies before the division, so the distance is truncated first.
                    // For example, 1234.7 m with 400 m buckets gives 1234 / 400 = 3. The clamp
                    // below folds any overrun into the last bucket.
                    int avgindex1 = (int)cumulativeDistanceMetersGPS / averageMeters;
                    if (avgindex1 >= averageCount) avgindex1 = averageCount - 1;
                    averagedEfficiencyGPS[avgindex1] += efficiencyGPS[datacounter];
                    averagedCountersGPS[avgindex1]++;
                    int avgindex2 = (int)(AlignCheckBox.Checked ? cumulativeDistanceMetersGPS : cumulativeDistanceMetersFP) / averageMeters;
                    if (avgindex2 >= averageCount) avgindex2 = averageCount - 1;
                    averagedEfficiencyFP[avgindex2] += individualEfficiencyFP[datacounter];
                    averagedCountersFP[avgindex2]++;
                    // Uses the segment's own cumulative distance, the same quantity GetElevations
                    // used for its slots, so the offset matches that array.
                    int arrayoffset = (int)(segment.cumulativeDistanceMetersGPS - start);
                    double elev = elevations[arrayoffset];
                    // Each efficiency is weighted by its gradient factor and later divided by the
                    // same counter, so a gradient bucket is the mean of the adjusted values.
                    averagedEfficiencyGradFP[avgindex2] += (elev * individualEfficiencyFP[datacounter]);
                    averagedEfficiencyGradGPS[avgindex1] += (elev * efficiencyGPS[datacounter]);
                } else {
                    distancemilesGPS[datacounter] = double.NaN;
                    efficiencyGPS[datacounter] = double.NaN;
                    elevation[datacounter] = double.NaN;
                    distancemilesFP[datacounter] = double.NaN;
                    individualEfficiencyFP[datacounter] = double.NaN;
                }
                datacounter++;
            }
            for (int i = 0; i < averageCount; i++) {
                // Each bucket is plotted at the distance where it starts, in miles or km.
                milesFromGPS[i] = (i * averageMeters) / divideBy;
                // An empty bucket becomes 0/0, which is NaN. SmoothArray skips NaN values and
                // ClipArray passes them through, so the bucket becomes a gap.
                averagedEfficiencyGPS[i] = averagedEfficiencyGPS[i] / averagedCountersGPS[i];
                averagedEfficiencyGradGPS[i] = averagedEfficiencyGradGPS[i] / averagedCountersGPS[i];
                milesFromFP[i] = (i * averageMeters) / divideBy;
                averagedEfficiencyFP[i] = averagedEfficiencyFP[i] / averagedCountersFP[i];
                averagedEfficiencyGradFP[i] = averagedEfficiencyGradFP[i] / averagedCountersFP[i];
            }
            int samples = (int)SamplesNumericUpDown.Value;
            smoothedEfficiencyGPS = SmoothArray(averagedEfficiencyGPS, samples);
            smoothedEfficiencyGradGPS = SmoothArray(averagedEfficiencyGradGPS, samples);
            smoothedEfficiencyFP = SmoothArray(averagedEfficiencyFP, samples);
            smoothedEfficiencyGradFP = SmoothArray(averagedEfficiencyGradFP, samples);
            // Elevation is added first, so the efficiency lines are drawn after it.
            if (ElevationCheckBox.Checked) {
                LinePlot rawP = new LinePlot(elevation, distancemilesGPS);
                rawP.Pen = new Pen(System.Drawing.Color.Black);
                rawP.Pen.Width = 1.0f;
                plotSurface2D1.Add(rawP);
            }
            if (RawGPSCheckBox.Checked) {
                // Clipping happens after averaging and smoothing. Values outside the bounds are
                // hidden from a line but still count in the averages and smoothed series built
                // from them.
                efficiencyGPS = ClipArray(efficiencyGPS);
                LinePlot rawP = new LinePlot(efficiencyGPS, distancemilesGPS);
                rawP.Pen = new Pen(System.Drawing.Color.LightBlue);
                rawP.Pen.Width = 2.0f;
                plotSurface2D1.Add(rawP);
            }
            if (RawFPCheckBox.Checked) {
                individualEfficiencyFP = ClipArray(individualEfficiencyFP);
                LinePlot rawP = new LinePlot(individualEfficiencyFP, distancemilesFP);
                rawP.Pen = new Pen(Color.Pink);
                rawP.Pen.Width = 2.0f;
                plotSurface2D1.Add(rawP);
            }
            if (AveragedGPSCheckBox.Checked) {
                averagedEfficiencyGPS = ClipArray(averagedEfficiencyGPS);
                LinePlot rawP = new LinePlot(averagedEfficiencyGPS, milesFromGPS);
                rawP.Pen = new Pen(Color.DarkBlue);
                rawP.Pen.Width = 2.0f;
                plotSurface2D1.Add(rawP);
            }
            if (AveragedFPCheckBox.Checked) {
                averagedEfficiencyFP = ClipArray(averagedEfficiencyFP);
                LinePlot rawP = new LinePlot(averagedEfficiencyFP, milesFromFP);
                rawP.Pen = new Pen(Color.DarkRed);
                rawP.Pen.Width = 2.0f;
                plotSurface2D1.Add(rawP);
            }
            if (SmoothedGPSCheckBox.Checked) {
                smoothedEfficiencyGPS = ClipArray(smoothedEfficiencyGPS);
                LinePlot rawP = new LinePlot(smoothedEfficiencyGPS, milesFromGPS);
                rawP.Pen = new Pen(Color.Blue);
                rawP.Pen.Width = 2.0f;
                plotSurface2D1.Add(rawP);
            }
            if (SmoothedFootpodCheckBox.Checked) {
                smoothedEfficiencyFP = ClipArray(smoothedEfficiencyFP);
                LinePlot rawP = new LinePlot(smoothedEfficiencyFP, milesFromFP);
                rawP.Pen = new Pen(Color.Red);
                rawP.Pen.Width = 2.0f;
                plotSurface2D1.Add(rawP);
            }
            if (GradientGPSCheckBox.Checked) {
                smoothedEfficiencyGradGPS = ClipArray(smoothedEfficiencyGradGPS);
                LinePlot gradGPS = new LinePlot(smoothedEfficiencyGradGPS, milesFromGPS);
                gradGPS.Pen = new Pen(Color.CornflowerBlue);
                gradGPS.Pen.Width = 2.0f;
                plotSurface2D1.Add(gradGPS);
            }
            if (GradientFPCheckBox.Checked) {
                smoothedEfficiencyGradFP = ClipArray(smoothedEfficiencyGradFP);
                LinePlot gradFP = new LinePlot(smoothedEfficiencyGradFP, milesFromFP);
                gradFP.Pen = new Pen(Color.Coral);
                gradFP.Pen.Width = 2.0f;
                plotSurface2D1.Add(gradFP);
            }

            plotSurface2D1.Refresh();
        }

        /// <summary>
        /// Centred moving average over `samples` neighbours, ignoring NaN values and indexes past
        /// either end. For example, samples 4 covers offsets -2 to +1, and samples 5 covers -2 to
        /// +2. Near the ends fewer values are averaged. If none are valid the result is 0/0, which
        /// is NaN. The input array is not changed.
        /// </summary>
        private double[] SmoothArray(double[] input,int samples)
        {
            double[] output = new double[input.Length];
            for (int outputIndex = 0; outputIndex < input.Length; outputIndex++) {
                double sum=0;
                int count=0;
                for (int sample = 0; sample < samples; sample++) {
                    int index = outputIndex + (sample-samples/2);
                    if (index>=0 && index < input.Length && !double.IsNaN(input[index])) {
                        count++;
                        sum+=input[index];
                    }
                    // Written on every pass of the inner loop; only the value from the last pass
                    // is kept.
                    output[outputIndex] = sum / count;
                }

            }
            return output;
        }

        /// <summary>
        /// Returns a copy in which values above the Greater Than bound or below the Less Than bound
        /// are NaN. Both bounds are read from the controls on each call. If Less Than is set above
        /// Greater Than, every value becomes NaN.
        /// </summary>
        private double[] ClipArray(double[] input) {
            double[] output = new double[input.Length];
            for (int inputIndex = 0; inputIndex < input.Length; inputIndex++) {
                if (input[inputIndex] > (double)IgnoreGreaterNumericUpDown.Value || input[inputIndex] < (double)IgnoreLessNumericUpDown.Value) {
                    output[inputIndex] = double.NaN;
                } else {
                    output[inputIndex] = input[inputIndex];
                }
            }
            return output;
        }

        /// <summary>
        /// Clear alone does not repaint; the Refresh makes the empty chart show.
        /// </summary>
        private void ClearCharts()
        {
            plotSurface2D1.Clear();
            plotSurface2D1.Refresh();
        }
        #endregion

        private void AlignRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        /// <summary>
        /// Each option handler below rebuilds the chart through RefreshGraphs. DrawPoints reads
        /// every option from its control, so the order of changes does not matter.
        /// </summary>
        private void RawGPSCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void RawFPCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void SmoothedGPSCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void SmoothedFootpodCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void SamplesNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void AverageNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void AveragedGPSCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void AveragedFPCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void KmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void PostPauseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void AlignCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void PostPauseNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void GradientGPSCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        private void ElevationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraphs();
        }

        /// <summary>
        /// The Debug box is hidden in the designer, so this runs only if the box is made visible or
        /// checked from code. It sets the Active flag on Dout.Instance() to match the box.
        /// </summary>
        private void DebugCheckBox_CheckedChanged(object sender, EventArgs e) {
            Dout.Instance().Active = DebugCheckBox.Checked;
        }

        private void GradientAvgNumericUpDown_ValueChanged(object sender, EventArgs e) {
            RefreshGraphs();
        }

        private void GradientFPCheckBox_CheckedChanged(object sender, EventArgs e) {
            RefreshGraphs();
        }

        private void label4_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Both ignore bounds are applied by ClipArray on every redraw, so a change takes effect on
        /// the current chart at once.
        /// </summary>
        private void IgnoreLessNumericUpDown_ValueChanged(object sender, EventArgs e) {
            RefreshGraphs();
        }

        private void IgnoreGreaterNumericUpDown_ValueChanged(object sender, EventArgs e) {
            RefreshGraphs();
        }
    }
}
