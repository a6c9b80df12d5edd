// Stand-in for the Twitter Kit for Unity (TwitterKit.Unity): there is no Twitter here and nobody
// ever logs in, so no session is ever made; the type exists for the code that passes one along.
namespace TwitterKit.Unity
{
    public class TwitterSession
    {
    }
}
