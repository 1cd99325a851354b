using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using System;
using System.Net;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// This class will show all of the information for my program, including the popup.
    /// </summary>
    public class MyProgramInfoViewModel : BaseViewModel
    {
        #region Public Properties
        /// <summary>
        /// Reset to false at the start of each call and set to true on any failure, so it only
        /// describes the most recent request.
        /// </summary>
        public bool HasException { get; set; }
        #endregion

        #region Constructor(s)
        public MyProgramInfoViewModel() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// This method will fetch the status of the popup.  Has it been shown to the user or not.
        /// </summary>
        public bool IsPopupSeen()
        {
            // Every failure, including a non-OK status or a null body, ends up in the catch below
            // and returns false, so callers see "not seen" and the popup is shown.
            try
            {
                HasException = false;

                using (ServicesClient client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    // Blocks the calling thread on .Result until the request completes; an
                    // exception raised here is caught below.
                    var response = client.Client.GetAsync("api/userprograms/GetUserPreferencesForMyProgramSection").Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        HasException = true;
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }

                    string JSONData = response.Content.ReadAsStringAsync().Result;
                    // The body is expected to be a JSON string such as "true"; any other content
                    // counts as not seen.
                    string result = JsonBaseConverter.DeserializeObject<string>(JSONData);

                    // Did we get a response?  Sanity check.
                    if (result == null)
                    { throw new InvalidOperationException(response.StatusCode.ToString()); }

                    // Was the response we got back that the popup had been seen.  (If so, we are done, if not we need to show it and mark it as having been seen.
                    return result.ToLower().Equals("true");
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                // Returning false on error means a failed check shows the popup again rather than
                // hiding it.
                return false;
            }
        }        

        /// <summary>
        /// This method will mark the popup as having been seen
        /// </summary>
        public bool MarkPopupSeen()
        {
            try
            {
                HasException = false;

                using (ServicesClient client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    // Sends a GET, not a POST, to record the popup as seen.
                    var response = client.Client.GetAsync("api/userprograms/AddEditUserPreferencesForMyProgramSection").Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    { 
                        HasException = true;
                        throw new InvalidOperationException(response.StatusCode.ToString()); 
                    }

                    string JSONData = response.Content.ReadAsStringAsync().Result;
                    // A JSON null here makes the ToLower call below throw, which the catch turns
                    // into a false return.
                    string result = JsonBaseConverter.DeserializeObject<string>(JSONData);

                    // Did we get a success back?  If so we are done!
                    if (result.ToLower().Equals("true"))
                    {
                        HasException = false;
                        return true; // All good, we marked the popup as seen on the server.  We are done.
                    }
                    else
                    {
                        // Logs the raw body, because the exception that follows carries only the
                        // status code, which is always OK at this point.
                        Logger.Track($"MyProgramViewModel: Failed to send popup seen info to server. Error: {JSONData}");

                        // Something went wrong, need to error and exit.
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // A false return means the server may not have recorded the popup, so the next
                // IsPopupSeen call can still report it as unseen.
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return false;
            }
        }
        #endregion
    }
}
