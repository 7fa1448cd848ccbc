// Stand-in for the social SDK (Odnoklassniki): prints what was asked and answers not signed in.
using System;
using UnityEngine;

namespace Odnoklassniki
{
    public static class OK
    {
        public static void Init(Action<bool> callback) { Debug.Log("[ok] init"); callback(true); }
        public static void Auth(Action<bool> callback) { Debug.Log("[ok] auth: not signed in"); callback(false); }
        public static void GetInstallSource(Action<string> callback) { Debug.Log("[ok] install source: unknown"); callback(null); }
    }
}
