/*
 * Keeps one LiveTileController across scene loads: the first to wake becomes Instance and runs
 * Init, while later copies destroy their own object. The same object must carry a Camera and both
 * tile components.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[RequireComponent(typeof(WS8LiveTile))]
[RequireComponent(typeof(Camera))]
[RequireComponent(typeof(WP8LiveTile))]
public class LiveTileController : MonoBehaviour {
    public static LiveTileController Instance = null;
    [SerializeField]
    private TextMesh coins;
    [SerializeField]
    private TextMesh stars;
    [SerializeField]
    private TextMesh hearts;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            Init();
            DontDestroyOnLoad(transform.gameObject);
        }
        else if (Instance != this)
        {
            Destroy(transform.gameObject);
        }
    }
    private void Init()
    {

    }

    public void TakeSnapshot()
    {
        
    }
}
