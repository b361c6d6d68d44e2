// Stand-in for the Facebook SDK (Facebook.Unity; sign-in service, plain): never logged in, every call answers its callback with an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class FailedResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error => "Facebook is not available.";
        public bool Cancelled => false;
        public string RawResult => "";
    }

    public static class FB
    {
        /// <summary>
        /// Always false in this stub; the Facebook SDK reports true after a successful login.
        /// </summary>
        public static bool IsLoggedIn => false;
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null) { IsInitialized = true; onInitComplete?.Invoke(); }
        /// <summary>
        /// Answers at once with an error, where the SDK opens a login dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => callback?.Invoke(new FailedResult());
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null) => callback?.Invoke(new FailedResult());
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null) => callback?.Invoke(new FailedResult());
    }
}
