/*
 * A Windows Forms options page that edits archiving settings: a master switch, a date rule and
 * header-substring rules for the From, To and Subject fields. The date rule is either a fixed sent
 * date or a computed one, given as a count of units. Rules come in through ControlRule, which
 * copies each rule's values into its controls. CheckRules turns the controls back into three new
 * rule objects and records the first error; IsValid and SaveConfigutation both call it before
 * using the result. The event handlers keep dependent controls enabled or disabled together and
 * call the inherited OnChanged after each edit.
 */
namespace PrivaLix.ConsoleOffice.Controls.Options
{
  #region Using directives

  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;

  using PrivaLix.Base.Configurations;
  using PrivaLix.Base.Configurations.ArchivingRules;

  #endregion

  public partial class ArchivingOptions : BaseOptions
  {
    /// <summary>
    /// These three rule fields hold whatever ControlRule last received, until CheckRules replaces
    /// all three with objects built from the controls.
    /// </summary>
    private DateRule m_dateRule;

    private ComputedDateRule m_cDateRule;

    private HeaderSubstringRule m_headerSubstringRule;

    /// <summary>
    /// Set only while GetCalculatingDateParams runs, so that the ComputingDatePeriod setter leaves
    /// the combo box alone during the combo's own change event.
    /// </summary>
    private bool m_load = false;

    /// <summary>
    /// The unit of the computed date, a ComputedDateRule.CalculatingDateParam value.
    /// </summary>
    private int m_computingDatePeriod;

    private System.ComponentModel.IContainer components;

    private RadioButton rdbFloatingSentDate;

    private TableLayoutPanel tlpSentDate;

    private CheckBox chkEnableArchiving;

