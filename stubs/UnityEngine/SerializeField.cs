// Stand-in for UnityEngine.SerializeField: marks an inspector field (no AttributeUsage limit, as in Unity).
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
}
