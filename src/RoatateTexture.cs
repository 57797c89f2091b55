/*
 * Scrolls a material's main texture vertically with time, offset growing as Time.time times
 * scrollspeed, e.g. 2 at 4 s with 0.5.
 */
using UnityEngine;

public class RoatateTexture : MonoBehaviour {

	public Renderer rend;
	public Material m;
    public bool net;
	public float scrollspeed = 0.5f;

	void Start () {

		rend = GetComponent<Renderer>();
        if (net)
        {
            // sharedMaterials changes the shared material for every renderer using it, while
            // materials[1] needs a second slot and scrolls the other way.
            m = rend.sharedMaterials[0];
        }
        else
        {
            m = rend.materials[1];
        }
    }
	
	void FixedUpdate () {
        if (net)
        {
            float offset = Time.time * scrollspeed;
            m.SetTextureOffset("_MainTex", new Vector2(0, offset));
        }
        else
        {
            float offset = Time.time * scrollspeed;
            m.SetTextureOffset("_MainTex", new Vector2(0, -offset));
        }

    }
}
