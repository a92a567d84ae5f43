/*
 * ShowFx spawns the soldier foot-speed particle prefab under the given parent. It scales the
 * prefab by the screen scale, places it 5 units below the parent's origin, and returns it.
 */
using UnityEngine;
using System;

public class ShowSoldierSpeedFX : MonoBehaviour {
    public ShowSoldierSpeedFX() {}
    public static GameObject ShowFx(GameObject parent)
    {
        var go = (UnityEngine.Object.Instantiate(Resources.Load("Game/ParticleEffects/soldierfootspeedFx")) as GameObject);
        go.transform.parent = parent.transform;
        go.transform.localScale = (go.transform.localScale * AdjustScreenHandler.ScreenScale);
        go.transform.localPosition = new Vector3(0f, -5f, 0f);
        return go;
    }
}
