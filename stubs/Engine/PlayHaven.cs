// Stand-in for the PlayHaven plug-in, an ad and content service: a request is printed with its
// placement, and nothing else happens.
using UnityEngine;

namespace PlayHaven
{
    public class PlayHavenContentRequester : MonoBehaviour
    {
        public string placement = "";

        public void Request() { Engine.Log("[content] request " + placement); }
    }
}
