/*
 * Abstract base for archiving rules: each subclass tests one mail message and can list its own
 * configuration errors.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using PrivaLix.Base.Interfaces;


namespace PrivaLix.Base.Configurations.ArchivingRules
{
    /// <summary>
    /// XmlSerializer handles a Rule-typed value only as one of these listed subclasses, so each new
    /// subclass needs its own XmlInclude here.
    /// </summary>
    [XmlInclude(typeof(DateRule))]
    [XmlInclude(typeof(HeaderSubstringRule))]
    [XmlInclude(typeof(ComputedDateRule))]
    public abstract class Rule : ICheckable
    {
		protected Rule()
		{

		}

		#region Override

		public abstract bool ApplyRule(IMailMessage p_mailMessageInfo);

		public abstract IList<string> CheckForErrors();

		#endregion
    }
}
