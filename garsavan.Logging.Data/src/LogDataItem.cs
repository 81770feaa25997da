/*
 * Describes one named piece of log data whose string content is tagged as text, JSON, an exception
 * or an object.
 */
namespace garsavan.Logging.Data
{
    public class LogDataItem
    {
        /// <summary>
        /// Backed by byte, so each tag takes a single byte.
        /// </summary>
        public enum ItemType:byte
        {
            Text,
            Json,
            Exception,
            Object
        }
        public string Name { get; set; }
        public ItemType Typ { get; set; }
        public string Data { get; set; }

        public LogDataItem() 
        {
        }

        public LogDataItem(string name, ItemType typ, string data)
        {
            Name = name;
            Typ = typ;
            Data = data;
        }
    }
}
