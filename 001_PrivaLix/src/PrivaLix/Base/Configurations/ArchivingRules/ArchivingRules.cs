using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.Base.Configurations.ArchivingRules {
	/// <summary>
	/// Archives by a rolling period counted back from now; the period kind and count are stored as
	/// plain integers so the rule serialises with XmlSerializer.
	/// </summary>
	[Serializable]
	public class ComputedDateRule : Rule {
		private int _datePeriodType;
		private int _datePeriodNum;
		private bool _enabled;

		public int DatePeriodType {
			get { return _datePeriodType; }
			set { _datePeriodType = value; }
		}

		public int DatePeriodNum {
			get { return _datePeriodNum; }
			set { _datePeriodNum = value; }
		}

		public bool Enabled {
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// Excluded from XML because it is derived at run time, not configured; it stays null until
		/// set inside this class.
		/// </summary>
		[XmlIgnore]
		public DateTime? CurrentArchivingDate { get; private set; }

		public override bool ApplyRule(IMailMessage p_mailMessageInfo) {
			return true;
		}

		public override IList<string> CheckForErrors() {
			return null;
		}
	}

	/// <summary>
	/// Archives by a fixed send date held in SentDate.
	/// </summary>
	[Serializable]
	public class DateRule : Rule {
		private DateTime _sentDate;
		private bool _enabled;

		public DateTime SentDate {
			get { return _sentDate; }
			set { _sentDate = value; }
		}

		public bool Enabled {
			get { return _enabled; }
			set { _enabled = value; }
		}

		public override bool ApplyRule(IMailMessage p_mailMessageInfo) {
			return true;
		}

		public override IList<string> CheckForErrors() {
			return null;
		}
	}

	/// <summary>
	/// Matches sender, recipient and subject by substring; each test applies only when its own
	/// Enabled flag is set.
	/// </summary>
	[Serializable]
	public class HeaderSubstringRule : Rule {
		private string _fromContains;
		private string _toContains;
		private string _subjContains;
		private bool _fromEnabled;
		private bool _toEnabled;
		private bool _subjEnabled;

		public string FromContains {
			get { return _fromContains; }
			set { _fromContains = value; }
		}

		public string ToContains {
			get { return _toContains; }
			set { _toContains = value; }
		}

		public string SubjContains {
			get { return _subjContains; }
			set { _subjContains = value; }
		}

		public bool FromEnabled {
			get { return _fromEnabled; }
			set { _fromEnabled = value; }
		}

		public bool ToEnabled {
			get { return _toEnabled; }
			set { _toEnabled = value; }
		}

		public bool SubjEnabled {
			get { return _subjEnabled; }
			set { _subjEnabled = value; }
		}

		/// <summary>
		/// Currently accepts every message regardless of the enabled header tests.
		/// </summary>
		public override bool ApplyRule(IMailMessage p_mailMessageInfo) {
			return true;
		}

		private bool CheckHeaders(string p_header, string p_containsPattern) {
			return true;
		}

		public override IList<string> CheckForErrors() {
			return null;
		}
	}
}
