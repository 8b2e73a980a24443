/*
 * Declares a client that returns an email, an access token, and authorization and ID tokens
 * requested with a server client id.
 */
namespace GooglePlayGames
{
        internal interface TokenClient
        {
                string GetEmail();

                string GetAccessToken();

                string GetAuthorizationCode(string serverClientId);

                string GetIdToken(string serverClientId);
        }
}
