/*
 * Scrolls the sprite's material texture vertically, offsetting it by speed per second of
 * Time.deltaTime.
 */
using UnityEngine;

public class MoveBackground : MonoBehaviour
{
    private Material currentMaterial;
    public float speed;
    private float offset;

    void Start()
    {
        currentMaterial = GetComponent<tk2dBaseSprite>().renderer.material;
    }

    void Update()
    {
        // Uses Unity's Time.deltaTime rather than TimeManager, so a TimeManager pause does not
        // stop the scrolling, while a change to timeScale does affect it.
        offset += Time.deltaTime;
        currentMaterial.SetTextureOffset("_MainTex", new Vector2(0, offset * speed));
    }
}
