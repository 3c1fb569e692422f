using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;

namespace TelviVia.WebCall
{
    /// <summary>
    /// Posts a function's JSON to the web API at ModCommon.BaseURL + "/api/" + function name and returns
    /// the JSON text of the answer.
    /// </summary>
    public static class DataService
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public static async Task<string> GetDataFromService(string API_FunctionName, string jsonObject)
        {
            StringContent content = new StringContent(jsonObject ?? "{}", Encoding.UTF8, "application/json");
            HttpResponseMessage response = await Client.PostAsync(ModCommon.BaseURL + "/api/" + API_FunctionName, content).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        public static Task<string> GetDefaultSettings(string API_FunctionName, string jsonObject)
        {
            return GetDataFromService(API_FunctionName, jsonObject);
        }
    }
}
