using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrivaLix.Base.DataItems;

namespace PrivaLix.ConsoleOffice.Controls.Options
{
  /// <summary>
  /// StorageOptions Class
  /// </summary>
  public class StorageOptions : BaseOptions
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblDescription;
    private System.Windows.Forms.Button btnBrowse;
    private System.Windows.Forms.TextBox txtDataPath;
    private System.Windows.Forms.Label lblDataPath;
    private System.Windows.Forms.Label lblDiskInformation;
    private System.Windows.Forms.Label lblBackupSizeValue;
    private System.Windows.Forms.Label lblBackupSize;
    private System.Windows.Forms.Label lblFreeSpaceValue;
    private System.Windows.Forms.Label lblFreeSpace;
    private System.Windows.Forms.Label lblDiskSizeValue;
    private System.Windows.Forms.Label lblDiskSize;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

    /// <summary>
    /// Gets or sets the storage path.
    /// </summary>
    /// <value>
    /// The storage path.
    /// </value>
    [Localizable(false)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DataPath
    {
      get { return txtDataPath.Text.Trim(); }
      set { txtDataPath.Text = value.Trim(); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is valid.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </value>
    public override bool IsValid
    {
      // Checks the disk on every read. A blank path or a folder that does not exist gives false.
      get { return Directory.Exists(txtDataPath.Text.Trim()); }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StorageOptions"/> class.
    /// </summary>
    public StorageOptions()
    {
      // Initialize the user interface
      InitializeComponent();
      // What ShowErrorMessage says when IsValid is false
      m_errorMessage = Properties.Resources.strDataPathIsNotSpecified;
      m_invalidControl = txtDataPath;
    }

    /// <summary>
    /// Formats a byte count for the labels.
    /// </summary>
    private static string HumanReadableFilesize(long p_bytes)
    {
      return Utils.Convert.FormatBytes(p_bytes);
    }

    /// <summary>
    /// Updates the size of the backup.
    /// </summary>
    public async void UpdateBackupSize(string p_email = null)
    {
      // Each edit of the path starts another call that is not awaited, so the labels show
      // whichever call finishes last. Any exception, such as a drive that is not ready, is
      // swallowed and leaves the labels as they were.
      try
      {
        var info = await App.Instance.GetStorageInfoAsync(p_email);
        // Takes the root, e.g. D:\Backup\Mail gives D:\, the form DriveInfo.Name uses. The match
        // below ignores case, and a UNC path matches no drive.
        var driveLetter = IsValid ? DataPath.Substring(0, 3) : string.Empty;
        var drive = string.IsNullOrWhiteSpace(driveLetter) ? null : DriveInfo.GetDrives().FirstOrDefault(p_drive => p_drive.Name.Equals(driveLetter, StringComparison.OrdinalIgnoreCase));

        // A null result shows as zero.
        lblBackupSizeValue.Text = HumanReadableFilesize(info == null ? 0 : info.Length);
        // TotalFreeSpace counts all free bytes on the volume and ignores per-user quotas.
        lblFreeSpaceValue.Text = drive == null ? @"<NONE>" : "{0} / {1}".FormatWith(HumanReadableFilesize(drive.TotalFreeSpace), drive.VolumeLabel);
        lblDiskSizeValue.Text = drive == null ? @"<NONE>" : "{0} / {1}".FormatWith(HumanReadableFilesize(drive.TotalSize), drive.VolumeLabel);
      }
      catch
      {
        // ignored
      }
    }

    /// <summary>
    /// Handles the Click event of the btnBrowse control.
    /// </summary>
    /// <param name="p_sender">The source of the event.</param>
    /// <param name="p_e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void btnBrowse_Click(object p_sender, EventArgs p_e)
    {
      folderBrowserDialog.SelectedPath = txtDataPath.Text;
      if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
      {
        // Going through DataPath trims the path. The TextChanged handler then refreshes the sizes.
        DataPath = folderBrowserDialog.SelectedPath;
      }
    }

    /// <summary>
    /// Handles the TextChanged event of the txtDataPath control.
    /// </summary>
    /// <param name="p_sender">The source of the event.</param>
    /// <param name="p_e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void txtDataPath_TextChanged(object p_sender, EventArgs p_e)
    {
      // Runs on every edit, including values set from code.
      UpdateBackupSize();
      OnChanged();
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblDescription = new System.Windows.Forms.Label();
      this.btnBrowse = new System.Windows.Forms.Button();
      this.txtDataPath = new System.Windows.Forms.TextBox();
      this.lblDataPath = new System.Windows.Forms.Label();
      this.lblDiskInformation = new System.Windows.Forms.Label();
      this.lblBackupSizeValue = new System.Windows.Forms.Label();
      this.lblBackupSize = new System.Windows.Forms.Label();
      this.lblFreeSpaceValue = new System.Windows.Forms.Label();
      this.lblFreeSpace = new System.Windows.Forms.Label();
      this.lblDiskSizeValue = new System.Windows.Forms.Label();
      this.lblDiskSize = new System.Windows.Forms.Label();
      this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.SuspendLayout();
      // 
      // lblDescription
      // 
      this.lblDescription.Location = new System.Drawing.Point(10, 9);
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.Size = new System.Drawing.Size(300, 23);
      this.lblDescription.TabIndex = 7;
      this.lblDescription.Text = "The Data location is where the office item files are saved to.";
      // 
      // btnBrowse
      // 
      this.btnBrowse.Location = new System.Drawing.Point(234, 32);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.Size = new System.Drawing.Size(75, 23);
      this.btnBrowse.TabIndex = 6;
      this.btnBrowse.Text = "Browse...";
      this.btnBrowse.UseVisualStyleBackColor = true;
      this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
      // 
      // txtDataPath
      // 
      this.txtDataPath.Location = new System.Drawing.Point(80, 33);
      this.txtDataPath.Name = "txtDataPath";
      this.txtDataPath.Size = new System.Drawing.Size(148, 20);
      this.txtDataPath.TabIndex = 5;
      this.txtDataPath.TextChanged += new System.EventHandler(this.txtDataPath_TextChanged);
      // 
      // lblDataPath
      // 
      this.lblDataPath.AutoSize = true;
      this.lblDataPath.Location = new System.Drawing.Point(10, 36);
      this.lblDataPath.Name = "lblDataPath";
      this.lblDataPath.Size = new System.Drawing.Size(37, 13);
      this.lblDataPath.TabIndex = 4;
      this.lblDataPath.Text = "Data : ";
      // 
      // lblDiskInformation
      // 
      this.lblDiskInformation.Location = new System.Drawing.Point(10, 130);
      this.lblDiskInformation.Name = "lblDiskInformation";
      this.lblDiskInformation.Size = new System.Drawing.Size(300, 23);
      this.lblDiskInformation.TabIndex = 8;
      this.lblDiskInformation.Text = "Disk Information : ";
      // 
      // lblBackupSizeValue
      // 
      this.lblBackupSizeValue.AutoSize = true;
      this.lblBackupSizeValue.Location = new System.Drawing.Point(133, 156);
      this.lblBackupSizeValue.Name = "lblBackupSizeValue";
      this.lblBackupSizeValue.Size = new System.Drawing.Size(13, 13);
      this.lblBackupSizeValue.TabIndex = 11;
      this.lblBackupSizeValue.Text = "0";
      // 
      // lblBackupSize
      // 
      this.lblBackupSize.AutoSize = true;
      this.lblBackupSize.Location = new System.Drawing.Point(12, 156);
      this.lblBackupSize.Name = "lblBackupSize";
      this.lblBackupSize.Size = new System.Drawing.Size(113, 13);
      this.lblBackupSize.TabIndex = 10;
      this.lblBackupSize.Text = "Current Backup Size : ";
      // 
      // lblFreeSpaceValue
      // 
      this.lblFreeSpaceValue.AutoSize = true;
      this.lblFreeSpaceValue.Location = new System.Drawing.Point(133, 184);
      this.lblFreeSpaceValue.Name = "lblFreeSpaceValue";
      this.lblFreeSpaceValue.Size = new System.Drawing.Size(55, 13);
      this.lblFreeSpaceValue.TabIndex = 13;
      this.lblFreeSpaceValue.Text = "<NONE>";
      // 
      // lblFreeSpace
      // 
      this.lblFreeSpace.AutoSize = true;
      this.lblFreeSpace.Location = new System.Drawing.Point(12, 184);
      this.lblFreeSpace.Name = "lblFreeSpace";
      this.lblFreeSpace.Size = new System.Drawing.Size(94, 13);
      this.lblFreeSpace.TabIndex = 12;
      this.lblFreeSpace.Text = "Available Space : ";
      // 
      // lblDiskSizeValue
      // 
      this.lblDiskSizeValue.AutoSize = true;
      this.lblDiskSizeValue.Location = new System.Drawing.Point(133, 212);
      this.lblDiskSizeValue.Name = "lblDiskSizeValue";
      this.lblDiskSizeValue.Size = new System.Drawing.Size(55, 13);
      this.lblDiskSizeValue.TabIndex = 15;
      this.lblDiskSizeValue.Text = "<NONE>";
      // 
      // lblDiskSize
      // 
      this.lblDiskSize.AutoSize = true;
      this.lblDiskSize.Location = new System.Drawing.Point(12, 212);
      this.lblDiskSize.Name = "lblDiskSize";
      this.lblDiskSize.Size = new System.Drawing.Size(63, 13);
      this.lblDiskSize.TabIndex = 14;
      this.lblDiskSize.Text = "Total Size : ";
      // 
      // StorageOptions
      // 
      this.Controls.Add(this.lblDiskSizeValue);
      this.Controls.Add(this.lblDiskSize);
      this.Controls.Add(this.lblFreeSpaceValue);
      this.Controls.Add(this.lblFreeSpace);
      this.Controls.Add(this.lblBackupSizeValue);
      this.Controls.Add(this.lblBackupSize);
      this.Controls.Add(this.lblDiskInformation);
      this.Controls.Add(this.lblDescription);
      this.Controls.Add(this.btnBrowse);
      this.Controls.Add(this.txtDataPath);
      this.Controls.Add(this.lblDataPath);
      this.Name = "StorageOptions";
      this.Size = new System.Drawing.Size(320, 320);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
