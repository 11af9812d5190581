/*
 * Key-value cache entry whose string value is kept JSON-encoded internally and decoded again on
 * read.
 */
using Newtonsoft.Json;

namespace Ixdalin.Link.DataAccessor.Contracts.Models
{
    public class DataDto
    {
        public string Key { get; set; }
        internal string _value { get; set; }
        /// <summary>
        /// Example: setting abc stores it as "abc" with quotes, and reading returns abc.
        /// </summary>
        public string Value
        {
            get => JsonConvert.DeserializeObject<string>(_value);
            set => _value = JsonConvert.SerializeObject(value);
        }

        public T GetValueAs<T>() where T : class
            => JsonConvert.DeserializeObject<T>(Value);
    }
}
