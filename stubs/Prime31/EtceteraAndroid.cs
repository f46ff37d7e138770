// Stand-in for the Prime31 Etcetera Android plug-in: e-mail and share requests go to Host.Log.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void showEmailComposer(string to, string subject, string body, bool isHTML)
        {
            Host.Log.Add("Email " + to);
        }

        public static void shareWithNativeShareIntent(string text, string subject, string chooserTitle)
        {
            Host.Log.Add("Share " + text);
        }
    }
}
