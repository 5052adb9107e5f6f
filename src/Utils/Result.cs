/*
 * Defines two envelopes for server replies, each with status, data and message. Result<T> maps the
 * JSON names through Newtonsoft attributes. DataRequestResult<T> uses data-contract names and
 * defines the success and error status strings.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace TELREBEX.Client.Utils
{
    public class Result<T>
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("data")]
        public T Data { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    [DataContract]
    public class DataRequestResult<T>
    {
        public const string SUCCESS = "success";
        public const string ERROR = "error";

        [DataMember(Name = "status")]
        public string Status { get; set; }
        [DataMember(Name = "data")]
        public T Data { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }

}
