// Stand-in for DarkTonic MasterAudio: sound groups played as variations with an AudioSource, buses and the playlist as readable state.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio : MonoBehaviour
	{
		/// <summary>Variations a sound group keeps; when all are playing the oldest is restarted.</summary>
		const int VoicesPerGroup = 3;

		static MasterAudio instance;

		static MasterAudio()
		{
			Engine.Resetting += ResetState;
		}

		static readonly Dictionary<string, List<SoundGroupVariation>> groups = new Dictionary<string, List<SoundGroupVariation>>();

		/// <summary>Buses muted by MuteBus and not yet unmuted.</summary>
		public static readonly HashSet<string> MutedBuses = new HashSet<string>();
		public static bool PlaylistMuted;

		/// <summary>The scene's MasterAudio object, or null when the scene has none.</summary>
		public static MasterAudio Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType(typeof(MasterAudio)) as MasterAudio;
				}
				return instance;
			}
			set { instance = value; }
		}

		/// <summary>Forgets buses, playlist and sound groups (runs on Engine.Reset).</summary>
		static void ResetState()
		{
			MutedBuses.Clear();
			PlaylistMuted = false;
			groups.Clear();
		}

		public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1, float? pitch = null)
		{
			SoundGroupVariation variation = FreeVariation(sType);
			variation.Play(volumePercentage, pitch ?? 1f);
			Engine.Report("sound: " + sType + (MutedBuses.Count > 0 ? " (muted)" : ""));
			return new PlaySoundResult { ActingVariation = variation };
		}

		public static bool PlaySoundAndForget(string sType, float volumePercentage = 1)
		{
			PlaySound(sType, volumePercentage);
			return true;
		}

		// The stand-in puts every sound group on every bus: while any bus is muted, every sound is reported muted.
		public static void MuteBus(string busName)
		{
			MutedBuses.Add(busName);
		}

		public static void UnmuteBus(string busName)
		{
			MutedBuses.Remove(busName);
		}

		public static void StopBus(string busName)
		{
			foreach (List<SoundGroupVariation> list in groups.Values)
			{
				foreach (SoundGroupVariation v in list)
				{
					if (v != null)
					{
						v.Stop();
					}
				}
			}
		}

		public static void MutePlaylist()
		{
			PlaylistMuted = true;
		}

		public static void UnmutePlaylist()
		{
			PlaylistMuted = false;
		}

		// The stand-in plays no music: a fade changes nothing.
		public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime)
		{
		}

		static SoundGroupVariation FreeVariation(string pGroup)
		{
			List<SoundGroupVariation> list;
			if (!groups.TryGetValue(pGroup, out list))
			{
				list = new List<SoundGroupVariation>();
				groups[pGroup] = list;
			}
			list.RemoveAll(v => v == null);
			foreach (SoundGroupVariation v in list)
			{
				if (!v.IsPlaying)
				{
					return v;
				}
			}
			if (list.Count >= VoicesPerGroup)
			{
				SoundGroupVariation oldest = list[0];
				list.RemoveAt(0);
				list.Add(oldest);
				return oldest;
			}
			GameObject go = new GameObject(pGroup);
			if (Instance != null)
			{
				go.transform.SetParent(Instance.transform);
			}
			SoundGroupVariation created = go.AddComponent<SoundGroupVariation>();
			created.VarAudio = go.AddComponent<AudioSource>();
			list.Add(created);
			return created;
		}
	}
}
