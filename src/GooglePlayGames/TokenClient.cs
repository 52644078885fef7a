using System;

namespace GooglePlayGames
{
  internal interface TokenClient
  {
    /// <summary>
    /// Gets the OAuth 2 access token. Note that this will invoke
    /// the underlying java call synchronously and take some time to return.
    /// </summary>
    /// <returns>The OAuth 2 access token, prefixed by "oauth2:", or <c>null</c> if there was an
    /// error.
    /// </returns>
    string GetAccessToken();

    /// <summary>
    /// Asynchronous. The id token arrives through the callback.
    /// </summary>
    void GetIdToken(string serverClientId, Action<string> idTokenCallback);

    /// <summary>
    /// Asynchronous form. The status code and address arrive through the callback, unlike the
    /// synchronous GetEmail below.
    /// </summary>
    void GetEmail(Action<BasicApi.CommonStatusCodes, string> callback);

    /// <summary>
    /// Fetches the current user's Gmail address. This api requires <i>Java:</i>
    /// android.permission.GET_ACCOUNTS permission. Note that this will invoke
    /// the underlying java call synchronously and take some time to return.
    /// </summary>
    /// <returns>The email address of the account associated with the logged in user.</returns>
    string GetEmail();

    void SetRationale(string rationale);
  }
}