    private Panel panelFloatingSentDate;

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
      // Each rule kind fills its own controls; an enabled date rule also picks its kind of date.
      set
      {
        // Only the rule's values are copied; a rule whose Enabled is false leaves EnableDate and
        // the radio buttons as they were. If both date rules arrive enabled, the later one wins,
        // because the radio handlers uncheck each other.
        if ( value is DateRule dateRule )
        {
          this.m_dateRule = dateRule;
          this.SentDate = dateRule.SentDate;
          if ( dateRule.Enabled )
          {
            this.EnableDate = true;
            this.rdbConcreteSentDate.Checked = true;
          }
        }
        else if ( value is ComputedDateRule cDateRule )
        {
          this.m_cDateRule = cDateRule;
          // The count is set before the unit. Setting the unit can change the combo selection, and
          // that change event rewrites ComputingDatePeriod from the combo index.
          this.ComputingDatePeriodNum = cDateRule.DatePeriodNum;
          this.ComputingDatePeriod = cDateRule.DatePeriodType;
          if ( cDateRule.Enabled )
          {
            this.EnableDate = true;
            this.rdbFloatingSentDate.Checked = true;
          }
        }
        else if ( value is HeaderSubstringRule headerRule )
        {
          this.m_headerSubstringRule = headerRule;
          // The header texts and their checkboxes are set independently, so a disabled header
          // check keeps its text.
          this.HeaderFrom = headerRule.FromContains;
          this.HeaderTo = headerRule.ToContains;
          this.HeaderSubj = headerRule.SubjContains;
          this.chkFromContains.Checked = headerRule.FromEnabled;
          this.chkToContains.Checked = headerRule.ToEnabled;
          this.chkSubjContains.Checked = headerRule.SubjEnabled;
        }
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public bool EnableArchiving
    {
      get
      {
        return this.chkEnableArchiving.Checked;
      }

      set
      {
        this.chkEnableArchiving.Checked = value;
      }
    }

    public bool EnableDate
    {
      get
      {
        return this.chkDateRuleEnabled.Checked;
      }

      set
      {
        this.chkDateRuleEnabled.Checked = value;
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public string HeaderFrom
    {
      get
      {
        return this.tbFromContains.Text;
      }

      set
      {
        this.tbFromContains.Text = value;
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public string HeaderTo
    {
      get
      {
        return this.tbToContains.Text;
      }

      set
      {
        this.tbToContains.Text = value;
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.Browsable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    public string HeaderSubj
    {
      get
      {
        return this.tbSubjContains.Text;
      }

      set
      {
        this.tbSubjContains.Text = value;
      }
    }

    /// <summary>
    /// DateTimePicker.Value throws ArgumentOutOfRangeException for dates outside its MinDate and
    /// MaxDate, so a stored rule date outside that range fails here.
    /// </summary>
    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public DateTime SentDate
    {
      get
      {
        return this.dtpConcreteSentDate.Value;
      }

      set
      {
        this.dtpConcreteSentDate.Value = value;
      }
    }

    [System.ComponentModel.Localizable( false )]
    [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
    [System.ComponentModel.Browsable( false )]
    public int ComputingDatePeriod
    {
      get
      {
        return this.m_computingDatePeriod;
      }

      // A value set from outside GetCalculatingDateParams also selects its unit in the combo.
      set
      {
        this.m_computingDatePeriod = value;
        // The bounds check skips unit values with no matching combo entry; the field still stores
        // them, so the getter can return a value the combo does not show.
        if ( !this.m_load && value >= 0 && value < this.cbFloatingSentDateSeparateParams.Items.Count )
          this.cbFloatingSentDateSeparateParams.SelectedIndex = value;
      }
    }

    public int ComputingDatePeriodNum
    {
      get
      {
        // NumericUpDown.Value is a decimal, and the cast drops any fractional part. The setter
        // throws if the value lies outside the control's Minimum and Maximum.
        return (int)this.nupdFloatingSentDays.Value;
      }

      set
      {
        this.nupdFloatingSentDays.Value = value;
      }
    }

    /// <summary>
    /// Initializes a new instance of the ArchivingOptions class.
    /// </summary>
    public ArchivingOptions()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Valid when CheckRules finds no error.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        // Reading IsValid is not free of side effects: it rebuilds all three rule fields and
        // overwrites the error message and invalid control.
        this.CheckRules();
        return this.m_errorMessage == null;
      }
    }

    /// <summary>
    /// The rules can be edited only while archiving is enabled.
    /// </summary>
    public void CheckEnabling( bool p_isEnabled )
    {
      // The date panel needs both the master switch and its own checkbox, so a checked date rule
      // stays greyed out while archiving is off. The header panel follows only the master switch.
      this.chkDateRuleEnabled.Enabled = p_isEnabled;
      this.tlpSentDate.Enabled = p_isEnabled && this.chkDateRuleEnabled.Checked;
      this.tlpSentContains.Enabled = p_isEnabled;
      this.OnChanged();
    }

    public void LoadConfig( ArchivingConfiguration p_archivingConfiguration )
    {
      // Only the master switch is loaded here; the rules reach the page one at a time through
      // ControlRule.
      this.chkEnableArchiving.Checked = p_archivingConfiguration.EnableArchiving;
    }

    /// <summary>
    /// Builds the rules from the controls. With archiving enabled, the first rule with errors gives
    /// the page's error message and the input it is about.
    /// </summary>
    public void CheckRules()
    {
      // At most one date rule comes out enabled, whichever radio button is checked, and both are
      // built whether or not EnableDate is set.
      this.m_dateRule = new DateRule { SentDate = this.SentDate, Enabled = this.EnableDate && this.rdbConcreteSentDate.Checked };
      this.m_cDateRule = new ComputedDateRule { DatePeriodType = this.ComputingDatePeriod, DatePeriodNum = this.ComputingDatePeriodNum, Enabled = this.EnableDate && this.rdbFloatingSentDate.Checked };
      this.m_headerSubstringRule = new HeaderSubstringRule
      {
        FromContains = this.HeaderFrom, FromEnabled = this.chkFromContains.Checked,
        ToContains = this.HeaderTo, ToEnabled = this.chkToContains.Checked,
        SubjContains = this.HeaderSubj, SubjEnabled = this.chkSubjContains.Checked
      };
      this.m_errorMessage = null;
      this.m_invalidControl = null;
      // With archiving off, the rules are still rebuilt but never checked, so the page counts as
      // valid and SaveConfigutation stores them unchecked.
      if ( !this.EnableArchiving )
        return;

      // Picks the text box to point at for a header error. For example, with From unchecked and To
      // checked but blank, it is tbToContains. If no checked box is blank, it falls back to
      // tbSubjContains.
      var headerBox = this.chkFromContains.Checked && string.IsNullOrWhiteSpace( this.HeaderFrom ) ? this.tbFromContains
        : this.chkToContains.Checked && string.IsNullOrWhiteSpace( this.HeaderTo ) ? this.tbToContains : this.tbSubjContains;
      var rules = new Rule[] { this.m_dateRule, this.m_cDateRule, this.m_headerSubstringRule };
      var inputs = new Control[] { this.dtpConcreteSentDate, this.nupdFloatingSentDays, headerBox };
      // The loop stops at the first rule that reports errors, in the order fixed date, computed
      // date, headers, so later rules' errors are not reported. The rules and inputs arrays must
      // stay in the same order.
      for ( var i = 0; i < rules.Length && this.m_errorMessage == null; i++ )
      {
        var errors = rules[i].CheckForErrors();
        if ( errors.Count > 0 )
        {
          // All messages of that one rule are shown together, one per line.
          this.m_errorMessage = string.Join( Environment.NewLine, errors );
          this.m_invalidControl = inputs[i];
        }
      }
    }

    /// <summary>
    /// Writes the archiving switch and the rules into the live configuration.
    /// </summary>
    public void SaveConfigutation()
    {
      // The rules are rebuilt from the controls first, so what is saved matches the screen and
      // never the objects last given to ControlRule. Errors do not stop the save.
      this.CheckRules();
      var archiving = Globals.Instance.Configuration.ArchivingInformation;
      archiving.EnableArchiving = this.EnableArchiving;
      // Replaces the stored list with exactly these three rules, disabled ones included.
      archiving.Rules = new List<Rule> { this.m_dateRule, this.m_cDateRule, this.m_headerSubstringRule };
    }

    private void chkEnableArchiving_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      this.CheckEnabling( this.chkEnableArchiving.Checked );
    }

    private void rdbConcreteSentDate_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      // The two kinds of date sit in separate panels, so each radio button clears the other.
      this.rdbFloatingSentDate.Checked = !this.rdbConcreteSentDate.Checked;
      // Checking the fixed-date radio button unchecks the floating one. That raises the floating
      // handler, which sets this button to true again; since it is already true, no further event
      // follows.
      this.dtpConcreteSentDate.Enabled = this.rdbConcreteSentDate.Checked;
      this.OnChanged();
    }

    private void rdbFloatingSentDate_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      // Mirror of the fixed-date handler: the count and unit controls are editable only while this
      // button is checked.
      this.rdbConcreteSentDate.Checked = !this.rdbFloatingSentDate.Checked;
      this.tlpRightFloatSentDate.Enabled = this.rdbFloatingSentDate.Checked;
      this.OnChanged();
    }

    private void chkFromContains_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      // The EnabledChanged handler is called directly so that the text box also follows the
      // checkbox's Checked state, not just its Enabled state.
      this.chkFromContains_EnabledChanged( p_sender , p_e );
      this.OnChanged();
    }

    private void chkToContains_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      this.chkToContains_EnabledChanged( p_sender , p_e );
      this.OnChanged();
    }

    private void chkSubjContains_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      this.chkSubjContains_EnabledChanged( p_sender , p_e );
      this.OnChanged();
    }

