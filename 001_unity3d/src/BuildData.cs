/*
 * Plain holder for one building's level, active status and info type.
 */
using System;
using UnityEngine;

public class BuildData
{
    public int nBuildLevel;
    public BuildActiveStatus Status;
    public BuildInfoType Type;
}
