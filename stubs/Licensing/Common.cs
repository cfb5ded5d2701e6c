// Stand-in for the outside licence-server client (eTDSWizard2122.Common). It always refuses: the
// request is never sent and the answer is that the licence server is not reachable.
using System;
using Newtonsoft.Json;

namespace eTDSWizard2122.Common
{
    /// <summary>
    /// Outcome of a call: status, message (or JSON text) and an optional result object.
    /// </summary>
    public class ReturnStatus
    {
        public bool pro_status { get; set; }
        public string pro_description { get; set; }
        public object pro_object { get; set; }

        public ReturnStatus()
        {
            pro_status = false;
            pro_description = "";
        }

        public ReturnStatus(bool status, string description)
        {
            pro_status = status;
            pro_description = description;
        }
    }

    /// <summary>
    /// Answer of the licence server.
    /// </summary>
    public class JsonResult
    {
        public string Status { get; set; }
        public string Result { get; set; }
    }

    public class Json
    {
        /// <summary>
        /// The request object as JSON text in pro_description.
        /// </summary>
        public ReturnStatus JsonStringFormat(Type type, object value)
        {
            try
            {
                return new ReturnStatus(true, JsonConvert.SerializeObject(value, type, new JsonSerializerSettings()));
            }
            catch (Exception ex)
            {
                return new ReturnStatus(false, ex.Message);
            }
        }

        /// <summary>
        /// Sends a request to the licence server. The stand-in sends nothing and refuses.
        /// </summary>
        public ReturnStatus API_Request(string url, string method, string body)
        {
            return new ReturnStatus(false, "licence server not reachable");
        }

        /// <summary>
        /// Reads the server's JSON answer into the result object (pro_object).
        /// </summary>
        public ReturnStatus Json_Return(string json, JsonResult result)
        {
            try
            {
                JsonResult value = result ?? new JsonResult();
                JsonConvert.PopulateObject(json, value);
                return new ReturnStatus(true, "") { pro_object = value };
            }
            catch (Exception ex)
            {
                return new ReturnStatus(false, ex.Message);
            }
        }
    }
}
