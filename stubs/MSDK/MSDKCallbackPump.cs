// Stand-in for the MSDK bridge's native-to-Unity message passing: delivers each answer by SendMessage on a later frame.
using System.Collections.Generic;
using UnityEngine;

namespace com.xd.FieldWarsEnterprise.msdk.unity3d
{
    internal class MSDKCallbackPump : MonoBehaviour
    {
        private struct Pending
        {
            public int frame;
            public string objectName;
            public string methodName;
            public string json;
        }

        private static MSDKCallbackPump pump;
        private readonly List<Pending> pending = new List<Pending>();

        internal static void Post(string objectName, string methodName, string json)
        {
            if (pump == null)
                pump = new GameObject("MSDKCallbackPump").AddComponent<MSDKCallbackPump>();
            pump.pending.Add(new Pending { frame = Time.frameCount, objectName = objectName, methodName = methodName, json = json });
        }

        private void Update()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.frame >= Time.frameCount) continue;
                pending.Remove(p);
                GameObject target = GameObject.Find(p.objectName);
                if (target == null)
                    Debug.LogWarning("MSDK stand-in: no object " + p.objectName + " for " + p.json);
                else
                    target.SendMessage(p.methodName, p.json);
            }
        }
    }
}
