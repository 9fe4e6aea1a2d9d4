// Stand-in for the Master Audio asset (DarkTonic.MasterAudio): keeps volumes, buses, playlists and what is playing; plays nothing
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class GroupBus
	{
		public float volume = 1f;
	}

	// A sound started by PlaySound; it stays in MasterAudio.Instance.Playing until its group is stopped.
	public class PlaySoundResult
	{
		public string SoundGroupName;
	}

	// The mixer: its state lives on the MasterAudio object of the scene (found when first asked for);
	// without one the static calls log an error and do nothing, as the asset does.
	public class MasterAudio : MonoBehaviour
	{
		static MasterAudio sInstance;

		public static MasterAudio Instance
		{
			get
			{
				if (sInstance == null) sInstance = FindObjectOfType<MasterAudio>();
				return sInstance;
			}
		}

		static MasterAudio Mixer
		{
			get
			{
				MasterAudio m = Instance;
				if (m == null) Debug.LogError("MasterAudio: no MasterAudio object in the scene");
				return m;
			}
		}

		public float masterPlaylistVolume = 1f;
		public float masterVolume = 1f;
		public readonly List<PlaySoundResult> Playing = new List<PlaySoundResult>();
		readonly List<string> busNames = new List<string>();
		readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();

		// The asset lists two placeholder entries before the buses.
		public List<string> BusNames
		{
			get
			{
				List<string> names = new List<string> { "[None]", "[Type In]" };
				names.AddRange(busNames);
				return names;
			}
		}

		public static float MasterVolumeLevel
		{
			get { MasterAudio m = Mixer; return m != null ? m.masterVolume : 0f; }
			set { MasterAudio m = Mixer; if (m != null) m.masterVolume = value; }
		}

		public static float PlaylistMasterVolume
		{
			get { MasterAudio m = Mixer; return m != null ? m.masterPlaylistVolume : 0f; }
			set { MasterAudio m = Mixer; if (m != null) m.masterPlaylistVolume = value; }
		}

		// The first playlist controller of the scene.
		public static PlaylistController OnlyPlaylistController
		{
			get { List<PlaylistController> all = PlaylistController.Instances; return all.Count > 0 ? all[0] : null; }
		}

		// Null when no group is named or there is no mixer.
		public static PlaySoundResult PlaySound(string sType, float volumePercentage, float? pitch = null, float delaySoundTime = 0f)
		{
			MasterAudio m = Mixer;
			if (m == null || string.IsNullOrEmpty(sType)) return null;
			PlaySoundResult result = new PlaySoundResult { SoundGroupName = sType };
			m.Playing.Add(result);
			return result;
		}

		// Returns the bus's index; an existing bus is kept.
		public static int CreateBus(string busName)
		{
			MasterAudio m = Mixer;
			if (m == null) return -1;
			if (!m.buses.ContainsKey(busName))
			{
				m.buses[busName] = new GroupBus();
				m.busNames.Add(busName);
			}
			return m.busNames.IndexOf(busName);
		}

		// Null for an unknown bus.
		public static GroupBus GrabBusByName(string busName)
		{
			MasterAudio m = Mixer;
			GroupBus bus;
			return m != null && m.buses.TryGetValue(busName, out bus) ? bus : null;
		}

		// Fades are instant: nothing is heard in between.
		public static void FadeBusToVolume(string busName, float newVolume, float fadeTime)
		{
			GroupBus bus = GrabBusByName(busName);
			if (bus != null) bus.volume = newVolume;
		}

		// Nothing is heard, so sound groups keep no volume or pause.
		public static void SetGroupVolume(string sType, float volumeLevel) { }
		public static void FadeSoundGroupToVolume(string sType, float newVolume, float fadeTime) { }

		public static void StopAllOfSound(string sType)
		{
			MasterAudio m = Mixer;
			if (m != null) m.Playing.RemoveAll(r => r.SoundGroupName == sType);
		}

		public static void PauseSoundGroup(string sType) { }
		public static void UnpauseSoundGroup(string sType) { }

		public static void ChangePlaylistByName(string playlistName, bool playFirstClip)
		{
			PlaylistController pc = OnlyPlaylistController;
			if (pc == null) return;
			pc.PlaylistName = playlistName;
			pc.PlaylistState = playFirstClip ? PlaylistController.PlaylistStates.Playing : PlaylistController.PlaylistStates.Stopped;
		}

		public static void PausePlaylist() { SetPlaylistState(PlaylistController.PlaylistStates.Playing, PlaylistController.PlaylistStates.Paused); }
		public static void ResumePlaylist() { SetPlaylistState(PlaylistController.PlaylistStates.Paused, PlaylistController.PlaylistStates.Playing); }
		public static void StopPlaylist() { SetPlaylistState(null, PlaylistController.PlaylistStates.Stopped); }

		static void SetPlaylistState(PlaylistController.PlaylistStates? from, PlaylistController.PlaylistStates to)
		{
			PlaylistController pc = OnlyPlaylistController;
			if (pc != null && (from == null || pc.PlaylistState == from)) pc.PlaylistState = to;
		}

		public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
		{
			PlaylistController pc = OnlyPlaylistController;
			if (pc != null) pc.PlaylistVolume = targetVolume;
		}
	}

	// Keeps its playlist, song and volume.
	public class PlaylistController : MonoBehaviour
	{
		public enum PlaylistStates { Stopped, Playing, Paused }

		// The controllers in the scene.
		public static List<PlaylistController> Instances { get { return new List<PlaylistController>(FindObjectsOfType<PlaylistController>()); } }

		public float playlistVolume = 1f;
		public float PlaylistVolume { get { return playlistVolume; } set { playlistVolume = value; } }
		public PlaylistStates PlaylistState = PlaylistStates.Stopped;
		public string PlaylistName;

		public void PlayNextSong() { PlaylistState = PlaylistStates.Playing; }

		// The heard volume would follow MasterAudio.PlaylistMasterVolume; nothing is heard.
		public void UpdateMasterVolume() { }
	}
}
