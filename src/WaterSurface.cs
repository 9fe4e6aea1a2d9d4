/*
 * Each frame, pushes a speed-scaled clock into this renderer's material as _UTime.
 */
using UnityEngine;

public class WaterSurface : MonoBehaviour {
    Renderer myRenderer;
    [SerializeField]
    float speed = 5.0f;

    void Start() {
        myRenderer = GetComponent<Renderer>();
    }

    void Update() {
        // With speed 5 at 1 second in: (1 + 1) * 0.01 * 5 = 0.1.
        myRenderer.material.SetFloat("_UTime", (Time.time + 1.0f) * 0.01f * speed);
    }
}
