/*
 * Mirrors the server reply's authorization object: authorized flag, token and the user's names.
 */
namespace ZalreZa.Model
{
    public class AuthRequest
    {
        public bool authorized { get; set; }

        public string token { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }
    }
}
