/*
 * Defines three archiving rules that each decide whether a mail message qualifies and list their
 * own setting errors. ComputedDateRule counts a period back from the current local time, DateRule
 * compares against a fixed date, and HeaderSubstringRule matches text in the sender, recipient and
 * subject. ApplyRule returns true when a rule or test is disabled, so a disabled part never
 * excludes a message. CheckForErrors returns an empty list when a rule is disabled, and otherwise
 * one message per problem.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PrivaLix.Base.Interfaces;

namespace PrivaLix.Base.Configurations.ArchivingRules {
	[Serializable]
	public class ComputedDateRule : Rule {
		/// <summary>
		/// The period kinds; each value is the index of its entry in the options page's unit list.
		/// </summary>
		public enum CalculatingDateParam {
			/// <summary>
			/// Declared order fixes the values: Weeks is 0, Days 1, Mouths 2 and Years 3, which are
			/// the ints stored in DatePeriodType.
			/// </summary>
			Weeks,
			Days,
			Mouths,
			Years
		}

		/// <summary>
		/// Holds a CalculatingDateParam value as an int, so any int can be stored; ApplyRule treats
		/// an undefined value as years, and CheckForErrors reports it.
		/// </summary>
		private int _datePeriodType;
		/// <summary>
		/// Number of units to count back; CheckForErrors requires at least 1 when the rule is
		/// enabled.
		/// </summary>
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
		/// Holds the cutoff from the last enabled ApplyRule call and is null before that call;
		/// XmlIgnore keeps it out of XML serialization.
		/// </summary>
		[XmlIgnore]
		public DateTime? CurrentArchivingDate { get; private set; }

		/// <summary>
		/// True for a message sent before the period counted back from now.
		/// </summary>
		public override bool ApplyRule(IMailMessage p_mailMessageInfo) {
			// A disabled rule lets every message through and leaves CurrentArchivingDate
			// unchanged.
			if (!_enabled)
				return true;
			// The cutoff is computed again on each call, so the same message can start to match as
			// time passes; for example, Weeks with 2 gives now minus 14 days.
			var now = DateTime.Now;
			switch ((CalculatingDateParam)_datePeriodType) {
				case CalculatingDateParam.Days: CurrentArchivingDate = now.AddDays(-_datePeriodNum); break;
				case CalculatingDateParam.Weeks: CurrentArchivingDate = now.AddDays(-7 * _datePeriodNum); break;
				case CalculatingDateParam.Mouths: CurrentArchivingDate = now.AddMonths(-_datePeriodNum); break;
				// Covers Years and any undefined unit, so a stored 7 also counts back in years.
				default: CurrentArchivingDate = now.AddYears(-_datePeriodNum); break;
			}
			// Strict comparison: a message sent exactly at the cutoff does not match.
			return p_mailMessageInfo.Sent < CurrentArchivingDate.Value;
		}

		public override IList<string> CheckForErrors() {
			var errors = new List<string>();
			if (!_enabled)
				return errors;
			// A negative count would move the cutoff into the future: -3 days gives now plus 3
			// days in ApplyRule, so recent messages would match too.
			if (_datePeriodNum <= 0)
				errors.Add("The archiving period must be at least 1.");
			// IsDefined on the int accepts only 0 to 3.
			if (!Enum.IsDefined(typeof(CalculatingDateParam), _datePeriodType))
				errors.Add("The archiving period unit is not valid.");
			return errors;
		}
	}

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

		/// <summary>
		/// True for a message sent before SentDate.
		/// </summary>
		public override bool ApplyRule(IMailMessage p_mailMessageInfo) {
			// When disabled, the rule is true for every message; otherwise only a message sent
			// strictly earlier matches.
			return !_enabled || p_mailMessageInfo.Sent < _sentDate;
		}

		public override IList<string> CheckForErrors() {
			var errors = new List<string>();
			// Checked against the local time when validation runs; no check is made while the rule
			// is disabled.
			if (_enabled && _sentDate > DateTime.Now)
				errors.Add("The archiving date must not be in the future.");
			return errors;
		}
	}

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
		/// True when every enabled header test matches.
		/// </summary>
		public override bool ApplyRule(IMailMessage p_mailMessageInfo) {
			// && stops at the first failing test; with all three tests disabled, every message
			// matches.
			return (!_fromEnabled || CheckHeaders(p_mailMessageInfo.From, _fromContains))
				&& (!_toEnabled || CheckHeaders(p_mailMessageInfo.To, _toContains))
				&& (!_subjEnabled || CheckHeaders(p_mailMessageInfo.Subject, _subjContains));
		}

		/// <summary>
		/// Case-insensitive substring test; a missing header matches nothing.
		/// </summary>
		private bool CheckHeaders(string p_header, string p_containsPattern) {
			// A null pattern makes IndexOf throw ArgumentNullException, which CheckForErrors
			// guards against for enabled tests; an empty pattern is found at index 0 and matches
			// any non-null header.
			return p_header != null && p_header.IndexOf(p_containsPattern, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public override IList<string> CheckForErrors() {
			var errors = new List<string>();
			// Whitespace-only text is rejected as well as null or empty, so an enabled test never
			// has a blank pattern.
			if (_fromEnabled && string.IsNullOrWhiteSpace(_fromContains))
				errors.Add("Specify the text the sender must contain.");
			if (_toEnabled && string.IsNullOrWhiteSpace(_toContains))
				errors.Add("Specify the text the recipient must contain.");
			if (_subjEnabled && string.IsNullOrWhiteSpace(_subjContains))
				errors.Add("Specify the text the subject must contain.");
			return errors;
		}
	}
}
