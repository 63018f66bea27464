/*
 * Envelope for API replies. The constructor creates authorization up front so it stays non-null
 * when the JSON omits it.
 */
namespace ZalreZa.Model
{
    public class ApiResponse
    {
        public ApiResponse()
        {
            authorization = new AuthRequest();
        }

        public AuthRequest authorization { get; set; }

        public bool success { get; set; }

        public object message { get; set; }
    }
}
