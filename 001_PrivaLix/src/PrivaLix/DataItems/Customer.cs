using System;

using System.Web;

namespace PrivaLix.DataItems
{
    /// <summary>
    /// Provides the interface to the Customer object. 
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// new Guid() is Guid.Empty, not a generated identifier; the id stays so until assigned.
        /// </summary>
        private Guid id = new Guid();
        /// <summary>
        /// Customer Id
        /// </summary>
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Stays Undefined until a caller assigns a type.
        /// </summary>
        private EntityType customerType = EntityType.Undefined;
        /// <summary>
        /// See documentation for EntityType Enum
        /// </summary>
        public EntityType CustomerType
        {
            get { return customerType; }
            set { customerType = value; }
        }

        /// <summary>
        /// A new customer renews automatically unless this is set to false.
        /// </summary>
        private bool autoRenew = true;
        /// <summary>
        /// Customer subscription automatic renewal
        /// </summary>
        public bool AutoRenew
        {
            get { return autoRenew; }
            set { autoRenew = value; }
        }

        /// <summary>
        /// Guid.Empty until assigned, like Id.
        /// </summary>
        private Guid tariffId = new Guid();
        /// <summary>
        /// Customer subscription tariff
        /// </summary>
        public Guid TariffId
        {
            get { return tariffId; }
            set { tariffId = value; }
        }

        /// <summary>
        /// new DateTimeOffset() is DateTimeOffset.MinValue with a zero offset until a real date is
        /// set.
        /// </summary>
        private DateTimeOffset expireDate = new DateTimeOffset();
        /// <summary>
        /// Customer subscription expiry date
        /// </summary>
        public DateTimeOffset ExpireDate
        {
            get { return expireDate; }
            set { expireDate = value; }
        }

        /// <summary>
        /// Defaults to true, like AutoRenew.
        /// </summary>
        private bool advancePayment = true;
        /// <summary>
        /// Customer subscription payment option
        /// </summary>
        public bool AdvancePayment
        {
            get { return advancePayment; }
            set { advancePayment = value; }
        }

        /// <summary>
        /// No setter here checks ranges; zero or negative values are stored as given.
        /// </summary>
        private int paymentPeriodInDays = 0;
        /// <summary>
        /// The billing period in days
        /// </summary>
        public int PaymentPeriodInDays
        {
            get { return paymentPeriodInDays; }
            set { paymentPeriodInDays = value; }
        }

        private TariffType tariffType = TariffType.Undefined;
        /// <summary>
        /// Customer subscription payment plan
        /// </summary>
        public TariffType TariffType
        {
            get { return tariffType; }
            set { tariffType = value; }
        }

        /// <summary>
        /// Defaults to 0m until set.
        /// </summary>
        private decimal price;
        /// <summary>
        /// Customer subscription price
        /// </summary>
        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        private int usersLimit = 0;
        /// <summary>
        /// Customer subscription license limitation in numbers
        /// </summary>
        public int UsersLimit
        {
            get { return usersLimit; }
            set { usersLimit = value; }
        }

        private int sizeLimit = 0;
        /// <summary>
        /// Customer subscription size limitation in gigabytes
        /// </summary>
        public int SizeLimit
        {
            get { return sizeLimit; }
            set { sizeLimit = value; }
        }

        /// <summary>
        /// Null until assigned; callers must allow for a customer without one.
        /// </summary>
        private string subscriptionId = null;
        /// <summary>
        /// The subscription Id. 
        /// Used internaly
        /// </summary>
        public string SubscriptionId
        {
            get { return subscriptionId; }
            set { subscriptionId = value; }
        }
    }
}