    private void GetCalculatingDateParams()
    {
      // Guards the ComputingDatePeriod setter below so it does not write SelectedIndex back while
      // the combo's own selection is being handled.
      this.m_load = true;
      switch ( this.cbFloatingSentDateSeparateParams.SelectedIndex )
      {
        // Combo positions map to units as 0 to Weeks, 1 to Days, 2 to Mouths and 3 to Years. Any
        // other index, including -1 for no selection, leaves the unit unchanged.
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

      this.m_load = false;
    }

    private void cbFloatingSentDateSeparateParams_SelectedIndexChanged( Object p_sender , EventArgs p_e )
    {
      // The unit is stored before OnChanged runs, so anything reacting to the change reads the new
      // unit.
      this.GetCalculatingDateParams();
      this.OnChanged();
    }

    /// <summary>
    /// Called both for the checkbox's own change and from its CheckedChanged handler.
    /// </summary>
    private void chkFromContains_EnabledChanged( Object p_sender , EventArgs p_e )
    {
      // A text box is editable while its box is both enabled and checked.
      this.tbFromContains.Enabled = this.chkFromContains.Enabled && this.chkFromContains.Checked;
    }

    private void chkToContains_EnabledChanged( Object p_sender , EventArgs p_e )
    {
      this.tbToContains.Enabled = this.chkToContains.Enabled && this.chkToContains.Checked;
    }

    private void chkSubjContains_EnabledChanged( Object p_sender , EventArgs p_e )
    {
      this.tbSubjContains.Enabled = this.chkSubjContains.Enabled && this.chkSubjContains.Checked;
    }

    private void nupdFloatingSentDays_ValueChanged( Object p_sender , EventArgs p_e )
    {
      this.OnChanged();
    }

    private void dtpConcreteSentDate_ValueChanged( Object p_sender , EventArgs p_e )
    {
      this.OnChanged();
    }

    private void tbFromContains_TextChanged( Object p_sender , EventArgs p_e )
    {
      this.OnChanged();
    }

    private void tbToContains_TextChanged( Object p_sender , EventArgs p_e )
    {
      this.OnChanged();
    }

    private void tbSubjContains_TextChanged( Object p_sender , EventArgs p_e )
    {
      this.OnChanged();
    }

    private void chkDateRuleEnabled_CheckedChanged( Object p_sender , EventArgs p_e )
    {
      // Uses the checkbox's Enabled state as well as its Checked state, so checking the date rule
      // while archiving is off does not enable the date panel.
      this.tlpSentDate.Enabled = this.chkDateRuleEnabled.Enabled && this.chkDateRuleEnabled.Checked;
      this.OnChanged();
    }

    /// <inheritdoc/>
    protected override void Dispose( Boolean disposing )
    {
      // Disposes the designer's component container only on an explicit Dispose, not from the
      // finalizer path, then lets the base class release the control.
      if ( disposing && ( this.components != null ) )
      {
        this.components.Dispose();
      }

      base.Dispose( disposing );
    }
  }
}
