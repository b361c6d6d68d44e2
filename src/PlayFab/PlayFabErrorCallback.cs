/*
 * Delegate type for methods that take a single PlayFabError and return nothing.
 */
namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);
}
