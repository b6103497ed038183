/*
 * Small progress window with a spinner and a status label, shown while the caller does work on the
 * UI thread. The caller creates it, optionally with a title, calls ShowForm, updates StatusText as
 * the work proceeds, and ends with CloseForm. Each step pumps pending window messages, so the
 * label and spinner repaint even though the caller is blocking the message loop.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
public class StatusForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Label labelStatusText;
    private SpinningProgress spinningProgress1;

    public StatusForm()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
    }

    public StatusForm(string title)
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
        this.Text = title;
    }

    /// <summary>
    /// Write-only. DoEvents repaints the new text at once, but it also runs any other queued input
    /// handlers.
    /// </summary>
    public string StatusText
    {
        set
        {
            labelStatusText.Text = value;
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Shown modeless and owned by FormParent; centring after Show places it over the parent.
    /// </summary>
    public void ShowForm(Form FormParent)
    {
        Show(FormParent);
        CenterToParent();
        Application.DoEvents();
    }

    /// <summary>
    /// Disposes the form after closing, so this instance cannot be shown again.
    /// </summary>
    public void CloseForm()
    {
        Close();
        base.Dispose();
    }

    private void StatusForm_Load(object sender, System.EventArgs e)
    {
        if (Owner == null)
        {
            CenterToScreen();
        }                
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
        this.labelStatusText = new System.Windows.Forms.Label();
        this.spinningProgress1 = new IOPInterface.SpinningProgress();
        this.SuspendLayout();
        // 
        // labelStatusText
        // 
        this.labelStatusText.AutoSize = true;
        this.labelStatusText.Location = new System.Drawing.Point(57, 18);
        this.labelStatusText.Name = "labelStatusText";
        this.labelStatusText.Size = new System.Drawing.Size(0, 13);
        this.labelStatusText.TabIndex = 0;
        // 
        // spinningProgress1
        // 
        this.spinningProgress1.AutoIncrementFrequency = 100;
        this.spinningProgress1.BehindTransistionSegmentIsActive = false;
        this.spinningProgress1.Location = new System.Drawing.Point(12, 10);
        this.spinningProgress1.Name = "spinningProgress1";
        this.spinningProgress1.Size = new System.Drawing.Size(30, 30);
        this.spinningProgress1.TabIndex = 1;
        this.spinningProgress1.TransistionSegment = 9;
        // 
        // StatusForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoSize = true;
        this.ClientSize = new System.Drawing.Size(240, 52);
        this.Controls.Add(this.spinningProgress1);
        this.Controls.Add(this.labelStatusText);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "StatusForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "QUALAVIO Online Licence";
        this.TopMost = true;
        this.Load += new System.EventHandler(this.StatusForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
}
