// Stand-in for the analytics SDK, the type of HyperConnector.GAV: prints each logged transaction.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
    {
        Debug.Log("[analytics] transaction " + transID + " revenue " + revenue);
    }
}
