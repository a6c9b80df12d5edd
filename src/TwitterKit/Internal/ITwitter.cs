/*
 * Internal Twitter client contract: initialize with consumer key and secret, log in and out, read
 * the session, and use a session to request email or compose a post with image, text and hashtags.
 */
namespace TwitterKit.Internal
{
    internal interface ITwitter
    {
        void Init(string consumerKey, string consumerSecret);
        void LogIn();
        void LogOut();
        TwitterKit.Unity.TwitterSession Session();
        void RequestEmail(TwitterKit.Unity.TwitterSession session);
        void Compose(TwitterKit.Unity.TwitterSession session, string imageUri, string text, string[] hashtags);
    }
}
