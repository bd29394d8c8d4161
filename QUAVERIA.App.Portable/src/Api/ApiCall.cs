using System;
using System.IO;
using System.Text;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;


using QUAVERIA.Rest.Model.V1;

namespace QUAVERIA.App.Portable.Api
{
    public static class ApiCall
    {
        public static Uri BASE_URL = new Uri("https://service.example/api/v1/");

		public static async Task<S> CallAsync<S,T>(string method, string path, T data)
		{
			var request = WebRequest.CreateHttp(new Uri(BASE_URL, path));
			request.Method = method;
			request.Headers["Authorization"] = string.Format("JWT {0}", Settings.ApiKey);
			if (data != null)
			{
				request.ContentType = "text/json";

				var jsonBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data, new JsonSerializerSettings
				{
					NullValueHandling = NullValueHandling.Ignore
				}));

				var jsonData = await Task.Factory.FromAsync<Stream>(request.BeginGetRequestStream, request.EndGetRequestStream,null);

				using (jsonData)
				{
					await jsonData.WriteAsync(jsonBytes, 0, jsonBytes.Length);
				}
			}

#if DEBUG
			await Task.Delay(200); // add a little bit of latency so spinners work
#endif

			var responseData = await Task.Factory.FromAsync<WebResponse>(request.BeginGetResponse, request.EndGetResponse,null);
			using (var sr = new StreamReader(responseData.GetResponseStream()))
			{
				var responseString = await sr.ReadToEndAsync();
				return JsonConvert.DeserializeObject<S>(responseString);
			}
		}

		public static Task<ApiKeyResponse> GenerateKeyAsync(AuthMobileRequest request)
        {
			return ApiCall.CallAsync<ApiKeyResponse, AuthMobileRequest>("POST", "auth/generate", request);
        }

		public static Task<List<LocationResponse>> GetRootLocationsAsync()
		{
			return ApiCall.CallAsync<List<LocationResponse>, object>("GET", "location/list", null);
        }

        const string DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        public static Task<List<LocationResponse>> GetLocationsAsync(int parentId)
		{
			return ApiCall.CallAsync<List<LocationResponse>, object>("GET", "location/list/"+parentId.ToString(CultureInfo.InvariantCulture), null);
        }

        public static Task<LocationResponse> GetLocationAsync(int id)
		{
			return ApiCall.CallAsync<LocationResponse,object>("GET", "location/get/"+id.ToString(CultureInfo.InvariantCulture), null);
        }

		public static Task<List<DeviceRegistration>> GetDevicesAsync(int parentId)
		{
			return ApiCall.CallAsync<List<DeviceRegistration>, object>("GET", "device/list/"+parentId.ToString(CultureInfo.InvariantCulture), null);
        }

        public static Task<List<ActiveAlarmModel>> GetAlarms()
        {
            return ApiCall.CallAsync<List<ActiveAlarmModel>, object>("GET", "device/alarms", null);
        }

        public static Task<DeviceRegistration> GetDeviceAsync(string deviceId)
		{
            return ApiCall.CallAsync<DeviceRegistration,object>("GET", "device/get/"+Uri.EscapeDataString(deviceId), null);
        }

		public static Task<List<DeviceDataResponse>> GetDeviceDataAsync(string deviceId, DateTime start, DateTime end)
		{
            var path = "device/data/" + Uri.EscapeDataString(deviceId) + "?limit=10000"
                + "&start=" + Uri.EscapeDataString(start.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture))
                + "&end=" + Uri.EscapeDataString(end.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture));
            return ApiCall.CallAsync<List<DeviceDataResponse>, object>("GET", path, null);
        }
    }
}
