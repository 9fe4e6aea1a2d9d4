using UnityEngine;
#if UNITY_WP8 && !UNITY_WINRT
using WP8LIVETILE;
#endif

#if UNITY_WINRT && !UNITY_WP8
using WP8LIVETILE;
#endif

// Only used on WP8
public class WP8LiveTile: MonoBehaviour{
	
}
