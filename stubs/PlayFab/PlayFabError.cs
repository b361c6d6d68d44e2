// Stand-in for PlayFab's PlayFabError (plain): the error a failed PlayFab request reports.
namespace PlayFab
{
    public class PlayFabError
    {
        public string Error;
        public string ErrorMessage;
    }
}
