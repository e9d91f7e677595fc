using UnityEngine;

public class uv_scroll : MonoBehaviour {
    public float scrollSpeed = 0.1f;
    public Renderer rend_00;
    public Renderer rend_01;
    public Renderer rend_02;
    public Renderer rend_03;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //mesh의 renderer의 material의 offset의 속도
        float offset = Time.time * scrollSpeed;

        // Reading .material gives each renderer its own material instance. All four share the same
        // offset.
        rend_00.material.SetTextureOffset("_MainTex", new Vector2( 1, offset));
        rend_01.material.SetTextureOffset("_MainTex", new Vector2( 1, offset));
        rend_02.material.SetTextureOffset("_MainTex", new Vector2( 1, offset));
        rend_03.material.SetTextureOffset("_MainTex", new Vector2( 1, offset));
    }
}
