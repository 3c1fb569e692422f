using System;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;

namespace TelviVia.WebCall
{
    class WebServiceCall
    {
        /// <summary>
        /// Serializes request with Newtonsoft defaults and passes the JSON to DataService. Any
        /// exception is swallowed and null is returned, so callers must handle null.
        /// </summary>
        public static async Task<string> GetDataFromAPI(string API_FunctionName, dynamic request)
        {
            dynamic results = null;
            try
            {
                string jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                results = await DataService.GetDataFromService(API_FunctionName, jsonObject).ConfigureAwait(false);
            }
            catch (Exception ex){ var Error = ex.Message;  }
            return results;
        }
        /// <summary>
        /// Same as above but through GetDefaultSettings, also returning null on any failure.
        /// </summary>
        public static async Task<string> GetDataDefaultAPI(string API_FunctionName, dynamic request)
        {
            dynamic results = null;
            try
            {
                string jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                results = await DataService.GetDefaultSettings(API_FunctionName, jsonObject).ConfigureAwait(false);
            }
            catch (Exception ex) { var Error = ex.Message; }
            return results;
        }
    }
}
