/*
 * Locates one building entry by type, page, stage and level; Unity serializes these properties'
 * backing fields.
 */
using System;
using UnityEngine;

[Serializable]
public struct FWBuildIndex
{
    [field: SerializeField]
    public BuildType BuildType { get; set; }
    [field: SerializeField]
    public int Page { get; set; }
    [field: SerializeField]
    public int StageId { get; set; }
    [field: SerializeField]
    public int Level { get; set; }
}
