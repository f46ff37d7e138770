/*
 * Central sound player reached through GetInstance. Short clips play once at the camera position,
 * and persistent AudioSources are started and stopped by index. Playback is skipped when the
 * "soundEffect" preference is 0.
 */
using UnityEngine;

public class SoundsScript : MonoBehaviour
{
    private static SoundsScript instance;
    public AudioClip[] hitSound;
    public AudioSource[] longSound;
    private Transform cameraTransform;

    // Use this for initialization
    private void Start()
    {
        cameraTransform = Camera.main.transform;
    }

    public void PlaySound(int pos, float volume)
    {
        // An index at or past the array length returns silently instead of throwing.
        if (pos >= hitSound.Length)
        {
            return;
        }
        if (PlayerPrefs.GetInt("soundEffect", 1) == 0)
        {
            return;
        }
        AudioSource.PlayClipAtPoint(hitSound[pos], cameraTransform.position, volume);
    }

    public void PLayButton(int pos)
    {
        if (pos >= hitSound.Length)
        {
            return;
        }
        if (PlayerPrefs.GetInt("soundEffect", 1) == 0)
        {
            return;
        }
        AudioSource.PlayClipAtPoint(hitSound[pos], cameraTransform.position, 1f);
    }

    public void PlayLong(int pos)
    {
        if (pos >= longSound.Length)
        {
            return;
        }
        if (PlayerPrefs.GetInt("soundEffect", 1) == 0)
        {
            return;
        }

        // Sources that are already playing are skipped, so repeated calls do not restart the
        // sound.
        if (!longSound[pos].isPlaying)
            longSound[pos].Play();
    }

    public void StopLong(int pos)
    {
        if (pos >= longSound.Length)
        {
            return;
        }
        // Stopping does not check soundEffect.
        longSound[pos].Stop();
    }

    public void StopAllLong()
    {
        foreach (AudioSource source in longSound)
        {
            source.Stop();
        }
    }

    public static SoundsScript GetInstance()
    {
        // Finds the object named SoundsManager on first use and caches it. If that object is
        // destroyed, Unity's null comparison makes the next call search again.
        if (instance == null)
        {
            instance = GameObject.Find("SoundsManager").GetComponent<SoundsScript>();
        }
        return instance;
    }
}
