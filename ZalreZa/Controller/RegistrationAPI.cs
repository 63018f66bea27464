/*
 * Sends GET and POST calls to the app's configured API endpoint and turns each reply into an
 * ApiResponse whose message has been decrypted and parsed. Both methods follow the same path:
 * build the request from App.apiEndpoint plus a relative url, add the bearer and user-token
 * headers when they are available, read the body, and deserialize the envelope. The base64 message
 * is then decrypted with Security.DecryptStringAES and replaced with a JArray or JObject. Any
 * exception becomes a failed ApiResponse whose message is plain text, and an empty body returns
 * null.
 */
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
        /// <summary>
        /// Blocking call. It returns null for an empty body, a failed ApiResponse on any exception,
        /// and otherwise the server's envelope with message replaced by parsed JSON.
        /// </summary>
        public static ApiResponse getReqest(string url, string auth = "")
        {
            // ServicePointManager is process-wide, so this setting also applies to every later
            // request in the app, not only this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            String responseString = null;

            ApiResponse apiResponse = null;

            try
            {
                // The URL is built by plain string concatenation, so exactly one of apiEndpoint
                // and url has to supply the joining slash.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(((App)App.Current).apiEndpoint + url);

                httpWebRequest.Method = "GET";

                httpWebRequest.KeepAlive = true;

                httpWebRequest.ContentType = "appication/json";

                if(!string.IsNullOrEmpty(auth))
                {
                    httpWebRequest.Headers.Add("Authorization", "Bearer " + auth);
                }

                // Both headers can go out together: the caller's bearer token and the logged-in
                // user's token.
                if (((App)App.Current).logedInUser != null)
                {
                    httpWebRequest.Headers.Add("token", ((App)App.Current).logedInUser.token);
                }

                // GetResponse throws WebException for error statuses such as 404 or 500, so those
                // replies go straight to the catch and their bodies are never read.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        // The top-level body must be a JSON object, because a bare array makes
                        // JObject.Parse throw.
                        var parsedResponse = JObject.Parse(responseString).ToObject(typeof(ApiResponse));

                        if (parsedResponse != null && 
                            parsedResponse is ApiResponse)
                        {
                            apiResponse = (ApiResponse)parsedResponse;

                            // The message must arrive as a base64 string. A null or empty message,
                            // non-base64 text, or a JSON object in message all throw here and land
                            // in the catch. If decryption fails, the returned "keyError" then
                            // fails JObject.Parse below.
                            string decryptedMessage = Security.DecryptStringAES(Convert.FromBase64String((string)apiResponse.message));

                            // Line breaks are removed here, and Trim skips leading spaces for the
                            // check, so "  [1,2]" is parsed as a JArray rather than a JObject.
                            decryptedMessage = decryptedMessage.Replace("\r\n", "");

                            if (decryptedMessage.Trim().StartsWith("["))
                            {
                                apiResponse.message = JArray.Parse(decryptedMessage);
                            }
                            else
                            {
                                apiResponse.message = JObject.Parse(decryptedMessage);
                            }
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                // When the failure comes after the envelope has parsed (for example, a bad
                // message), the parsed object is kept. Its authorization survives while message
                // and success are overwritten.
                if (apiResponse == null)
                {
                    apiResponse = new ApiResponse();
                }

                // Builds "GET :", then the exception text, then " : ", then the full request URL.
                // From here on, message is a string, not a JToken, so callers must check success
                // first.
                apiResponse.message = "GET :" + e.Message + " : " + ((App)App.Current).apiEndpoint + url;

                apiResponse.success = false;
            }

            return apiResponse;
        }

        /// <summary>
        /// Runs the same pipeline as getReqest but with a body. parameters is sent unchanged as
        /// UTF-8, so the caller must serialize it first, and a null value throws inside GetBytes
        /// and ends up in the catch.
        /// </summary>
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

                // ContentLength counts bytes, not characters: a 9-character body containing é is
                // 10 bytes in UTF-8. It has to be set before GetRequestStream is called.
                httpWebRequest.ContentLength = data.Length;

                Stream stream = httpWebRequest.GetRequestStream();

                stream.Write(data, 0, data.Length);

                // Closing the stream completes the request body before GetResponse waits for the
                // reply.
                stream.Close();

                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseString = streamReader.ReadToEnd();

                    if (!string.IsNullOrEmpty(responseString))
                    {
                        var parsedResponse = JObject.Parse(responseString).ToObject(typeof(ApiResponse));

                        if (parsedResponse != null && 
                            parsedResponse is ApiResponse)
                        {
                            response = (ApiResponse)parsedResponse;

                            string decryptedMessage = Security.DecryptStringAES(Convert.FromBase64String((string)response.message));

                            decryptedMessage = decryptedMessage.Replace("\r\n", "");

                            if (decryptedMessage.Trim().StartsWith("["))
                            {
                                response.message = JArray.Parse(decryptedMessage);
                            }
                            else
                            {
                                response.message = JObject.Parse(decryptedMessage);
                            }
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                // Unlike getReqest, this always builds a fresh ApiResponse, so any envelope
                // already parsed is discarded.
                response = new ApiResponse();

                response.message = "POST :" + e.Message + " : " + ((App)App.Current).apiEndpoint + url;

                response.success = false;
            }

            return response;
        }

    }
}
