// Stand-in for DarkTonic MasterAudio's SoundGroupVariation and PlaySoundResult: one voice of a sound group and what PlaySound hands back.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation : MonoBehaviour
	{
		public AudioSource VarAudio { get; internal set; }

		/// <summary>True from PlaySound until Stop (clips have no length here, so sounds never end by themselves).</summary>
		public bool IsPlaying
		{
			get { return VarAudio != null && VarAudio.isPlaying; }
		}

		internal void Play(float pVolume, float pPitch)
		{
			VarAudio.volume = pVolume;
			VarAudio.pitch = pPitch;
			VarAudio.Play();
		}

		public void Stop(bool stopEndDetection = false)
		{
			if (VarAudio != null)
			{
				VarAudio.Stop();
			}
		}
	}

	public class PlaySoundResult
	{
		public SoundGroupVariation ActingVariation { get; set; }
	}
}
