/*
 * Spawns a short-lived halo effect whose two sprites are picked by faction colour and by whether
 * the supply was gained.
 */
using UnityEngine;

public class PVPShowSupplyFX : MonoBehaviour {
    public static GameObject Show(Vector3 pos, bool isGet, FWUIFactionColor color = FWUIFactionColor.Colourless)
    {
        GameObject fx = Instantiate(Resources.Load("Game/ParticleEffects/PVPShowSupplyFX")) as GameObject;
        if (fx != null) {
            // With Colourless or any other colour the name stays at the bare prefix.
            string spriteName = "Sprite_war_HaloBuff_";
            switch(color) {
                case FWUIFactionColor.Blue:
                spriteName += "blue";
                break;
                case FWUIFactionColor.Red:
                spriteName += "red";
                break;
                case FWUIFactionColor.Green:
                spriteName += "green";
                break;
                case FWUIFactionColor.Yellow:
                spriteName += "yellow";
                break;
            }
            fx.transform.position = pos + new Vector3(0,0,45f);
            // A false isGet replaces any colour with the black halo.
            if (!isGet) {
                spriteName = "Sprite_war_HaloBuff_black";
            }
            fx.GetComponent<tk2dSprite>().SetSprite(spriteName);
            // The effect destroys itself after 4 seconds, so a caller holding the returned object
            // must expect it to vanish.
            Destroy(fx,4f);
            GameObject fx2 = fx.transform.FindChild("PVPShowSupplyFX").gameObject;
            if (fx2 != null) {
                // The child sprite uses the same name with a _1 suffix.
                fx2.GetComponent<tk2dSprite>().SetSprite(spriteName + "_1");
            }
            return fx;
        }
        return null;
    }
}
