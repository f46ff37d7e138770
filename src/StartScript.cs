/*
 * Level start trigger. When a Player-tagged object enters while the LevelDataScript timer has not
 * started, it plays the shot sound, particles and fire animation, then starts the timer.
 */
using UnityEngine;

public class StartScript : MonoBehaviour
{
    public Animator gunAnim;

    public ParticleSystem playParticles;

    private AudioSource pistolAudio;
    private LevelDataScript levelData;

    private void Awake()
    {
        levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
        pistolAudio = GetComponent<AudioSource>();
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // Once the timer runs, TimerStart blocks any repeat.
        if (other.tag == "Player" && !levelData.TimerStart)
        {
            pistolAudio.Play();
            playParticles.Play();
            gunAnim.Play("fire");
            levelData.StartTimer();
        }
    }
}
