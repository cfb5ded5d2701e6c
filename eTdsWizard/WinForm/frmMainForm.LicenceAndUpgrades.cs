/*
 * Handles the form's maintenance actions: starting the default-notice scan, saving preferences to
 * the parameter XML, loading and fetching licence details, checking the licence count against a
 * web API, downloading and starting installers, printing challans, starting the e-payment program
 * and driving an embedded browser to download a CSI file. The handlers share form fields such as
 * strParameterXML, dsChallanPrint, strUpgradePath and the licence paths held on Program. Most
 * follow one pattern: disable the button, show a wait cursor, do the work, then restore both in a
 * catch or finally. The DSLite and e-payment programs are waited on, so the form stays blocked
 * until they exit. The CSI download needs CsiFile to write and load an HTML page, after which the
 * browser's DocumentCompleted handler clicks a button in it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using ProductActivation = eTDSWizard2122.ProductSurrender.productactivation;
using Common = eTDSWizard2122.Common;
namespace eTDSWizard.WinForm
{
	public partial class frmMainForm: System.Windows.Forms.Form
	{
		#region Event Handler
		/// <summary>
		/// Runs the default-notice scan only when the saved settings allow it. Before calling
		/// ScanDNF, it stops matching javaw processes, shares licence files with the DNF folder and
		/// clears leftover marker files.
		/// </summary>
		private void btnDNF_Click(object sender, System.EventArgs e)
		{			
			try
			{
				// Close the running javaw tasks started from this program's folder
				var oJava = Process.GetProcessesByName("javaw");
				// Each kill has its own try, so a process that has already exited or cannot be
				// inspected does not stop the loop over the rest.
				foreach (Process p in oJava)
				{
					try
					{
						if (RunsFromApplicationFolder(p))
						p.Kill();
					}
					catch(Exception)
					{
						
					}
				}

				// The scan goes ahead only when the saved DNFSetting is true and the popup box is
				// ticked. Otherwise the user is moved to tab index 4, where
				// btnParameterUpdate_Click saves the settings. When there is no parameter file, a
				// ticked box is enough.
				if (File.Exists(strParameterXML))
				{
					DataSet ds = new DataSet();
					ds.ReadXml(strParameterXML);
					
					// The setting is stored as the text of a bool, so any value other than True or
					// False makes Convert.ToBoolean throw, and the outer catch shows that as a
					// message.
					if (Convert.ToBoolean(ds.Tables[0].Rows[0]["DNFSetting"].ToString()) == true  && chkeTdsDNFSettingPopup.Checked == true)
					{
						
					}
					else
					{
						tabControl1.SelectedIndex = 4;
						ds.Dispose();
						return;
					}	
				}
				else
				{
					if (chkeTdsDNFSettingPopup.Checked == false)
					{
						tabControl1.SelectedIndex = 4;
						return;
					}
					
				}

				btnDNF.Enabled = false;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // Only non-demo combo products copy files into the DNF folder, and only if that
                // folder exists. The activation key is overwritten every time, while the licence
                // XML is copied only when it exists.
                if ((Program.strMasterComboPCode == Program.strCurrentApplicationProductCode || Program.strComboProductCode == Program.strCurrentApplicationProductCode) && Program.blnIsDemoVersion == false)
                {
					if (System.IO.Directory.Exists(Program.strDNFApplicationPath) == true)
					{
						System.IO.File.Copy(Program.streTDSActivationKey, Program.strDNFActivationKey, true);
						if (System.IO.File.Exists(Program.strLICDetailXMLFile) == true)
						{
							System.IO.File.Copy(Program.strLICDetailXMLFile, Program.strDNFLICDetailXMLFile, true);
						}
					
					}
				}

				// The .sys file is removed from both fixed folders before every scan, so a file
				// left from an earlier run is never present when ScanDNF starts.
				if (System.IO.File.Exists(System.IO.Path.Combine("C:\\eTdsDNF2324", "Default-Notice-Forecaster.sys")) == true)
					System.IO.File.Delete(System.IO.Path.Combine("C:\\eTdsDNF2324", "Default-Notice-Forecaster.sys"));

				if (System.IO.File.Exists("C:\\eTDSWizard\\eTdsDNF\\Default-Notice-Forecaster.sys") == true)
					System.IO.File.Delete("C:\\eTDSWizard\\eTdsDNF\\Default-Notice-Forecaster.sys");

				// ScanDNF receives the tool path, the full path of the selected file, the CSI file
				// path from the text box and the submitted date as text.
				ScanDNF(strDNFApplication, System.IO.Path.Combine(strFolderName,strFileName), txtCSIFile.Text, dtpSubmittedDate.Value.ToString());

				btnDNF.Enabled = true;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
			catch(System.Exception odbc)
			{
				MessageBox.Show(odbc.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				btnDNF.Enabled = true;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}			
		}

		/// <summary>
		/// Saves the settings controls into the single-row parameter XML. When the file does not
		/// exist, it builds the file with seven text columns.
		/// </summary>
		private void btnParameterUpdate_Click(object sender, System.EventArgs e)
		{
			try
			{
				btnParameterUpdate.Enabled = false;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				DataSet ds = new DataSet();

				if (!File.Exists(strParameterXML))
				{
					DataTable dtParameter = new DataTable();
					dtParameter.Columns.Add("AutoBackUp");
					dtParameter.Columns.Add("VerifyPAN");
					dtParameter.Columns.Add("ListPANName");
					dtParameter.Columns.Add("LateFiling");
					dtParameter.Columns.Add("DNFSetting");
					dtParameter.Columns.Add("Cert197Validate");
					dtParameter.Columns.Add("NetConnetion");


					ds.Tables.Add(dtParameter);


					DataRow dr1 = ds.Tables[0].NewRow();
					dr1["AutoBackUp"] = txtAutoBackUpPath.Text;
					dr1["VerifyPAN"] = chkVerifyPanITD.Checked.ToString();
					dr1["ListPANName"] = chkListPanTRACES.Checked.ToString();
					dr1["LateFiling"] = chkLateFees.Checked.ToString();
					// The popup box is ticked before saving, so DNFSetting is written as True on
					// every save, which is what later lets btnDNF_Click go ahead.
					chkeTdsDNFSettingPopup.Checked = true;
					dr1["DNFSetting"] = chkeTdsDNFSettingPopup.Checked.ToString();
					dr1["Cert197Validate"] = chk197CertValidation.Checked.ToString();
					dr1["NetConnetion"] = chkNetConnetion.Checked.ToString();

					ds.Tables[0].Rows.Add(dr1);
				}
				else
				{
					ds.ReadXml(strParameterXML);
					
					// A file without the NetConnetion column would make the assignment to that
					// column below throw, so the column is added first.
					if (!ds.Tables[0].Columns.Contains("NetConnetion"))
					{						
						ds.Tables[0].Columns.Add(new DataColumn("NetConnetion"));
					}

					// Only the first row is updated, so a file with no rows makes Rows[0] throw
					// and the catch reports it.
					ds.Tables[0].Rows[0]["AutoBackUp"] = txtAutoBackUpPath.Text;
					ds.Tables[0].Rows[0]["VerifyPAN"] = chkVerifyPanITD.Checked.ToString();
					ds.Tables[0].Rows[0]["ListPANName"] = chkListPanTRACES.Checked.ToString();
					ds.Tables[0].Rows[0]["LateFiling"] = chkLateFees.Checked.ToString();
					chkeTdsDNFSettingPopup.Checked = true;
					ds.Tables[0].Rows[0]["DNFSetting"] = chkeTdsDNFSettingPopup.Checked.ToString();
					ds.Tables[0].Rows[0]["Cert197Validate"] = chk197CertValidation.Checked.ToString();
					ds.Tables[0].Rows[0]["NetConnetion"] = chkNetConnetion.Checked.ToString();
				}
				
				ds.AcceptChanges();
				// WriteXml replaces the whole file with the current one-row table.
				ds.WriteXml(strParameterXML);

				MessageBox.Show("Updated successfully!!!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
				btnParameterUpdate.Enabled = true;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
			catch(System.Exception odbc)
			{
				MessageBox.Show(odbc.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				btnParameterUpdate.Enabled = true;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Fills the licence text boxes from the first row of the licence XML. When the file is
		/// missing, it hides the details group and shows the empty key-entry group instead.
		/// </summary>
		private void ReadLicense()
		{
			if (System.IO.File.Exists(Program.strLICDetailXMLFile))
			{
				using (System.Data.DataSet ds = new System.Data.DataSet())
				{
					ds.ReadXml(Program.strLICDetailXMLFile);

					txtCustCode.Text = ds.Tables[0].Rows[0]["CustomerCode"].ToString();
					// The customer code is also kept on Program and shown in the label, so all
					// three hold the value read from the file.
					Program.strCustomerCode = txtCustCode.Text;
					lblCustomerCode.Text = "Customer Code : " + Program.strCustomerCode;

					txtDealerCode.Text = ds.Tables[0].Rows[0]["DealerCode"].ToString();
					txtRegEmail.Text = ds.Tables[0].Rows[0]["EmailId"].ToString();
					txtRegKey.Text = ds.Tables[0].Rows[0]["RegKey"].ToString();
					txtProductKey.Text = ds.Tables[0].Rows[0]["ProductKey"].ToString();
					txtProductCode.Text = ds.Tables[0].Rows[0]["ProductCode"].ToString();
					txtSerialNo.Text = ds.Tables[0].Rows[0]["SerialNo"].ToString();
				}
			}
			else
			{
				grpLicDetails.Visible = false;
				grpLicNotFound.Visible = true;
				txtGetLICProductKey.Text = "";
			}

		}

		/// <summary>
		/// Checks the typed product key, asks frmLicense to fetch and store its details in the
		/// licence XML, and on success shows them through ReadLicense.
		/// </summary>
		private void btnGetLICDetails_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (txtGetLICProductKey.Text == "")
				{
					MessageBox.Show("Enter Product Key", strMessageboxHeading,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
					txtGetLICProductKey.Focus();
					return;
				}

				btnGetLICDetails.Enabled = false;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				eTDSWizard2021.frmLicense objfrmLisence = new eTDSWizard2021.frmLicense(txtGetLICProductKey.Text);
				// A key rejected by IsValidKey is reported as a format error and is never passed
				// to StoreLicenseDetails.
				if (eTDSWizard2021.frmLicense.IsValidKey(txtGetLICProductKey.Text) == false)
				{
					MessageBox.Show("Key should be in XXXX-XXXX-XXXX-XXXX format", strMessageboxHeading,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					txtGetLICProductKey.Focus();
					return;
				}
				else
				{
					bool bblnValid = objfrmLisence.StoreLicenseDetails(Program.strLICDetailXMLFile, txtGetLICProductKey.Text.ToString(), null);
					if (bblnValid)
					{
						// ReadLicense runs before the groups are swapped, so the detail boxes
						// already hold the new values when they become visible.
						ReadLicense();

						grpLicNotFound.Visible = false;
						grpLicDetails.Visible = true;
					}
					else
					{
						MessageBox.Show("Invalid  Product Key ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
						txtGetLICProductKey.Focus();
						return;
					}
				}
				objfrmLisence.Dispose();
			}
			catch(System.Exception odbc)
			{
				MessageBox.Show(odbc.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// The finally block re-enables the button and cursor on every path, including the
				// early returns above.
				btnGetLICDetails.Enabled = true;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
	}

		/// <summary>
		/// Asks the licensing web API for the licence count of the key in txtProductKey. Every
		/// outcome becomes a ReturnStatus: true with "success", or false with the error text. The
		/// form fields oproductactivation, oJson, oReturnStatus and oJsonResult are overwritten, so
		/// afterwards they hold this call's last values.
		/// </summary>
		private Common.ReturnStatus valid_LicenseCount()
		{
			try
			{
				oproductactivation = new ProductActivation.productactivation();
				oproductactivation.ProductKey = txtProductKey.Text;
				oJson = new Common.Json();
				// The request body is the product-key object serialised to JSON. On success,
				// pro_description holds that JSON text, which is sent on as the POST body.
				oReturnStatus = oJson.JsonStringFormat(oproductactivation.GetType(), oproductactivation);
				if (!oReturnStatus.pro_status)
				{
					throw (new Exception(oReturnStatus.pro_description));
				}
				// call licensecount

                System.Net.ServicePointManager.Expect100Continue = false;
                // These ServicePointManager settings apply to the whole process, so they also
                // affect every web request the program makes after this call.
                System.Net.ServicePointManager.MaxServicePointIdleTime = 0;
                if(SecurityProtocolType.Ssl3.ToString() == "Ssl3")
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3;
                else if(SecurityProtocolType.Ssl3.ToString() == "Tls")
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls;
                else if (SecurityProtocolType.Ssl3.ToString() == "Tls11")
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11;
                else if (SecurityProtocolType.Ssl3.ToString() == "Tls12")
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                else
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3;

                oReturnStatus = oJson.API_Request("http://www.licensing.example/productactivation/api/productactivation/licensecount", "POST", oReturnStatus.pro_description);
				// Each stage reports failure through pro_status. Throwing here lets the single
				// catch turn it into the returned false status.
				if (!oReturnStatus.pro_status)
				{
					throw (new Exception("An Error occurred While checking licensecount " + oReturnStatus.pro_description));
				}
				// get result in json
				oJsonResult = new Common.JsonResult();
				oReturnStatus = oJson.Json_Return(oReturnStatus.pro_description, oJsonResult);
				if (!oReturnStatus.pro_status)
				{
					throw (new Exception(oReturnStatus.pro_description));
				}
				oJsonResult = (Common.JsonResult) oReturnStatus.pro_object;
				// A Status of "0" in the parsed reply is treated as failure, and its Result text,
				// with underscores removed, becomes the error message.
				if (oJsonResult.Status.ToString() == "0")
					throw (new Exception(oJsonResult.Result.Replace("_", "") + oReturnStatus.pro_description));

				return new Common.ReturnStatus(true, "success");
				
			}
            catch (Exception ex)
            {
                return new Common.ReturnStatus(false, ex.Message);
            }
        }

		/// <summary>
		/// Starts the DSLite program with a fixed first token, the financial year and the PDF
		/// folder joined by commas, then blocks until it exits. If the program is missing, it only
		/// shows a message.
		/// </summary>
		private void DSLite(string strPDFFolder)
		{
			if (System.IO.File.Exists(strDSLITEPath))
			{
				using (Process proDSLite = new Process())
				{
					proDSLite.StartInfo.FileName = strDSLITEPath;
					proDSLite.StartInfo.Arguments = "@TrTellania#," + Program.strFinancialYear +","+ strPDFFolder;
					proDSLite.Start();
					proDSLite.WaitForExit();
				}
			}
			else
			{
				MessageBox.Show("DSLite application not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Streams the response from the URL into DestinationPath in 1 KB chunks, moving the
		/// caller's progress bar as data arrives. File.Create needs the destination folder to exist
		/// already.
		/// </summary>
		private void DownloadUpgrade(string strUpgradeURL, string DestinationPath,ref System.Windows.Forms.ProgressBar pb)
		{
			// Code to download the file.
			System.Net.WebRequest webRequest;
			System.Net.WebResponse webResponse;
			System.IO.Stream Stream, fStream;  //Here "fStream" is used for Writing into file. 
			byte[] Buffer = new byte[1024];
			webRequest = WebRequest.Create(strUpgradeURL);
            using (webResponse = webRequest.GetResponse())
			using (Stream = webResponse.GetResponseStream())
			{
			//Length of the file.
            pb.Maximum = (int)Math.Max(webResponse.ContentLength, 0); 
			pb.Value = 0; 
			int bytesSize; 
			int Readcount = 0; 
			bytesSize = 0; 
			using (fStream = System.IO.File.Create(DestinationPath))
			do 
			{
				bytesSize = Stream.Read(Buffer, 0, 1024); 
				if (bytesSize <= 0) break;
				fStream.Write(Buffer, 0, bytesSize); 
				// Progress adds 1024 per read whatever was actually read, and the value is set
				// only while below Maximum, because a larger value makes the ProgressBar throw.
				// For a 2500-byte file whose reads fill the buffer, the bar reaches 2048 and stays
				// there after the third chunk.
				Readcount = Readcount + 1024; 
				if (Readcount < pb.Maximum) pb.Value = Readcount;
				// The download runs on the UI thread, so DoEvents lets the form repaint the bar
				// between chunks. It also lets clicks on other controls be handled while the
				// download is still going.
				Application.DoEvents(); 
			} while (true);
			 
			fStream.Dispose(); 
			Stream.Dispose(); 
			webResponse.Close(); 
			}
			GC.Collect();
		}

		/// <summary>
		/// Empties the upgrade folder, downloads Upgrade.exe into it and starts it. The finally
		/// block restores the button, cursor and progress bar whatever happens.
		/// </summary>
		private void btnDownloadeTds_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.btnDownloadeTds.Enabled = false;
				this.progressBar1.Visible = true;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				// Deleting and recreating the folder leaves only the new download in it.
				// btnDownloadCorrection_Click uses the same folder, so each download removes the
				// other's file.
				if (!System.IO.Directory.Exists(strUpgradePath))
				{
					System.IO.Directory.CreateDirectory(strUpgradePath);
				}
				else
				{
					System.IO.Directory.Delete(strUpgradePath, true);
					System.IO.Directory.CreateDirectory(strUpgradePath);
				}
				
				DownloadUpgrade(strUpgradeURL, strUpgradePath + "\\Upgrade.exe",ref progressBar1);
				
				MessageBox.Show("Download Completed!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);

				// Starting the file has its own try, so a launch failure is reported after the
				// completed message and does not reach the outer catch.
				try
				{
					if (System.IO.File.Exists(strUpgradePath + "\\Upgrade.exe"))
					{	
						Process.Start(strUpgradePath + "\\Upgrade.exe");
					}
					else
					{
						MessageBox.Show("Upgrade not found.Please Download again.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
						btnDownloadeTds.Enabled = true;
					}
				}
				catch(System.Exception ex)
				{
					MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.btnDNF.Enabled = true;
				this.btnTracesLogIn.Enabled = true;
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				this.btnDownloadeTds.Enabled = true; 
				this.progressBar1.Visible = false;
			}
		}

		/// <summary>
		/// Follows the same steps as btnDownloadeTds_Click, but for ExcelCorrection.exe fetched
		/// from strUpgradeURLCorrection into the same folder.
		/// </summary>
		private void btnDownloadCorrection_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.btnDownloadCorrection.Enabled = false;
				this.progressBar1.Visible = true;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				if (!System.IO.Directory.Exists(strUpgradePath))
				{
					System.IO.Directory.CreateDirectory(strUpgradePath);
				}
				else
				{
					System.IO.Directory.Delete(strUpgradePath, true);
					System.IO.Directory.CreateDirectory(strUpgradePath);
				}
				
				this.DownloadUpgrade(strUpgradeURLCorrection, strUpgradePath + "\\ExcelCorrection.exe",ref progressBar1);
				
				MessageBox.Show("Download Completed!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);

				try
				{
					if (System.IO.File.Exists(strUpgradePath + "\\ExcelCorrection.exe"))
					{	
						Process.Start(strUpgradePath + "\\ExcelCorrection.exe");
					}
					else
					{
						MessageBox.Show("Upgrade not found.Please Download again.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
						btnDownloadCorrection.Enabled = true;
					}
				}
				catch(System.Exception ex)
				{
					MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.btnDNF.Enabled = true;
				this.btnTracesLogIn.Enabled = true;
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				this.btnDownloadCorrection.Enabled = true; 
				this.progressBar1.Visible = false;
			}
		}

		/// <summary>
		/// Opens the downloads page with the system's default handler for the link.
		/// </summary>
		private void lblDownloadUpgrade_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://www.downloads.example/downloads.aspx");
		}

		/// <summary>
		/// Prints Form 281 for the selected challan. The three checks return before the try, so
		/// they run without the wait cursor or the disabled button.
		/// </summary>
		private void btnChallanPrint_Click(object sender, System.EventArgs e)
		{			
			if (cmbChallanNo.Text == "")
			{
				MessageBox.Show("Select Challan Number",strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				cmbChallanNo.Focus();
				return;
			}			
			else if(cmbTDSCode.Text == "")
			{
				MessageBox.Show("Select TDS Code",strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				cmbTDSCode.Focus();
				return;
			}
			else if (optCompanies.Checked == false && optOtherCompanies.Checked == false)
			{
				MessageBox.Show("Select option from Companies and Other than Companies ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				btnChallanPrint.Enabled = false;
				String strError = "";
				eTDSWizard.PrintModule.Print objPrintFF = new eTDSWizard.PrintModule.Print(strApplicationPath);

				DataSet dsChallanPrintModify = new DataSet();
				// Only rows whose ChallanDetailRecordNumber equals the selected text are kept. If
				// none match, CopyToDataTable throws InvalidOperationException and the catch shows
				// its message. If several match, only the first row gets the print fields.
				DataTable dtChallanModified = dsChallanPrint.Tables["ChallanDetails"].AsEnumerable().Where(s => s.Field<string>("ChallanDetailRecordNumber") == cmbChallanNo.Text).CopyToDataTable();
				dtChallanModified.TableName = "ChallanDetails";
				dtChallanModified.Columns.Add("TDSCode");
				dtChallanModified.Columns.Add("CompanyOtherThanCompany");
				dtChallanModified.Columns.Add("ChequeDrownOn");
				dtChallanModified.Columns.Add("ChequeDate");
				dtChallanModified.Columns.Add("PrintingDate");
				
				dtChallanModified.Rows[0]["TDSCode"] = cmbTDSCode.Text;
				// Columns added by name alone are string columns, so the bool is stored as "True"
				// or "False".
				dtChallanModified.Rows[0]["CompanyOtherThanCompany"] = optCompanies.Checked;
				dtChallanModified.Rows[0]["ChequeDrownOn"] = txtBankName.Text;
				dtChallanModified.Rows[0]["ChequeDate"] =dtpChequeDate.Text;
				dtChallanModified.Rows[0]["PrintingDate"] = dtpChallanPrintDate.Text;
				dtChallanModified.AcceptChanges();
				
				// The report gets a copy of dsChallanPrint with ChallanDetails swapped for the
				// one-row table. The form's own data set therefore keeps all challans and gains no
				// print columns.
				dsChallanPrintModify = dsChallanPrint.Copy();
				dsChallanPrintModify.Tables.Remove("ChallanDetails");
				dsChallanPrintModify.Tables.Add(dtChallanModified);

				// GeneratingForm281Report returns false with the reason in strError, and an empty
				// reason falls back to a generic message.
				bool blnChallan = objPrintFF.GeneratingForm281Report(dsChallanPrintModify, "BatchHeader", "ChallanDetails", "true", out strError);

				if (blnChallan == false)
				{
					if (strError != "")
						MessageBox.Show(strError, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
					else
						MessageBox.Show("Error occoured", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				
			}			
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message,strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				GC.Collect();
				this.Cursor = System.Windows.Forms.Cursors.Default;
				btnChallanPrint.Enabled = true;
			}
		}

		/// <summary>
		/// Starts the e-payment program with deductor details from the first row of BatchHeader
		/// plus the form's choices, and blocks until it exits.
		/// </summary>
		private void btnePayment_Click(object sender, System.EventArgs e)
		{
			try
			{
				// GetIsNetworkAvailable only tells whether any network interface is up, not
				// whether the internet can be reached.
				if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
				{
					MessageBox.Show("Internet connection not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				btnePayment.Enabled = false;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				if (System.IO.File.Exists(strePaymentApplication))
				{
					string strTypeOfPayment, strFinancialYear, strTDSCode;
					string strTANNumber = dsChallanPrint.Tables["BatchHeader"].Rows[0]["TaxAccountNumber"].ToString();
					string strNameOfEmployer = dsChallanPrint.Tables["BatchHeader"].Rows[0]["NameofEmployer"].ToString();
					string strAddressLine1 = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorAddress1"].ToString();
					string strAddressLine2 = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorAddress2"].ToString();
					string strAddressLine3 = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorAddress3"].ToString(); 
					string strAddressLine4 = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorAddress4"].ToString(); 
					string strAddressLine5 = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorAddress5"].ToString(); 
					string strState = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorState"].ToString();
					string strZipCode = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorPIN"].ToString(); 
					string strEmailId = dsChallanPrint.Tables["BatchHeader"].Rows[0]["DeductorEmailID"].ToString(); 
					string strChequeDrawOn, strmobileno;strmobileno = dsChallanPrint.Tables["BatchHeader"].Rows[0]["Mobilenumber"].ToString(); 
					if (optCompanies.Checked)
						strTypeOfPayment = "0020";
					else
						strTypeOfPayment = "0021";
					// The year after the one chosen in cmbFY1 is built from its digits. For
					// "2023-24", 2023 + 1 gives 2024 and "23" + 2 gives 25, so "2024-25" is
					// passed. A text too short or not numeric makes Substring or int.Parse throw,
					// and the catch reports it.
					strFinancialYear = (int.Parse(cmbFY1.Text.Substring(0, 4)) + 1) + "-" + (int.Parse(cmbFY1.Text.Substring(2, 2)) + 2);
					strTDSCode = cmbTDSCode.Text;
					strChequeDrawOn = txtBankName.Text;
					
					using(Process proePayment = new Process())
					{
						proePayment.StartInfo.FileName = strePaymentApplication;
						// Fifteen values are joined with ~ in a fixed order, so the receiving
						// program reads them by position. A value that contains ~ shifts every
						// field after it.
						proePayment.StartInfo.Arguments = strTypeOfPayment + "~" + strTDSCode + "~" + strFinancialYear + "~" + strTANNumber + "~" + strNameOfEmployer + "~" + strAddressLine1 + "~" + strAddressLine2 + "~" + strAddressLine3 + "~" + strAddressLine4 + "~" + strAddressLine5 + "~" + strState + "~" + strZipCode + "~" + strChequeDrawOn + "~" + strEmailId +"~" + strmobileno;
						proePayment.Start();
						proePayment.WaitForExit();
					}
				}
				else
				{
					MessageBox.Show("ePayment application not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				btnePayment.Enabled = true;
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Fills the CSI HTML template with the TAN and a date range, writes it as CsiDownload.htm
		/// in the startup folder and loads it in wb. wb_DocumentCompleted then clicks the download
		/// element.
		/// </summary>
		public void CsiFile(string TANDeductorVal, string StrFinYear)
		{
			try
			{
				// Removing the handler before adding it means a repeated call to CsiFile does not
				// add a second click per page load.
				wb.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(wb_DocumentCompleted);
				wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wb_DocumentCompleted);


				string strsCurrentdate;
				// StrFinYear is read by position. For "202324" the cut-off is 20240630. If today
				// is before that date, the range ends today in dd/MM/yyyy form; otherwise it ends
				// on 30/06/2024.
				if (int.Parse(StrFinYear.Substring(0, 2) + StrFinYear.Substring(4, 2) + "0630") >
					int.Parse(DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00")))
				{
					strsCurrentdate = DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Year.ToString();
				}
				else
				{
					strsCurrentdate = "30/06/" + StrFinYear.Substring(0, 2) + StrFinYear.Substring(4, 2);
				}

				StreamReader sr = new StreamReader(strTempCSIFile);
				string allData = sr.ReadToEnd();
			
				var tw = new StreamWriter(Application.StartupPath + "\\CsiDownload.htm");
				allData = allData.Replace("TAN_OF_DEDUCTOR", TANDeductorVal);
			
				// The start date is always 1 April of the year in the first four characters, for
				// both the T_ and H_ sets of placeholders.
				allData = allData.Replace("T_FROM_DT_DD", "01");
				allData = allData.Replace("T_FROM_DT_MM", "04");
				allData = allData.Replace("T_FROM_DT_YY", StrFinYear.Substring(0, 4));
			
				// The end date's day, month and year are cut from fixed positions of the
				// dd/MM/yyyy string built above.
				allData = allData.Replace("T_TO_DT_DD", strsCurrentdate.Substring(0, 2));
				allData = allData.Replace("T_TO_DT_MM", strsCurrentdate.Substring(3, 2));
				allData = allData.Replace("T_TO_DT_YY", strsCurrentdate.Substring(6, 4));

				allData = allData.Replace("H_FROM_DT_DD", "01");
				allData = allData.Replace("H_FROM_DT_MM", "04");
				allData = allData.Replace("H_FROM_DT_YY", StrFinYear.Substring(0, 4));
			
				allData = allData.Replace("H_TO_DT_DD", strsCurrentdate.Substring(0, 2));
				allData = allData.Replace("H_TO_DT_MM", strsCurrentdate.Substring(3, 2));
				allData = allData.Replace("H_TO_DT_YY", strsCurrentdate.Substring(6, 4));

				tw.Write(allData);
				sr.Close();
				tw.Close();
				// The page is loaded only after both files are closed, so the browser reads the
				// fully written file.
				wb.Navigate(Application.StartupPath + "\\CsiDownload.htm");
				Application.DoEvents();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs after each page load in wb and focuses and clicks the DOWLOADFILE element. A page
		/// without that element throws, and any error shows the same fixed message.
		/// </summary>
		private void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			try
			{
				wb.Document.GetElementById("DOWLOADFILE").Focus();
				wb.Document.GetElementById("DOWLOADFILE").InvokeMember("click");
				Application.DoEvents();
			}
			catch (System.Exception)
			{
				MessageBox.Show("Unable to download CSI file.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion
	}
}
