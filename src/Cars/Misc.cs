/*
 * Gives true whenever Unity reports any network reachability, which does not prove a server
 * answers.
 */
using UnityEngine;

namespace Cars
{
    public static class Misc
    {
        public static bool InternetAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
