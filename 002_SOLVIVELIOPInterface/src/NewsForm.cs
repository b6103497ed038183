using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// Shows QUALAVIO news: the newest file in Parameter.NewsLocalDownloadPath, each file once per
/// process. Use the one Instance.
/// </summary>
public class NewsForm : Form
{
    private System.ComponentModel.IContainer components = null;
    private Label labelHeadline;
    private TextBox textBoxNews;
    private Button buttonOK;

    private static NewsForm instance = null;
    // The file last shown (path and write time), so an unchanged file is shown only once.
    private string shownFile = null;

    /// <summary>
    /// The one news form of this process, created on first use.
    /// </summary>
    public static NewsForm Instance
    {
        get
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new NewsForm();
            }
            return instance;
        }
    }

    public NewsForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Shows the newest file (by last write time) in Parameter.NewsLocalDownloadPath, unless the
    /// path is empty or missing, it holds no file, or that file was already shown.
    /// </summary>
    public void CheckForUpdate()
    {
        string path = IOPConnection.Instance.Parameter.NewsLocalDownloadPath;
        if (String.IsNullOrEmpty(path) || !Directory.Exists(path))
        {
            return;
        }
        FileInfo newest = new DirectoryInfo(path).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
        if (newest == null)
        {
            return;
        }
        string key = newest.FullName + "|" + newest.LastWriteTimeUtc.Ticks;
        if (key == shownFile)
        {
            return;
        }

        string text;
        try
        {
            text = File.ReadAllText(newest.FullName);
        }
        catch (IOException)
        {
            return;
        }
        catch (UnauthorizedAccessException)
        {
            return;
        }
        shownFile = key;
        // A TextBox breaks lines only at CR LF.
        textBoxNews.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        textBoxNews.Select(0, 0);
        ShowDialog(IOPConnection.Instance.Owner);
    }

    private void NewsForm_Load(object sender, EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen(); // no parent to centre on
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        labelHeadline = new Label();
        textBoxNews = new TextBox();
        buttonOK = new Button();
        SuspendLayout();

        labelHeadline.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        labelHeadline.Location = new Point(12, 12);
        labelHeadline.Name = "labelHeadline";
        labelHeadline.Size = new Size(536, 20);
        labelHeadline.TabIndex = 0;
        labelHeadline.Text = "News from QUALAVIO";

        textBoxNews.BackColor = SystemColors.Window;
        textBoxNews.Location = new Point(12, 40);
        textBoxNews.Multiline = true;
        textBoxNews.Name = "textBoxNews";
        textBoxNews.ReadOnly = true;
        textBoxNews.ScrollBars = ScrollBars.Vertical;
        textBoxNews.Size = new Size(536, 300);
        textBoxNews.TabIndex = 1;

        buttonOK.DialogResult = DialogResult.OK;
        buttonOK.Location = new Point(442, 350);
        buttonOK.Name = "buttonOK";
        buttonOK.Size = new Size(106, 23);
        buttonOK.TabIndex = 2;
        buttonOK.Text = "OK";

        AcceptButton = buttonOK;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.Window;
        CancelButton = buttonOK;
        ClientSize = new Size(560, 385);
        Controls.Add(labelHeadline);
        Controls.Add(textBoxNews);
        Controls.Add(buttonOK);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "NewsForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "QUALAVIO Online Licence";
        Load += new EventHandler(NewsForm_Load);

        ResumeLayout(false);
        PerformLayout();
    }
    #endregion
}
}
