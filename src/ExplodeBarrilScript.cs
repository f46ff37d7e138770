/*
 * Breaks a barrel the first time a Player-tagged collider enters its trigger, playing sound,
 * particles and the BarrilDie animation. When reward is set, it grants gold 0.2 s later through
 * LevelDataScript.
 */
using UnityEngine;

public class ExplodeBarrilScript : MonoBehaviour
{
	public ParticleSystem explodeParticles;

	public GameObject goldCanvas;

	public GameObject goldCanvasFive;

	public Animator anim;

	public AudioSource barrilExplode;

	public AudioSource gold;

	private LevelDataScript levelData;

	public bool reward = true;

	private bool onlyOnce;

	private static int nbr;

	private void Awake()
	{
		// The audio sources are looked up by object name here, replacing any set in the Inspector.
		levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
		gold = GameObject.Find("gold_sounds").GetComponent<AudioSource>();
		barrilExplode = GameObject.Find("box_sound").GetComponent<AudioSource>();
		nbr++;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!onlyOnce && other.gameObject.tag == "Player")
		{
			onlyOnce = true;
			barrilExplode.Play();
			Instantiate(explodeParticles, transform.position + new Vector3(0f, 0.7f, 0f), Quaternion.identity);
			anim.Play("BarrilDie");
			if (reward)
			{
				Invoke("LateReward", 0.2f);
			}
		}
	}

	public void LateReward()
	{
		// Random.Range(0, 100) yields 0 to 99: 79 of those 100 values give one gold, and the other
		// 21 give five.
		if (Random.Range(0, 100) > 20)
		{
			Instantiate(goldCanvas, transform.position + new Vector3(0f, 0.3f, 0f), Quaternion.identity);
			gold.Play();
			levelData.BoxExplode();
			levelData.lootGold(1, false);
		}
		else
		{
			Instantiate(goldCanvasFive, transform.position + new Vector3(0f, 0.3f, 0f), Quaternion.identity);
			gold.Play();
			levelData.BoxExplode();
			levelData.lootGold(5, false);
		}
	}
}
