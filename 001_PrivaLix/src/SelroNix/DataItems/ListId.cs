namespace SelroNix.DataItems
{
    /// <summary>
    /// Class, that provides the interface to store Ids of records
    /// </summary>
    public class ListId<T>
    {
        /// <summary>
        /// Holds default(T) until set, null for reference types.
        /// </summary>
        private T id;
        /// <summary>
        /// Id of any type
        /// </summary>
        public T Id
        {
            get { return id; }
            set { id = value; }
        }
    }
}
