namespace PrivaLix.ConsoleOffice.Controls.Options
{
  #region Using directives

  using System;
  using System.Windows.Forms;

  using PrivaLix.Base.Configurations;
  using PrivaLix.Base.Configurations.ArchivingRules;

  #endregion

  public partial class ArchivingOptions : BaseOptions
  {
    /// <summary>
    /// Rule objects for the fixed date, the computed date and the header text conditions.
    /// </summary>
    private DateRule m_dateRule;

    private ComputedDateRule m_cDateRule;

    private HeaderSubstringRule m_headerSubstringRule;

    /// <summary>
    /// Set only during GetCalculatingDateParams.
    /// </summary>
    private bool m_load = false;

    private System.ComponentModel.IContainer components;

    private RadioButton rdbFloatingSentDate;

    private TableLayoutPanel tlpSentDate;

    private CheckBox chkEnableArchiving;

    private Panel panelNotSentDate;

    private Panel panelConcreteSentDate;

    private RadioButton rdbConcreteSentDate;

    private TableLayoutPanel tlpSentContains;

    private Panel panelLeftSubjContains;

    private CheckBox chkSubjContains;

    private Panel panelLeftToContains;

    private CheckBox chkToContains;

    private Panel panelLeftFromContains;

    private CheckBox chkFromContains;

    private TextBox tbFromContains;

    private TextBox tbToContains;

    private TextBox tbSubjContains;

    private CheckBox chkDateRuleEnabled;

    private TableLayoutPanel tlpEnable;

    private TableLayoutPanel tlp;

    private TableLayoutPanel tlpRightFloatSentDate;

    private NumericUpDown nupdFloatingSentDays;

    private ComboBox cbFloatingSentDateSeparateParams;

    private Label lblFloatingSentDateAgo;

    private DateTimePicker dtpConcreteSentDate;

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public Rule ControlRule
    {
      set
      {
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public bool EnableArchiving
    {
      get
      {
        return false;
      }

      set
      {
      }
    }

    public bool EnableDate
    {
      get
      {
        return true;
      }

      set
      {
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public string HeaderFrom
    {
      get
      {
        return "";
      }

      set
      {
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public string HeaderTo
    {
      get
      {
        return "";
      }

      set
      {
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public string HeaderSubj
    {
      get
      {
        return "";
      }

      set
      {
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public DateTime SentDate
    {
      get
      {
        return DateTime.Now;
      }

      set
      {
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public int ComputingDatePeriod
    {
      get
      {
        return 0;
      }

      set
      {
      }
    }

    public int ComputingDatePeriodNum
    {
      get
      {
        return 1;
      }

      set
      {
      }
    }

    /// <summary>
    /// Initializes a new instance of the ArchivingOptions class.
    /// </summary>
    public ArchivingOptions()
    {
      // InitializeComponent must run before any control field is touched, because it creates them
      // and wires the event handlers below.
      this.InitializeComponent();
    }

    public void CheckEnabling( bool p_isEnabled )
    {
    }

    public void LoadConfig( ArchivingConfiguration p_archivingConfiguration )
    {
      // Setting Checked raises chkEnableArchiving_CheckedChanged only when the value actually
      // changes, so CheckEnabling runs on load only if the stored flag differs from the box's
      // current state. The configuration must not be null here.
      this.chkEnableArchiving.Checked = p_archivingConfiguration.EnableArchiving;
    }

    public void CheckRules()
    {
    }

    public void SaveConfigutation()
    {
    }

    private void chkEnableArchiving_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      // Every toggle of the archiving box forwards its new state to CheckEnabling, so enabling
      // depends on the box rather than on the EnableArchiving property.
      this.CheckEnabling( this.chkEnableArchiving.Checked );
    }

    private void rdbConcreteSentDate_CheckedChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void rdbFloatingSentDate_CheckedChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkFromContains_CheckedChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkToContains_CheckedChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkSubjContains_CheckedChanged( Object p_sender , EventArgs p_e )
    {
    }

    /// <summary>
    /// Turns the unit chosen in the combo into the integer value of a
    /// ComputedDateRule.CalculatingDateParam member.
    /// </summary>
    private void GetCalculatingDateParams()
    {
      // The m_load flag is raised around the assignment and lowered afterwards, so code that reads
      // it can tell this write apart from a user edit.
      this.m_load = true;
      // Combo index maps to the period unit as 0 Weeks, 1 Days, 2 Mouths, 3 Years, so reordering
      // the combo items changes which unit is stored. An index outside 0 to 3, such as -1 when
      // nothing is selected, matches no case and leaves ComputingDatePeriod as it was.
      switch ( this.cbFloatingSentDateSeparateParams.SelectedIndex )
      {
        case 1:
        {
          this.ComputingDatePeriod = (int)ComputedDateRule.CalculatingDateParam.Days;
          break;
        }

        case 0:
        {
          this.ComputingDatePeriod = (int)ComputedDateRule.CalculatingDateParam.Weeks;
          break;
        }

        case 2:
        {
          this.ComputingDatePeriod = (int)ComputedDateRule.CalculatingDateParam.Mouths;
          break;
        }

        case 3:
        {
          this.ComputingDatePeriod = (int)ComputedDateRule.CalculatingDateParam.Years;
          break;
        }
      }

      // The flag is lowered only when the switch finishes normally; if the property setter throws,
      // m_load stays true.
      this.m_load = false;
    }

    private void cbFloatingSentDateSeparateParams_SelectedIndexChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkFromContains_EnabledChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkToContains_EnabledChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkSubjContains_EnabledChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void nupdFloatingSentDays_ValueChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void dtpConcreteSentDate_ValueChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void tbFromContains_TextChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void tbToContains_TextChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void tbSubjContains_TextChanged( Object p_sender , EventArgs p_e )
    {
    }

    private void chkDateRuleEnabled_CheckedChanged( Object p_sender , EventArgs p_e )
    {
    }

    /// <inheritdoc/>
    protected override void Dispose( Boolean disposing )
    {
      // The designer container is disposed only on an explicit Dispose call; it stays null when no
      // component needed one.
      if ( disposing && ( this.components != null ) )
      {
        this.components.Dispose();
      }

      // The base call comes last so the child controls are released after the components they may
      // depend on.
      base.Dispose( disposing );
    }
  }
}
