using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;
using OpenQA.Selenium;

using ClosedXML.Excel;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Data.OleDb;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {
        /// <summary>
        /// Lays out the read, parameters, tools, support, upgrade and licence tabs; only the FVU
        /// read panel starts enabled, with its option checked.
        /// </summary>
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainForm));
            //// 
            //// groupBox16
            //// 
            this.groupBox16.Controls.Add(this.grpReadFVU);
            this.groupBox16.Controls.Add(this.grpReadCorrection);
            this.groupBox16.Controls.Add(this.optReadCorrection);
            this.groupBox16.Controls.Add(this.optReadJusti);
            this.groupBox16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox16.ForeColor = System.Drawing.Color.Black;
            this.groupBox16.Location = new System.Drawing.Point(6, 2);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(977, 502);
            this.groupBox16.TabIndex = 244;
            this.groupBox16.TabStop = false;


            // 
            // optReadFVU1
            // 
            this.optReadFVU1.AutoSize = true;
            this.optReadFVU1.Location = new System.Drawing.Point(142, 19);
            this.optReadFVU1.Name = "optReadFVU1";
            this.optReadFVU1.Size = new System.Drawing.Size(153, 17);
            this.optReadFVU1.TabIndex = 244;
            this.optReadFVU1.Text = "Create Excel Template";
            this.optReadFVU1.UseVisualStyleBackColor = true;
            //// 
            //// optReadFVU
            //// 
            this.optReadFVU.AutoSize = true;
            this.optReadFVU.Checked = true;
            this.optReadFVU.Location = new System.Drawing.Point(8, 19);
            this.optReadFVU.Name = "optReadFVU";
            this.optReadFVU.Size = new System.Drawing.Size(113, 17);
            this.optReadFVU.TabIndex = 238;
            this.optReadFVU.TabStop = true;
            this.optReadFVU.Text = "Read FVU (.txt)";
            this.optReadFVU.UseVisualStyleBackColor = true;
            this.optReadFVU.CheckedChanged += new System.EventHandler(this.optReadFVU_CheckedChanged);
            // 
            // grpReadJusti
            // 
            this.grpReadJusti.Controls.Add(this.btnReadJustification);
            this.grpReadJusti.Controls.Add(this.label86);
            this.grpReadJusti.Controls.Add(this.label41);
            this.grpReadJusti.Enabled = false;
            this.grpReadJusti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpReadJusti.ForeColor = System.Drawing.Color.Black;
            this.grpReadJusti.Location = new System.Drawing.Point(10, 379);
            this.grpReadJusti.Name = "grpReadJusti";
            this.grpReadJusti.Size = new System.Drawing.Size(954, 113);
            this.grpReadJusti.TabIndex = 243;
            this.grpReadJusti.TabStop = false;
            // 
            // btnReadJustification
            // 
            this.btnReadJustification.BackColor = System.Drawing.Color.Transparent;
            this.btnReadJustification.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReadJustification.BackgroundImage")));
            this.btnReadJustification.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnReadJustification.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnReadJustification.FlatAppearance.BorderSize = 0;
            this.btnReadJustification.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReadJustification.ForeColor = System.Drawing.Color.Black;
            this.btnReadJustification.Location = new System.Drawing.Point(859, 29);
            this.btnReadJustification.Name = "btnReadJustification";
            this.btnReadJustification.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnReadJustification.Size = new System.Drawing.Size(86, 34);
            this.btnReadJustification.TabIndex = 249;
            this.btnReadJustification.Text = "Launch";
            this.btnReadJustification.UseVisualStyleBackColor = false;
            this.btnReadJustification.Click += new System.EventHandler(this.btnReadJustification_Click);
            // 
            // label86
            // 
            this.label86.AutoSize = true;
            this.label86.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label86.Location = new System.Drawing.Point(113, 70);
            this.label86.Name = "label86";
            this.label86.Size = new System.Drawing.Size(467, 14);
            this.label86.TabIndex = 249;
            this.label86.Text = ">> Use consolidated tds file downloaded from TRACES website to convert into excel template.";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label41.Location = new System.Drawing.Point(25, 29);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(258, 15);
            this.label41.TabIndex = 243;
            this.label41.Text = "Click \'Launch\' to run Read Consolidated Utility";
            // 
            // grpReadFVU
            // 
            this.grpReadFVU.Controls.Add(this.label84);
            this.grpReadFVU.Controls.Add(this.label83);
            this.grpReadFVU.Controls.Add(this.btnReadFile);
            this.grpReadFVU.Controls.Add(this.btnBrowseFVU);
            this.grpReadFVU.Controls.Add(this.txtPath);
            this.grpReadFVU.Controls.Add(this.label11);
            this.grpReadFVU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpReadFVU.ForeColor = System.Drawing.Color.Black;
            this.grpReadFVU.Location = new System.Drawing.Point(10, 55);
            this.grpReadFVU.Name = "grpReadFVU";
            this.grpReadFVU.Size = new System.Drawing.Size(954, 113);
            this.grpReadFVU.TabIndex = 237;
            this.grpReadFVU.TabStop = false;
            // 
            // label84
            // 
            this.label84.AutoSize = true;
            this.label84.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label84.Location = new System.Drawing.Point(113, 80);
            this.label84.Name = "label84";
            this.label84.Size = new System.Drawing.Size(458, 14);
            this.label84.TabIndex = 248;
            this.label84.Text = ">> FVU file generated from FVU version 3.3 onwards are encrypted and not human reada"+
    "ble.";
            // 
            // label83
            // 
            this.label83.AutoSize = true;
            this.label83.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label83.Location = new System.Drawing.Point(113, 59);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(643, 14);
            this.label83.TabIndex = 247;
            this.label83.Text = ">> We can use text file and convert it to excel templates. Text file is created whi" +
    "le validation and it has same contents as FVU file.";
            // 
            // btnReadFile
            // 
            this.btnReadFile.BackColor = System.Drawing.Color.Transparent;
            this.btnReadFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReadFile.BackgroundImage")));
            this.btnReadFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnReadFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnReadFile.FlatAppearance.BorderSize = 0;
            this.btnReadFile.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReadFile.ForeColor = System.Drawing.Color.Black;
            this.btnReadFile.Location = new System.Drawing.Point(859, 19);
            this.btnReadFile.Name = "btnReadFile";
            this.btnReadFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnReadFile.Size = new System.Drawing.Size(86, 34);
            this.btnReadFile.TabIndex = 208;
            this.btnReadFile.Text = "Read File";
            this.btnReadFile.UseVisualStyleBackColor = false;
            this.btnReadFile.Click += new System.EventHandler(this.btnReadFile_Click);
            // 
            // btnBrowseFVU
            // 
            this.btnBrowseFVU.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseFVU.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBrowseFVU.BackgroundImage")));
            this.btnBrowseFVU.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnBrowseFVU.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnBrowseFVU.FlatAppearance.BorderSize = 0;
            this.btnBrowseFVU.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseFVU.ForeColor = System.Drawing.Color.Black;
            this.btnBrowseFVU.Location = new System.Drawing.Point(769, 19);
            this.btnBrowseFVU.Name = "btnBrowseFVU";
            this.btnBrowseFVU.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnBrowseFVU.Size = new System.Drawing.Size(86, 34);
            this.btnBrowseFVU.TabIndex = 207;
            this.btnBrowseFVU.Text = "Browse";
            this.btnBrowseFVU.UseVisualStyleBackColor = false;
            this.btnBrowseFVU.Click += new System.EventHandler(this.btnBrowseFVU_Click);
            // 
            // txtPath
            // 
            this.txtPath.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtPath.Enabled = false;
            this.txtPath.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPath.Location = new System.Drawing.Point(116, 25);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(648, 21);
            this.txtPath.TabIndex = 206;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(25, 28);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(70, 15);
            this.label11.TabIndex = 205;
            this.label11.Text = "Select File  ";
            // 
            // grpReadCorrection
            // 
            this.grpReadCorrection.Controls.Add(this.label85);
            this.grpReadCorrection.Controls.Add(this.label40);
            this.grpReadCorrection.Controls.Add(this.btnReadCorrection);
            this.grpReadCorrection.Enabled = false;
            this.grpReadCorrection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpReadCorrection.ForeColor = System.Drawing.Color.Black;
            this.grpReadCorrection.Location = new System.Drawing.Point(10, 217);
            this.grpReadCorrection.Name = "grpReadCorrection";
            this.grpReadCorrection.Size = new System.Drawing.Size(954, 113);
            this.grpReadCorrection.TabIndex = 242;
            this.grpReadCorrection.TabStop = false;
            // 
            // label85
            // 
            this.label85.AutoSize = true;
            this.label85.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label85.Location = new System.Drawing.Point(113, 66);
            this.label85.Name = "label85";
            this.label85.Size = new System.Drawing.Size(485, 14);
            this.label85.TabIndex = 248;
            this.label85.Text = ">> TRACES provided Utility will be launched. It will read the downloaded justificat" +
    "ion file received.";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.Location = new System.Drawing.Point(25, 29);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(257, 15);
            this.label40.TabIndex = 242;
            this.label40.Text = "Click \'Launch\' to run Read Justification Report";
            // 
            // btnReadCorrection
            // 
            this.btnReadCorrection.BackColor = System.Drawing.Color.Transparent;
            this.btnReadCorrection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReadCorrection.BackgroundImage")));
            this.btnReadCorrection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnReadCorrection.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnReadCorrection.FlatAppearance.BorderSize = 0;
            this.btnReadCorrection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReadCorrection.ForeColor = System.Drawing.Color.Black;
            this.btnReadCorrection.Location = new System.Drawing.Point(859, 19);
            this.btnReadCorrection.Name = "btnReadCorrection";
            this.btnReadCorrection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnReadCorrection.Size = new System.Drawing.Size(86, 34);
            this.btnReadCorrection.TabIndex = 241;
            this.btnReadCorrection.Text = "Launch";
            this.btnReadCorrection.UseVisualStyleBackColor = false;
            this.btnReadCorrection.Click += new System.EventHandler(this.cmdReadCorrection_Click);
            // 
            // optReadCorrection
            // 
            this.optReadCorrection.AutoSize = true;
            this.optReadCorrection.Location = new System.Drawing.Point(8, 181);
            this.optReadCorrection.Name = "optReadCorrection";
            this.optReadCorrection.Size = new System.Drawing.Size(169, 17);
            this.optReadCorrection.TabIndex = 239;
            this.optReadCorrection.Text = "Read Justification Report";
            this.optReadCorrection.UseVisualStyleBackColor = true;
            this.optReadCorrection.CheckedChanged += new System.EventHandler(this.optReadCorrection_CheckedChanged);
            // 
            // optReadJusti
            // 
            this.optReadJusti.AutoSize = true;
            this.optReadJusti.Location = new System.Drawing.Point(8, 344);
            this.optReadJusti.Name = "optReadJusti";
            this.optReadJusti.Size = new System.Drawing.Size(168, 17);
            this.optReadJusti.TabIndex = 240;
            this.optReadJusti.Text = "Read Consolidated Utility";
            this.optReadJusti.UseVisualStyleBackColor = true;
            this.optReadJusti.CheckedChanged += new System.EventHandler(this.optReadJusti_CheckedChanged);
            // 
            // tbParameters
            // 
            this.tbParameters.BackColor = System.Drawing.Color.White;
            this.tbParameters.Controls.Add(this.groupBox24);
            this.tbParameters.Location = new System.Drawing.Point(4, 23);
            this.tbParameters.Name = "tbParameters";
            this.tbParameters.Padding = new System.Windows.Forms.Padding(3);
            this.tbParameters.Size = new System.Drawing.Size(984, 535);
            this.tbParameters.TabIndex = 6;
            this.tbParameters.Text = "Parameters";
            // 
            // groupBox24
            // 
            this.groupBox24.Controls.Add(this.label10);
            this.groupBox24.Controls.Add(this.groupBox26);
            this.groupBox24.Controls.Add(this.groupBox27);
            this.groupBox24.Controls.Add(this.btnParameterUpdate);
            this.groupBox24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox24.ForeColor = System.Drawing.Color.Black;
            this.groupBox24.Location = new System.Drawing.Point(6, -2);
            this.groupBox24.Name = "groupBox24";
            this.groupBox24.Size = new System.Drawing.Size(975, 502);
            this.groupBox24.TabIndex = 245;
            this.groupBox24.TabStop = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(708, 470);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(178, 14);
            this.label10.TabIndex = 248;
            this.label10.Text = "Click \'Update\' to save your settings";
            // 
            // groupBox26
            // 
            this.groupBox26.Controls.Add(this.label62);
            this.groupBox26.Controls.Add(this.label61);
            this.groupBox26.Controls.Add(this.label58);
            this.groupBox26.Controls.Add(this.txtAutoBackUpBrowse);
            this.groupBox26.Controls.Add(this.txtAutoBackUpPath);
            this.groupBox26.Controls.Add(this.label59);
            this.groupBox26.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox26.ForeColor = System.Drawing.Color.Black;
            this.groupBox26.Location = new System.Drawing.Point(10, 19);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(954, 144);
            this.groupBox26.TabIndex = 237;
            this.groupBox26.TabStop = false;
            this.groupBox26.Text = "Auto Backup";
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label62.Location = new System.Drawing.Point(25, 67);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(491, 15);
            this.label62.TabIndex = 245;
            this.label62.Text = ">> Ensure Folder path exists and appropriate Read-Write access permission is provid" +
    "ed";
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label61.Location = new System.Drawing.Point(25, 46);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(559, 15);
            this.label61.TabIndex = 244;
            this.label61.Text = ">> On successfull creation of FVU file, eTdsWizard will automatically backup the f" +
    "iles in following path";
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label58.Location = new System.Drawing.Point(25, 27);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(179, 15);
            this.label58.TabIndex = 243;
            this.label58.Text = ">> Set Path to take Auto Backup";
            // 
            // txtAutoBackUpBrowse
            // 
            this.txtAutoBackUpBrowse.BackColor = System.Drawing.Color.Transparent;
            this.txtAutoBackUpBrowse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtAutoBackUpBrowse.BackgroundImage")));
            this.txtAutoBackUpBrowse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.txtAutoBackUpBrowse.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtAutoBackUpBrowse.FlatAppearance.BorderSize = 0;
            this.txtAutoBackUpBrowse.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAutoBackUpBrowse.ForeColor = System.Drawing.Color.Black;
            this.txtAutoBackUpBrowse.Location = new System.Drawing.Point(858, 96);
            this.txtAutoBackUpBrowse.Name = "txtAutoBackUpBrowse";
            this.txtAutoBackUpBrowse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtAutoBackUpBrowse.Size = new System.Drawing.Size(86, 34);
            this.txtAutoBackUpBrowse.TabIndex = 207;
            this.txtAutoBackUpBrowse.Text = "Browse";
            this.txtAutoBackUpBrowse.UseVisualStyleBackColor = false;
            this.txtAutoBackUpBrowse.Click += new System.EventHandler(this.txtAutoBackUpBrowse_Click);
            // 
            // txtAutoBackUpPath
            // 
            this.txtAutoBackUpPath.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtAutoBackUpPath.Enabled = false;
            this.txtAutoBackUpPath.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAutoBackUpPath.Location = new System.Drawing.Point(101, 103);
            this.txtAutoBackUpPath.Name = "txtAutoBackUpPath";
            this.txtAutoBackUpPath.Size = new System.Drawing.Size(752, 21);
            this.txtAutoBackUpPath.TabIndex = 206;
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label59.Location = new System.Drawing.Point(23, 106);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(72, 15);
            this.label59.TabIndex = 205;
            this.label59.Text = "Select Path ";
            // 
            // groupBox27
            // 
            this.groupBox27.Controls.Add(this.chkNetConnetion);
            this.groupBox27.Controls.Add(this.chk197CertValidation);
            this.groupBox27.Controls.Add(this.dtpSubmittedDate);
            this.groupBox27.Controls.Add(this.label66);
            this.groupBox27.Controls.Add(this.label65);
            this.groupBox27.Controls.Add(this.label64);
            this.groupBox27.Controls.Add(this.label63);
            this.groupBox27.Controls.Add(this.chkLateFees);
            this.groupBox27.Controls.Add(this.chkListPanTRACES);
            this.groupBox27.Controls.Add(this.chkVerifyPanITD);
            this.groupBox27.Controls.Add(this.label60);
            this.groupBox27.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox27.ForeColor = System.Drawing.Color.Black;
            this.groupBox27.Location = new System.Drawing.Point(10, 172);
            this.groupBox27.Name = "groupBox27";
            this.groupBox27.Size = new System.Drawing.Size(954, 268);
            this.groupBox27.TabIndex = 242;
            this.groupBox27.TabStop = false;
            this.groupBox27.Text = "eTdsDNF Parameter Setting";
            // 
            // chkNetConnetion
            // 
            this.chkNetConnetion.AutoSize = true;
            this.chkNetConnetion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkNetConnetion.Location = new System.Drawing.Point(329, 61);
            this.chkNetConnetion.Name = "chkNetConnetion";
            this.chkNetConnetion.Size = new System.Drawing.Size(224, 18);
            this.chkNetConnetion.TabIndex = 252;
            this.chkNetConnetion.Text = "Verify Internet connectivity for every PAN";
            this.chkNetConnetion.UseVisualStyleBackColor = true;
            this.chkNetConnetion.Visible = false;
            // 
            // chk197CertValidation
            // 
            this.chk197CertValidation.AutoSize = true;
            this.chk197CertValidation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk197CertValidation.Location = new System.Drawing.Point(24, 229);
            this.chk197CertValidation.Name = "chk197CertValidation";
            this.chk197CertValidation.Size = new System.Drawing.Size(259, 20);
            this.chk197CertValidation.TabIndex = 251;
            this.chk197CertValidation.Text = "197 Certificate Validation / Verify in Bulk";
            this.chk197CertValidation.UseVisualStyleBackColor = true;
            // 
            // dtpSubmittedDate
            // 
            this.dtpSubmittedDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpSubmittedDate.Location = new System.Drawing.Point(166, 173);
            this.dtpSubmittedDate.Name = "dtpSubmittedDate";
            this.dtpSubmittedDate.Size = new System.Drawing.Size(87, 21);
            this.dtpSubmittedDate.TabIndex = 250;
            // 
            // label66
            // 
            this.label66.AutoSize = true;
            this.label66.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label66.Location = new System.Drawing.Point(41, 196);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(467, 14);
            this.label66.TabIndex = 249;
            this.label66.Text = "File created date is considered as Submitted on. You have an option to change the" +
    " date above";
            // 
            // label65
            // 
            this.label65.AutoSize = true;
            this.label65.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label65.Location = new System.Drawing.Point(41, 175);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(119, 15);
            this.label65.TabIndex = 248;
            this.label65.Text = "Return submitted on";
            // 
            // label64
            // 
            this.label64.AutoSize = true;
            this.label64.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label64.Location = new System.Drawing.Point(41, 132);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(760, 14);
            this.label64.TabIndex = 247;
            this.label64.Text = "On selecting this option, Unique PAN listed in FVU file will be scanned with TRAC" +
    "ES website, for using this option, credentials required for TRACES login";
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label63.Location = new System.Drawing.Point(41, 84);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(482, 14);
            this.label63.TabIndex = 246;
            this.label63.Text = "On selecting this option, Unique PAN listed in FVU file will be scanned with Incom" +
    "e-Tax websites";
            // 
            // chkLateFees
            // 
            this.chkLateFees.AutoSize = true;
            this.chkLateFees.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkLateFees.Location = new System.Drawing.Point(24, 155);
            this.chkLateFees.Name = "chkLateFees";
            this.chkLateFees.Size = new System.Drawing.Size(181, 20);
            this.chkLateFees.TabIndex = 245;
            this.chkLateFees.Text = "Calculate Late Filing Fees";
            this.chkLateFees.UseVisualStyleBackColor = true;
            // 
            // chkListPanTRACES
            // 
            this.chkListPanTRACES.AutoSize = true;
            this.chkListPanTRACES.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkListPanTRACES.Location = new System.Drawing.Point(24, 109);
            this.chkListPanTRACES.Name = "chkListPanTRACES";
            this.chkListPanTRACES.Size = new System.Drawing.Size(205, 20);
            this.chkListPanTRACES.TabIndex = 244;
            this.chkListPanTRACES.Text = "List PAN Name from TRACES";
            this.chkListPanTRACES.UseVisualStyleBackColor = true;
            // 
            // chkVerifyPanITD
            // 
            this.chkVerifyPanITD.AutoSize = true;
            this.chkVerifyPanITD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkVerifyPanITD.Location = new System.Drawing.Point(24, 61);
            this.chkVerifyPanITD.Name = "chkVerifyPanITD";
            this.chkVerifyPanITD.Size = new System.Drawing.Size(142, 20);
            this.chkVerifyPanITD.TabIndex = 243;
            this.chkVerifyPanITD.Text = "Verify PAN with ITD";
            this.chkVerifyPanITD.UseVisualStyleBackColor = true;
            this.chkVerifyPanITD.CheckedChanged += new System.EventHandler(this.chkVerifyPanITD_CheckedChanged_1);
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label60.Location = new System.Drawing.Point(25, 29);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(472, 15);
            this.label60.TabIndex = 242;
            this.label60.Text = ">> Below option selected here are treated as default setting during scanning proces" +
    "s";
            // 
            // btnParameterUpdate
            // 
            this.btnParameterUpdate.BackColor = System.Drawing.Color.Transparent;
            this.btnParameterUpdate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnParameterUpdate.BackgroundImage")));
            this.btnParameterUpdate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnParameterUpdate.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnParameterUpdate.FlatAppearance.BorderSize = 0;
            this.btnParameterUpdate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnParameterUpdate.ForeColor = System.Drawing.Color.Black;
            this.btnParameterUpdate.Location = new System.Drawing.Point(888, 459);
            this.btnParameterUpdate.Name = "btnParameterUpdate";
            this.btnParameterUpdate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnParameterUpdate.Size = new System.Drawing.Size(86, 34);
            this.btnParameterUpdate.TabIndex = 208;
            this.btnParameterUpdate.Text = "Update";
            this.btnParameterUpdate.UseVisualStyleBackColor = false;
            this.btnParameterUpdate.Click += new System.EventHandler(this.btnParameterUpdate_Click);
            // 
            // tbUsefulTool
            // 
            this.tbUsefulTool.BackColor = System.Drawing.Color.White;
            this.tbUsefulTool.Controls.Add(this.tabControl2);
            this.tbUsefulTool.Location = new System.Drawing.Point(4, 23);
            this.tbUsefulTool.Name = "tbUsefulTool";
            this.tbUsefulTool.Padding = new System.Windows.Forms.Padding(3);
            this.tbUsefulTool.Size = new System.Drawing.Size(984, 535);
            this.tbUsefulTool.TabIndex = 8;
            this.tbUsefulTool.Text = "Useful Tools";
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage4);
            this.tabControl2.Controls.Add(this.tabPage5);
            this.tabControl2.Controls.Add(this.tabPage12);
            this.tabControl2.Controls.Add(this.tabPage18);
            this.tabControl2.Controls.Add(this.tabPage13);
            this.tabControl2.Controls.Add(this.tabPage14);
            this.tabControl2.Controls.Add(this.tabPage15);
            this.tabControl2.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl2.Location = new System.Drawing.Point(6, 13);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(922, 491);
            this.tabControl2.TabIndex = 0;
            this.tabControl2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl2_DrawItem);
            //
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.White;
            this.tabPage4.Controls.Add(this.wbIncomeCalc);
            this.tabPage4.Location = new System.Drawing.Point(4, 23);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(914, 464);
            this.tabPage4.TabIndex = 0;
            this.tabPage4.Text = "Income Tax Calculator";
            // 
            // wbIncomeCalc
            // 
            this.wbIncomeCalc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbIncomeCalc.IsWebBrowserContextMenuEnabled = false;
            this.wbIncomeCalc.Location = new System.Drawing.Point(3, 3);
            this.wbIncomeCalc.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbIncomeCalc.Name = "wbIncomeCalc";
            this.wbIncomeCalc.Size = new System.Drawing.Size(908, 458);
            this.wbIncomeCalc.TabIndex = 1;
            this.wbIncomeCalc.WebBrowserShortcutsEnabled = false;
            this.wbIncomeCalc.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbIncomeCalc_Navigating);
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.Color.White;
            this.tabPage5.Controls.Add(this.wbTDSCalc);
            this.tabPage5.Location = new System.Drawing.Point(4, 23);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(914, 464);
            this.tabPage5.TabIndex = 1;
            this.tabPage5.Text = "TDS Calculator";
            // 
            // wbTDSCalc
            // 
            this.wbTDSCalc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbTDSCalc.IsWebBrowserContextMenuEnabled = false;
            this.wbTDSCalc.Location = new System.Drawing.Point(3, 3);
            this.wbTDSCalc.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbTDSCalc.Name = "wbTDSCalc";
            this.wbTDSCalc.Size = new System.Drawing.Size(908, 458);
            this.wbTDSCalc.TabIndex = 1;
            this.wbTDSCalc.WebBrowserShortcutsEnabled = false;
            this.wbTDSCalc.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbTDSCalc_Navigating);
            // 
            // tabPage12
            // 
            this.tabPage12.BackColor = System.Drawing.Color.White;
            this.tabPage12.Controls.Add(this.wbTDSRateChart);
            this.tabPage12.Location = new System.Drawing.Point(4, 23);
            this.tabPage12.Name = "tabPage12";
            this.tabPage12.Size = new System.Drawing.Size(914, 464);
            this.tabPage12.TabIndex = 2;
            this.tabPage12.Text = "TDS Rate Chart";
            // 
            // wbTDSRateChart
            // 
            this.wbTDSRateChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbTDSRateChart.IsWebBrowserContextMenuEnabled = false;
            this.wbTDSRateChart.Location = new System.Drawing.Point(0, 0);
            this.wbTDSRateChart.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbTDSRateChart.Name = "wbTDSRateChart";
            this.wbTDSRateChart.Size = new System.Drawing.Size(914, 464);
            this.wbTDSRateChart.TabIndex = 0;
            this.wbTDSRateChart.WebBrowserShortcutsEnabled = false;
            this.wbTDSRateChart.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbTDSRateChart_Navigating);
            // 
            // tabPage18
            // 
            this.tabPage18.BackColor = System.Drawing.Color.White;
            this.tabPage18.Controls.Add(this.wbTCSRateChart);
            this.tabPage18.Location = new System.Drawing.Point(4, 23);
            this.tabPage18.Name = "tabPage18";
            this.tabPage18.Size = new System.Drawing.Size(914, 464);
            this.tabPage18.TabIndex = 6;
            this.tabPage18.Text = "TCS Rate Chart";
            // 
            // wbTCSRateChart
            // 
            this.wbTCSRateChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbTCSRateChart.IsWebBrowserContextMenuEnabled = false;
            this.wbTCSRateChart.Location = new System.Drawing.Point(0, 0);
            this.wbTCSRateChart.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbTCSRateChart.Name = "wbTCSRateChart";
            this.wbTCSRateChart.Size = new System.Drawing.Size(914, 464);
            this.wbTCSRateChart.TabIndex = 1;
            this.wbTCSRateChart.WebBrowserShortcutsEnabled = false;
            this.wbTCSRateChart.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbTCSRateChart_Navigating);
            // 
            // tabPage13
            // 
            this.tabPage13.BackColor = System.Drawing.Color.White;
            this.tabPage13.Controls.Add(this.wbFilingDates);
            this.tabPage13.Location = new System.Drawing.Point(4, 23);
            this.tabPage13.Name = "tabPage13";
            this.tabPage13.Size = new System.Drawing.Size(914, 464);
            this.tabPage13.TabIndex = 3;
            this.tabPage13.Text = "Filing Dates";
            // 
            // wbFilingDates
            // 
            this.wbFilingDates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbFilingDates.IsWebBrowserContextMenuEnabled = false;
            this.wbFilingDates.Location = new System.Drawing.Point(0, 0);
            this.wbFilingDates.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbFilingDates.Name = "wbFilingDates";
            this.wbFilingDates.Size = new System.Drawing.Size(914, 464);
            this.wbFilingDates.TabIndex = 1;
            this.wbFilingDates.WebBrowserShortcutsEnabled = false;
            this.wbFilingDates.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbFilingDates_DocumentCompleted);
            this.wbFilingDates.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbFilingDates_Navigating);
            // 
            // tabPage14
            // 
            this.tabPage14.BackColor = System.Drawing.Color.White;
            this.tabPage14.Controls.Add(this.wbFilingFees);
            this.tabPage14.Location = new System.Drawing.Point(4, 23);
            this.tabPage14.Name = "tabPage14";
            this.tabPage14.Size = new System.Drawing.Size(914, 464);
            this.tabPage14.TabIndex = 4;
            this.tabPage14.Text = "Filing Fees";
            // 
            // wbFilingFees
            // 
            this.wbFilingFees.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbFilingFees.IsWebBrowserContextMenuEnabled = false;
            this.wbFilingFees.Location = new System.Drawing.Point(0, 0);
            this.wbFilingFees.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbFilingFees.Name = "wbFilingFees";
            this.wbFilingFees.Size = new System.Drawing.Size(914, 464);
            this.wbFilingFees.TabIndex = 1;
            this.wbFilingFees.WebBrowserShortcutsEnabled = false;
            this.wbFilingFees.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbFilingFees_Navigating);
            // 
            // tabPage15
            // 
            this.tabPage15.BackColor = System.Drawing.Color.White;
            this.tabPage15.Controls.Add(this.wbUsefulLinks);
            this.tabPage15.Location = new System.Drawing.Point(4, 23);
            this.tabPage15.Name = "tabPage15";
            this.tabPage15.Size = new System.Drawing.Size(914, 464);
            this.tabPage15.TabIndex = 5;
            this.tabPage15.Text = "Useful Links";
            // 
            // wbUsefulLinks
            // 
            this.wbUsefulLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbUsefulLinks.IsWebBrowserContextMenuEnabled = false;
            this.wbUsefulLinks.Location = new System.Drawing.Point(0, 0);
            this.wbUsefulLinks.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbUsefulLinks.Name = "wbUsefulLinks";
            this.wbUsefulLinks.Size = new System.Drawing.Size(914, 464);
            this.wbUsefulLinks.TabIndex = 1;
            this.wbUsefulLinks.WebBrowserShortcutsEnabled = false;
            this.wbUsefulLinks.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbUsefulLinks_Navigating);
            // 
            // tbSupport
            // 
            this.tbSupport.BackColor = System.Drawing.Color.White;
            this.tbSupport.Controls.Add(this.linkLabel2);
            this.tbSupport.Controls.Add(this.wbSupports);
            this.tbSupport.Location = new System.Drawing.Point(4, 23);
            this.tbSupport.Name = "tbSupport";
            this.tbSupport.Padding = new System.Windows.Forms.Padding(3);
            this.tbSupport.Size = new System.Drawing.Size(984, 535);
            this.tbSupport.TabIndex = 9;
            this.tbSupport.Text = "Support";
            // 
            // linkLabel2
            // 
            this.linkLabel2.Location = new System.Drawing.Point(0, 0);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(100, 23);
            this.linkLabel2.TabIndex = 0;
            // 
            // wbSupports
            // 
            this.wbSupports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbSupports.IsWebBrowserContextMenuEnabled = false;
            this.wbSupports.Location = new System.Drawing.Point(3, 3);
            this.wbSupports.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbSupports.Name = "wbSupports";
            this.wbSupports.Size = new System.Drawing.Size(978, 529);
            this.wbSupports.TabIndex = 1;
            this.wbSupports.WebBrowserShortcutsEnabled = false;
            this.wbSupports.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbSupports_Navigating);
            // 
            // tbUpgrade
            // 
            this.tbUpgrade.BackColor = System.Drawing.Color.White;
            this.tbUpgrade.Controls.Add(this.groupBox20);
            this.tbUpgrade.Location = new System.Drawing.Point(4, 23);
            this.tbUpgrade.Name = "tbUpgrade";
            this.tbUpgrade.Padding = new System.Windows.Forms.Padding(3);
            this.tbUpgrade.Size = new System.Drawing.Size(984, 535);
            this.tbUpgrade.TabIndex = 7;
            this.tbUpgrade.Text = "Upgrades";
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.groupBox21);
            this.groupBox20.Controls.Add(this.groupBox23);
            this.groupBox20.Controls.Add(this.groupBox22);
            this.groupBox20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox20.ForeColor = System.Drawing.Color.Black;
            this.groupBox20.Location = new System.Drawing.Point(6, 5);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(979, 502);
            this.groupBox20.TabIndex = 245;
            this.groupBox20.TabStop = false;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.btnSupport);
            this.groupBox21.Controls.Add(this.lblDownloadUpgrade);
            this.groupBox21.Controls.Add(this.label57);
            this.groupBox21.Controls.Add(this.label56);
            this.groupBox21.Controls.Add(this.label55);
            this.groupBox21.Controls.Add(this.label54);
            this.groupBox21.Controls.Add(this.label49);
            this.groupBox21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox21.ForeColor = System.Drawing.Color.Black;
            this.groupBox21.Location = new System.Drawing.Point(12, 332);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(953, 151);
            this.groupBox21.TabIndex = 243;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Web Link";
            // 
            // btnSupport
            // 
            this.btnSupport.BackColor = System.Drawing.Color.Transparent;
            this.btnSupport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSupport.BackgroundImage")));
            this.btnSupport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnSupport.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSupport.FlatAppearance.BorderSize = 0;
            this.btnSupport.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSupport.ForeColor = System.Drawing.Color.Black;
            this.btnSupport.Location = new System.Drawing.Point(854, 12);
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSupport.Size = new System.Drawing.Size(86, 34);
            this.btnSupport.TabIndex = 249;
            this.btnSupport.Text = "Support";
            this.btnSupport.UseVisualStyleBackColor = false;
            this.btnSupport.Visible = false;
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            // 
            // lblDownloadUpgrade
            // 
            this.lblDownloadUpgrade.AutoSize = true;
            this.lblDownloadUpgrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDownloadUpgrade.Location = new System.Drawing.Point(699, 116);
            this.lblDownloadUpgrade.Name = "lblDownloadUpgrade";
            this.lblDownloadUpgrade.Size = new System.Drawing.Size(237, 20);
            this.lblDownloadUpgrade.TabIndex = 248;
            this.lblDownloadUpgrade.TabStop = true;
            this.lblDownloadUpgrade.Text = "Click here to Download Upgrade";
            this.lblDownloadUpgrade.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDownloadUpgrade_LinkClicked);
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label57.Location = new System.Drawing.Point(27, 120);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(269, 15);
            this.label57.TabIndex = 247;
            this.label57.Text = "4. Run Upgrade, extract file in eTdsWizard folder";
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label56.Location = new System.Drawing.Point(27, 95);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(446, 15);
            this.label56.TabIndex = 246;
            this.label56.Text = "3. Save the file on your Desktop (might get saved at your default download folder" +
    ")";
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label55.Location = new System.Drawing.Point(27, 72);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(123, 15);
            this.label55.TabIndex = 245;
            this.label55.Text = "2. Click on Download";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label54.Location = new System.Drawing.Point(27, 50);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(148, 15);
            this.label54.TabIndex = 244;
            this.label54.Text = "1. Select Correct Upgrade";
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label49.Location = new System.Drawing.Point(27, 22);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(578, 15);
            this.label49.TabIndex = 243;
            this.label49.Text = "If you are facing any issue in Auto Upgrading application, click on the link && f" +
    "ollow below mentioned steps";
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.lblLatestVersionCorrection);
            this.groupBox23.Controls.Add(this.lblExistingVersionCorrection);
            this.groupBox23.Controls.Add(this.lblCorrectionOldVersionAlert);
            this.groupBox23.Controls.Add(this.lnkCorrectionReleaseNote);
            this.groupBox23.Controls.Add(this.label51);
            this.groupBox23.Controls.Add(this.btnDownloadCorrection);
            this.groupBox23.Controls.Add(this.label53);
            this.groupBox23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox23.ForeColor = System.Drawing.Color.Black;
            this.groupBox23.Location = new System.Drawing.Point(12, 122);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(953, 98);
            this.groupBox23.TabIndex = 242;
            this.groupBox23.TabStop = false;
            this.groupBox23.Text = "eTdsCorrection";
            // 
            // lblLatestVersionCorrection
            // 
            this.lblLatestVersionCorrection.AutoSize = true;
            this.lblLatestVersionCorrection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLatestVersionCorrection.Location = new System.Drawing.Point(136, 46);
            this.lblLatestVersionCorrection.Name = "lblLatestVersionCorrection";
            this.lblLatestVersionCorrection.Size = new System.Drawing.Size(99, 15);
            this.lblLatestVersionCorrection.TabIndex = 244;
            this.lblLatestVersionCorrection.Text = "<Latest Version>";
            // 
            // lblExistingVersionCorrection
            // 
            this.lblExistingVersionCorrection.AutoSize = true;
            this.lblExistingVersionCorrection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExistingVersionCorrection.Location = new System.Drawing.Point(136, 23);
            this.lblExistingVersionCorrection.Name = "lblExistingVersionCorrection";
            this.lblExistingVersionCorrection.Size = new System.Drawing.Size(108, 15);
            this.lblExistingVersionCorrection.TabIndex = 243;
            this.lblExistingVersionCorrection.Text = "<Existing Version>";
            // 
            // lblCorrectionOldVersionAlert
            // 
            this.lblCorrectionOldVersionAlert.AutoSize = true;
            this.lblCorrectionOldVersionAlert.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCorrectionOldVersionAlert.ForeColor = System.Drawing.Color.Red;
            this.lblCorrectionOldVersionAlert.Location = new System.Drawing.Point(424, 31);
            this.lblCorrectionOldVersionAlert.Name = "lblCorrectionOldVersionAlert";
            this.lblCorrectionOldVersionAlert.Size = new System.Drawing.Size(522, 19);
            this.lblCorrectionOldVersionAlert.TabIndex = 242;
            this.lblCorrectionOldVersionAlert.Text = "You are using old version. Click on \'Download\' to get Latest Version";
            this.lblCorrectionOldVersionAlert.Visible = false;
            // 
            // lnkCorrectionReleaseNote
            // 
            this.lnkCorrectionReleaseNote.AutoSize = true;
            this.lnkCorrectionReleaseNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkCorrectionReleaseNote.Location = new System.Drawing.Point(25, 69);
            this.lnkCorrectionReleaseNote.Name = "lnkCorrectionReleaseNote";
            this.lnkCorrectionReleaseNote.Size = new System.Drawing.Size(197, 16);
            this.lnkCorrectionReleaseNote.TabIndex = 241;
            this.lnkCorrectionReleaseNote.TabStop = true;
            this.lnkCorrectionReleaseNote.Text = "Existing Version Release Notes";
            this.lnkCorrectionReleaseNote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCorrectionReleaseNote_LinkClicked);
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label51.Location = new System.Drawing.Point(25, 46);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(85, 15);
            this.label51.TabIndex = 240;
            this.label51.Text = "Latest Version";
            // 
            // btnDownloadCorrection
            // 
            this.btnDownloadCorrection.BackColor = System.Drawing.Color.Transparent;
            this.btnDownloadCorrection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDownloadCorrection.BackgroundImage")));
            this.btnDownloadCorrection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDownloadCorrection.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDownloadCorrection.FlatAppearance.BorderSize = 0;
            this.btnDownloadCorrection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadCorrection.ForeColor = System.Drawing.Color.Black;
            this.btnDownloadCorrection.Location = new System.Drawing.Point(853, 60);
            this.btnDownloadCorrection.Name = "btnDownloadCorrection";
            this.btnDownloadCorrection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDownloadCorrection.Size = new System.Drawing.Size(86, 34);
            this.btnDownloadCorrection.TabIndex = 238;
            this.btnDownloadCorrection.Text = "Download";
            this.btnDownloadCorrection.UseVisualStyleBackColor = false;
            this.btnDownloadCorrection.Click += new System.EventHandler(this.btnDownloadCorrection_Click);
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label53.Location = new System.Drawing.Point(25, 23);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(94, 15);
            this.label53.TabIndex = 237;
            this.label53.Text = "Existing Version";
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.lbleTdsOldVersionAlert);
            this.groupBox22.Controls.Add(this.lblLatestVersion);
            this.groupBox22.Controls.Add(this.lblExistingVersion);
            this.groupBox22.Controls.Add(this.lnkeTdsReleasenote);
            this.groupBox22.Controls.Add(this.label52);
            this.groupBox22.Controls.Add(this.btnDownloadeTds);
            this.groupBox22.Controls.Add(this.label50);
            this.groupBox22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox22.ForeColor = System.Drawing.Color.Black;
            this.groupBox22.Location = new System.Drawing.Point(12, 14);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(953, 102);
            this.groupBox22.TabIndex = 237;
            this.groupBox22.TabStop = false;
            this.groupBox22.Text = "eTdsWizard+eTdsDNF";
            // 
            // lbleTdsOldVersionAlert
            // 
            this.lbleTdsOldVersionAlert.AutoSize = true;
            this.lbleTdsOldVersionAlert.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbleTdsOldVersionAlert.ForeColor = System.Drawing.Color.Red;
            this.lbleTdsOldVersionAlert.Location = new System.Drawing.Point(424, 25);
            this.lbleTdsOldVersionAlert.Name = "lbleTdsOldVersionAlert";
            this.lbleTdsOldVersionAlert.Size = new System.Drawing.Size(522, 19);
            this.lbleTdsOldVersionAlert.TabIndex = 239;
            this.lbleTdsOldVersionAlert.Text = "You are using old version. Click on \'Download\' to get Latest Version";
            this.lbleTdsOldVersionAlert.Visible = false;
            // 
            // lblLatestVersion
            // 
            this.lblLatestVersion.AutoSize = true;
            this.lblLatestVersion.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLatestVersion.Location = new System.Drawing.Point(136, 48);
            this.lblLatestVersion.Name = "lblLatestVersion";
            this.lblLatestVersion.Size = new System.Drawing.Size(99, 15);
            this.lblLatestVersion.TabIndex = 238;
            this.lblLatestVersion.Text = "<Latest Version>";
            // 
            // lblExistingVersion
            // 
            this.lblExistingVersion.AutoSize = true;
            this.lblExistingVersion.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExistingVersion.Location = new System.Drawing.Point(136, 23);
            this.lblExistingVersion.Name = "lblExistingVersion";
            this.lblExistingVersion.Size = new System.Drawing.Size(108, 15);
            this.lblExistingVersion.TabIndex = 237;
            this.lblExistingVersion.Text = "<Existing Version>";
            // 
            // lnkeTdsReleasenote
            // 
            this.lnkeTdsReleasenote.AutoSize = true;
            this.lnkeTdsReleasenote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkeTdsReleasenote.Location = new System.Drawing.Point(25, 73);
            this.lnkeTdsReleasenote.Name = "lnkeTdsReleasenote";
            this.lnkeTdsReleasenote.Size = new System.Drawing.Size(197, 16);
            this.lnkeTdsReleasenote.TabIndex = 236;
            this.lnkeTdsReleasenote.TabStop = true;
            this.lnkeTdsReleasenote.Text = "Existing Version Release Notes";
            this.lnkeTdsReleasenote.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkeTdsReleasenote_LinkClicked);
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label52.Location = new System.Drawing.Point(25, 48);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(85, 15);
            this.label52.TabIndex = 209;
            this.label52.Text = "Latest Version";
            // 
            // btnDownloadeTds
            // 
            this.btnDownloadeTds.BackColor = System.Drawing.Color.Transparent;
            this.btnDownloadeTds.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDownloadeTds.BackgroundImage")));
            this.btnDownloadeTds.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDownloadeTds.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDownloadeTds.FlatAppearance.BorderSize = 0;
            this.btnDownloadeTds.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadeTds.ForeColor = System.Drawing.Color.Black;
            this.btnDownloadeTds.Location = new System.Drawing.Point(853, 64);
            this.btnDownloadeTds.Name = "btnDownloadeTds";
            this.btnDownloadeTds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDownloadeTds.Size = new System.Drawing.Size(86, 34);
            this.btnDownloadeTds.TabIndex = 207;
            this.btnDownloadeTds.Text = "Download";
            this.btnDownloadeTds.UseVisualStyleBackColor = false;
            this.btnDownloadeTds.Click += new System.EventHandler(this.btnDownloadeTds_Click);
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label50.Location = new System.Drawing.Point(25, 23);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(94, 15);
            this.label50.TabIndex = 205;
            this.label50.Text = "Existing Version";
            // 
            // tbLicense
            // 
            this.tbLicense.BackColor = System.Drawing.Color.White;
            this.tbLicense.Controls.Add(this.groupBox17);
            this.tbLicense.Location = new System.Drawing.Point(4, 23);
            this.tbLicense.Name = "tbLicense";
            this.tbLicense.Padding = new System.Windows.Forms.Padding(3);
            this.tbLicense.Size = new System.Drawing.Size(984, 535);
            this.tbLicense.TabIndex = 10;
            this.tbLicense.Text = "License";
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.grpsurrender);
            this.groupBox17.Controls.Add(this.grpOnline);
            this.groupBox17.Controls.Add(this.grpLicNotFound);
            this.groupBox17.Controls.Add(this.label75);
            this.groupBox17.Controls.Add(this.pictureBox2);
            this.groupBox17.Controls.Add(this.groupBox19);
            this.groupBox17.Controls.Add(this.grpLicDetails);
            this.groupBox17.Location = new System.Drawing.Point(6, -3);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(978, 511);
            this.groupBox17.TabIndex = 0;
            this.groupBox17.TabStop = false;
            // 
            // grpsurrender
            // 
            this.grpsurrender.Controls.Add(this.btnsurrender);
            this.grpsurrender.Controls.Add(this.label97);
            this.grpsurrender.Location = new System.Drawing.Point(155, 323);
            this.grpsurrender.Name = "grpsurrender";
            this.grpsurrender.Size = new System.Drawing.Size(384, 79);
            this.grpsurrender.TabIndex = 248;
            this.grpsurrender.TabStop = false;
            this.grpsurrender.Text = "Surrender License";
            // 
            // btnsurrender
            // 
            this.btnsurrender.BackColor = System.Drawing.Color.Transparent;
            this.btnsurrender.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnsurrender.BackgroundImage")));
            this.btnsurrender.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnsurrender.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnsurrender.FlatAppearance.BorderSize = 0;
            this.btnsurrender.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnsurrender.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnsurrender.ForeColor = System.Drawing.Color.Black;
            this.btnsurrender.Location = new System.Drawing.Point(255, 27);
            this.btnsurrender.Name = "btnsurrender";
            this.btnsurrender.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnsurrender.Size = new System.Drawing.Size(86, 34);
            this.btnsurrender.TabIndex = 261;
            this.btnsurrender.Text = "&Surrender";
            this.btnsurrender.UseVisualStyleBackColor = false;
            this.btnsurrender.Click += new System.EventHandler(this.btnsurrender_Click);
            // 
            // label97
            // 
            this.label97.AutoSize = true;
            this.label97.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label97.Location = new System.Drawing.Point(34, 32);
            this.label97.Name = "label97";
            this.label97.Size = new System.Drawing.Size(199, 16);
            this.label97.TabIndex = 232;
            this.label97.Text = "Click to Surrender Active License";
            // 
            // grpOnline
            // 
            this.grpOnline.Controls.Add(this.txtRegKeyOnline);
            this.grpOnline.Controls.Add(this.btnValidate);
            this.grpOnline.Controls.Add(this.txtprokey);
            this.grpOnline.Controls.Add(this.lblRegKey);
            this.grpOnline.Controls.Add(this.label87);
            this.grpOnline.Location = new System.Drawing.Point(155, 154);
            this.grpOnline.Name = "grpOnline";
            this.grpOnline.Size = new System.Drawing.Size(384, 149);
            this.grpOnline.TabIndex = 247;
            this.grpOnline.TabStop = false;
            this.grpOnline.Text = "Activation";
            this.grpOnline.Enter += new System.EventHandler(this.grpOnline_Enter);
            // 
            // txtRegKeyOnline
            // 
            this.txtRegKeyOnline.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRegKeyOnline.Location = new System.Drawing.Point(152, 23);
            this.txtRegKeyOnline.Name = "txtRegKeyOnline";
            this.txtRegKeyOnline.ReadOnly = true;
            this.txtRegKeyOnline.Size = new System.Drawing.Size(189, 22);
            this.txtRegKeyOnline.TabIndex = 237;
            // 
            // btnValidate
            // 
            this.btnValidate.BackColor = System.Drawing.Color.Transparent;
            this.btnValidate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnValidate.BackgroundImage")));
            this.btnValidate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnValidate.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnValidate.FlatAppearance.BorderSize = 0;
            this.btnValidate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnValidate.ForeColor = System.Drawing.Color.Black;
            this.btnValidate.Location = new System.Drawing.Point(255, 99);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnValidate.Size = new System.Drawing.Size(86, 34);
            this.btnValidate.TabIndex = 236;
            this.btnValidate.Text = "Activate";
            this.btnValidate.UseVisualStyleBackColor = false;
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // txtprokey
            // 
            this.txtprokey.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtprokey.Location = new System.Drawing.Point(152, 61);
            this.txtprokey.Name = "txtprokey";
            this.txtprokey.Size = new System.Drawing.Size(189, 22);
            this.txtprokey.TabIndex = 234;
            // 
            // lblRegKey
            // 
            this.lblRegKey.AutoSize = true;
            this.lblRegKey.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRegKey.Location = new System.Drawing.Point(32, 26);
            this.lblRegKey.Name = "lblRegKey";
            this.lblRegKey.Size = new System.Drawing.Size(104, 16);
            this.lblRegKey.TabIndex = 231;
            this.lblRegKey.Text = "Registration Key";
            // 
            // label87
            // 
            this.label87.AutoSize = true;
            this.label87.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label87.Location = new System.Drawing.Point(34, 64);
            this.label87.Name = "label87";
            this.label87.Size = new System.Drawing.Size(80, 16);
            this.label87.TabIndex = 232;
            this.label87.Text = "Product Key";
            // 
            // grpLicNotFound
            // 
            this.grpLicNotFound.Controls.Add(this.btnGetLICDetails);
            this.grpLicNotFound.Controls.Add(this.txtGetLICProductKey);
            this.grpLicNotFound.Controls.Add(this.label78);
            this.grpLicNotFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        }
    }
}
