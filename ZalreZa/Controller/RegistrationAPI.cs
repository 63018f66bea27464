using System;
using System.Net;
using System.IO;
using ZalreZa.Model;
using Newtonsoft.Json.Linq;
using ZalreZa.Utils;
using Newtonsoft.Json;
using System.Text;

namespace ZalreZa.Controller
{
    public class RegistrationAPI
    {
        public static ApiResponse getReqest(string url, string auth = "")
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            String responseString = null;

            ApiResponse apiResponse = null;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(((App)App.Current).apiEndpoint + url);

                httpWebRequest.Method = "GET";

                httpWebRequest.KeepAlive = true;

                httpWebRequest.ContentType = "appication/json";

                if(!string.IsNullOrEmpty(auth))
                {
                    httpWebRequest.Headers.Add("Authorization", "Bearer " + auth);
                }

                if (((App)App.Current).logedInUser != null)
                {
                    httpWebRequest.Headers.Add("token", ((App)App.Current).logedInUser.token);
                }

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        var i = JObject.Parse(responseString).ToObject(typeof(ApiResponse));

                        if (i != null && 
                            i is ApiResponse)
                        {
                            apiResponse = (ApiResponse)i;

                            string temp = Security.DecryptStringAES(Convert.FromBase64String((string)apiResponse.message));

                            temp = temp.Replace("\r\n", "");

                            if (temp.Trim().StartsWith("["))
                            {
                                apiResponse.message = JArray.Parse(temp);
                            }
                            else
                            {
                                apiResponse.message = JObject.Parse(temp);
                            }
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                if (apiResponse == null)
                {
                    apiResponse = new ApiResponse();
                }

                apiResponse.message = "GET :" + e.Message + " : " + ((App)App.Current).apiEndpoint + url;

                apiResponse.success = false;
            }

            return apiResponse;
        }

        public static ApiResponse postReqest(string parameters, string url, string auth = "")
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            String responseString = null;

            ApiResponse response = null;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(((App)App.Current).apiEndpoint + url);

                httpWebRequest.Method = "POST";

                httpWebRequest.ContentType = "application/json";

                if(!string.IsNullOrEmpty(auth))
                {
                    httpWebRequest.Headers.Add("Authorization", "Bearer " + auth);
                }

                if(((App)App.Current).logedInUser != null)
                {
                    httpWebRequest.Headers.Add("token", ((App)App.Current).logedInUser.token);
                }

                byte[] data = Encoding.UTF8.GetBytes(parameters);

                httpWebRequest.ContentLength = data.Length;

                Stream stream = httpWebRequest.GetRequestStream();

                stream.Write(data, 0, data.Length);

                stream.Close();

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        var i = JObject.Parse(responseString).ToObject(typeof(ApiResponse));

                        if (i != null && 
                            i is ApiResponse)
                        {
                            response = (ApiResponse)i;

                            string temp = Security.DecryptStringAES(Convert.FromBase64String((string)response.message));

                            temp = temp.Replace("\r\n", "");

                            if (temp.Trim().StartsWith("["))
                            {
                                response.message = JArray.Parse(temp);
                            }
                            else
                            {
                                response.message = JObject.Parse(temp);
                            }
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                response = new ApiResponse();

                response.message = "POST :" + e.Message + " : " + ((App)App.Current).apiEndpoint + url;

                response.success = false;
            }

            return response;
        }

    }
}
