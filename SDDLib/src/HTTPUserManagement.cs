/*
 * Sends one request with a Basic Authorization header and sorts the outcome into success, rejected
 * credentials, or any other failure.
 */
using System;
using System.Net;
using System.Text;

namespace SDDLib
{
    public enum HUMResult
    {
        OK,
        WrongPassword,
        NetworkError
    }

    /// <summary>
    /// Checks a user and password against the server with HTTP Basic authentication.
    /// </summary>
    public class HTTPUserManagement
    {
        private string url;

        public HTTPUserManagement(string url)
        {
            this.url = url;
        }

        public HUMResult CheckCredentials(string user, string pass)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 5000;
                // The header carries Base64 of user:pass in UTF-8, so user a with password b gives
                // Basic YTpi.
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + pass));
                request.GetResponse().Close();
                return HUMResult.OK;
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                // Only 401 and 403 count as wrong credentials; other status codes, 5-second
                // timeouts and connection failures give NetworkError.
                if (response != null && (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden))
                {
                    return HUMResult.WrongPassword;
                }
                return HUMResult.NetworkError;
            }
            catch (Exception)
            {
                // Exceptions other than WebException, such as a malformed URL in
                // WebRequest.Create, also give NetworkError.
                return HUMResult.NetworkError;
            }
        }
    }
}
