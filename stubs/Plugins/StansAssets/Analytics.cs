// Stand-in for Stan's Assets' Google Analytics client: logs each event it is given. The other
// namespaces are ones that src imports and uses nothing from.
using UnityEngine;

namespace SA.Analytics.Google
{
    public class AnalyticsClient
    {
        public void SendEventHit(string category, string action, string label, int value, bool interactionHit)
        {
            Debug.Log("Analytics event: " + category + " |" + action + " | " + label + " | " + value);
        }
    }

    public static class Manager
    {
        public static AnalyticsClient Client { get; } = new AnalyticsClient();
    }
}

// Namespaces hold no types in metadata unless something is declared in them.
namespace SA.Android.App { internal static class Imported { } }
namespace SA.Automation { internal static class Imported { } }
namespace SA.Foundation.Async { internal static class Imported { } }
