// Stand-in for the Master Audio plugin: there is no audio device here, so sounds and buses are
// only logged; the volume is kept.
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	public float masterAudioVolume = 1f;

	public static void PlaySound(string soundName)
	{
		Debug.Log("sound: " + soundName);
	}

	public static void StopBus(string busName)
	{
		Debug.Log("stop bus: " + busName);
	}
}
