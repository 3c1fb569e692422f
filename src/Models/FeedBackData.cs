using System.Collections.Generic;

namespace TelviVia.Models
{
    /// <summary>
    /// The player's feedback list as the web API answers it.
    /// </summary>
    public class FeedBackData
    {
        public List<FeedBackDetails> ObjFeedBackList { get; set; }

        public class FeedBackDetails
        {
            public string FeedbackID { get; set; }
            public string UserEmail { get; set; }
            public string FeedbackTypeDetail { get; set; }
            public string Message { get; set; }
        }
    }
}
