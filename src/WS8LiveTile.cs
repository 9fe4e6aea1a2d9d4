using UnityEngine;
public class WS8LiveTile : MonoBehaviour {
	
	
	private void UpdateTile(byte[] liveTile_medium, byte[] liveTile_wide)
	{
#if UNITY_WINRT && !UNITY_WP8
		
		var t = new Texture2D(350,350);
		t.LoadImage(liveTile_wide);
		wslivetilePlugin.WSLIveTilePlugin.CreateTileImage("800/Tile.png", t.EncodeToPNG());
		
		var w = new Texture2D(173,173);
		w.LoadImage(liveTile_medium);
		wslivetilePlugin.WSLIveTilePlugin.CreateTileImage("Square150x150Logo.scale-200.png", w.EncodeToPNG());
	
#endif
	}
}
