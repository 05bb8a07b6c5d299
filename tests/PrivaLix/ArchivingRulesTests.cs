using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using PrivaLix.Base.Configurations.ArchivingRules;
using PrivaLix.Base.Interfaces;
using Xunit;

namespace Tests.PrivaLix
{
    public class ArchivingRulesTests
    {
        [Fact]
        public void DateRules_PickMessagesSentBeforeTheirDate()
        {
            // With a cut-off of 1 January 2020, a message from the day before is picked and one
            // from 2 January is not; moving the cut-off one day into the future must give exactly
            // one error.
            var dateRule = new DateRule { SentDate = new DateTime(2020, 1, 1), Enabled = true };
            Assert.True(dateRule.ApplyRule(Message(new DateTime(2019, 12, 31))));
            Assert.False(dateRule.ApplyRule(Message(new DateTime(2020, 1, 2))));
            Assert.Empty(dateRule.CheckForErrors());
            dateRule.SentDate = DateTime.Now.AddDays(1);
            Assert.Single(dateRule.CheckForErrors());

            // Two weeks reaches back 14 days, so a message 15 days old is picked, one 13 days old
            // is kept, and CurrentArchivingDate falls on today minus 14.
            var computed = new ComputedDateRule { DatePeriodType = (int)ComputedDateRule.CalculatingDateParam.Weeks, DatePeriodNum = 2, Enabled = true };
            Assert.True(computed.ApplyRule(Message(DateTime.Now.AddDays(-15))));
            Assert.False(computed.ApplyRule(Message(DateTime.Now.AddDays(-13))));
            Assert.Equal(DateTime.Now.AddDays(-14).Date, computed.CurrentArchivingDate.Value.Date);
            computed.DatePeriodNum = 0;
            // A count of 0 and a type of 9 are each expected to give one error, two in all; once
            // the rule is disabled, neither is reported.
            computed.DatePeriodType = 9;
            Assert.Equal(2, computed.CheckForErrors().Count);
            computed.Enabled = false;
            Assert.Empty(computed.CheckForErrors());
        }

        [Fact]
        public void HeaderRule_AppliesOnlyItsEnabledTests()
        {
            // Only the From test is enabled, so the To text is ignored; "BOSS" matching "The Boss"
            // means the comparison is expected to ignore case.
            var rule = new HeaderSubstringRule { FromContains = "BOSS", FromEnabled = true, ToContains = "nobody" };
            Assert.True(rule.ApplyRule(Message(DateTime.Now, "The Boss <boss@example.com>", "me@example.com")));
            Assert.False(rule.ApplyRule(Message(DateTime.Now, "someone@example.com", "me@example.com")));
            Assert.Empty(rule.CheckForErrors());

            // Enabling the subject test with no text set is expected to give exactly this one
            // error.
            rule.SubjEnabled = true;
            Assert.Equal(new[] { "Specify the text the subject must contain." }, rule.CheckForErrors());
        }

        private static IMailMessage Message(DateTime p_sent, string p_from = null, string p_to = null)
        {
            return (IMailMessage)new MessageProxy(p_sent, p_from, p_to).GetTransparentProxy();
        }

        /// <summary>
        /// A message with only a send date, sender and recipient.
        /// </summary>
        private class MessageProxy : RealProxy
        {
            private readonly object[] m_values;

            public MessageProxy(DateTime p_sent, string p_from, string p_to) : base(typeof(IMailMessage))
            {
                // The order matches the getter names looked up in Invoke, and Subject always
                // answers null.
                m_values = new object[] { new DateTimeOffset(p_sent), p_from, p_to, null };
            }

            public override IMessage Invoke(IMessage p_message)
            {
                var call = (IMethodCallMessage)p_message;
                // A call to any other member gives index -1 and the array lookup throws, so the
                // rules under test may read only these four getters.
                var index = Array.IndexOf(new[] { "get_Sent", "get_From", "get_To", "get_Subject" }, call.MethodName);
                // The getter's value is returned with no out arguments.
                return new ReturnMessage(m_values[index], null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
