/*
 * Drives a crab enemy. FixedUpdate starts a chase once the player comes within distance_detection.
 * A surprise sound plays and movement is held for 0.25 s until ReadyAttack clears surprised; then
 * the crab walks along its forward axis while turning toward the player, and goes idle beyond
 * distance_stop_follow. On player contact, CheckKill decides between a stomp (a kill, or one of
 * three boss hits) and a hit on the player. The Die methods only set state.die and counters;
 * Update sees that state and runs go_die once.
 */
using System;
using System.Collections;
using UnityEngine;

public class CrabeScript : MonoBehaviour
{
	public enum state
	{
		idle,
		walk,
		attack,
		die
	}

	private BoxCollider my_collider;

	public float valueTouch = 5f;

	public Animator animator;

	public Shader shaderGrey;

	public Shader normalShader;

	public Renderer rend;

	public ParticleSystem sleep_particles;

	private bool die;

	private PlayerController player;

	private Transform playerTransform;

	private Rigidbody rb;

	private MissionsLevelScript missions;

	public ParticleSystem die_particles;

	public ParticleSystem move_particles;

	public float speed = 5f;

	public float distance_detection = 8f;

	public float distance_kill = 1.5f;

	public float distance_stop_follow = 15f;

	public float damping = 6f;

	public state curr_state;

	public GameObject goldCanvas;

	public GameObject aggro;

	public EventLevelScript eventLevel;

	public AudioSource[] clipDie;

	public AudioSource surpriseSounds;

	public GameObject emptyGO;

	public bool boss;

	public ParticleSystem particleHit;

	public GameObject magnet;

	public bool disabled;

	private int countBoss;

	/// <summary>
	/// Shared by all crabs; each Awake adds one to it.
	/// </summary>
	public static int nbr;

	private bool surprised;

	public bool debug;

	private LevelDataScript levelData;

	private Collider myCollider;

	private Rigidbody myRigidbody;

	private GameObject move_particlesGO;

	private GameObject particleHitGO;

	private Transform myTransform;

	private Vector3 distancePlayer;

	private void Awake()
	{
		my_collider = GetComponent<BoxCollider>();

		if (GameObject.Find("Voulpy"))
		{
			player = GameObject.Find("Voulpy").GetComponent<PlayerController>();
			playerTransform = player.transform;
		}
		else
		{
			// Without the player object debug stays on, which makes FixedUpdate return at once, so
			// the crab never chases.
			debug = true;
		}

		myCollider = GetComponent<Collider>();
		myRigidbody = GetComponent<Rigidbody>();
		myTransform = GetComponent<Transform>();

		if (GameObject.Find("LevelData"))
		{
			levelData = GameObject.Find("LevelData").GetComponent<LevelDataScript>();
		}

		rb = GetComponent<Rigidbody>();

		if (GameObject.Find("Missions"))
		{
			missions = GameObject.Find("Missions").GetComponent<MissionsLevelScript>();
		}

		move_particlesGO = move_particles.gameObject;
		particleHitGO = particleHit.gameObject;

		nbr++;
	}

	private void Start()
	{
	}

	private bool CheckPlayerAbove()
	{
		return playerTransform.position.y - my_collider.size.y / 5f > myTransform.position.y;
	}

	private void Update()
	{
		// die is set the first time state.die is seen, so go_die starts only once even though
		// curr_state stays die.
		if (die)
		{
			return;
		}
		if (curr_state == state.die)
		{
			move_particlesGO.SetActive(false);
			die = true;
			animator.SetBool("die", true);
			StartCoroutine(go_die());
		}
		else if (player && player.dead && curr_state != state.idle)
		{
			animator.SetBool("attack", false);
			move_particlesGO.SetActive(false);
			curr_state = state.idle;
		}
		// Red line when the player is above the stomp threshold, yellow otherwise; drawn only when a
		// player is present.
		if (debug && player)
		{
			if (CheckKill(player.GetComponent<CharacterController>()))
			{
				Debug.DrawLine(transform.position, player.transform.position, Color.red);
			}
			else
			{
				Debug.DrawLine(transform.position, player.transform.position, Color.yellow);
			}
		}
	}

	public void DisableEnemy()
	{
		rend.material.shader = shaderGrey;
		sleep_particles.Play();
		disabled = true;
		// Disabling the component stops Update and FixedUpdate. OnTriggerEnter checks enabled
		// itself because Unity still sends trigger messages to disabled scripts.
		enabled = false;
	}

	public void EnableEnemy()
	{
		disabled = false;
		rend.material.shader = normalShader;
		sleep_particles.Stop();
		enabled = true;
	}

	private void FixedUpdate()
	{
		if (debug)
		{
			return;
		}
		if (curr_state == state.die)
		{
			return;
		}
		if (!player.dead)
		{
			distancePlayer = playerTransform.position - myTransform.position;
			// Once in attack, the crab keeps chasing regardless of detection range; only the
			// distance_stop_follow check below ends the chase.
			if (distancePlayer.magnitude < distance_detection || curr_state == state.attack)
			{
				move_particlesGO.SetActive(true);
				if (curr_state != state.attack)
				{
					curr_state = state.attack;
					surprised = true;
					surpriseSounds.Play();
					Invoke("ReadyAttack", 0.25f);
				}
				animator.SetBool("attack", true);
				Vector3 target = new Vector3(playerTransform.position.x, myTransform.position.y, playerTransform.position.z);
				if (!surprised)
				{
					// Inside FixedUpdate, Time.deltaTime equals the fixed timestep; with speed 5
					// and a 0.02 s step, the crab moves 0.1 units per step.
					rb.MovePosition(transform.position + transform.forward * speed * Time.deltaTime);
					if (distance_stop_follow < distancePlayer.magnitude)
					{
						move_particlesGO.SetActive(false);
						curr_state = state.idle;
						animator.SetBool("attack", false);
					}
					Quaternion targetRotation = Quaternion.LookRotation(target - myTransform.position);
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRotation, Time.deltaTime * damping);
				}
			}
		}
	}

	private void ReadyAttack()
	{
		surprised = false;
	}

	private IEnumerator go_die()
	{
		// Effects and one gold arrive 0.3 s after death starts; the object is deactivated 0.5 s
		// after that.
		yield return new WaitForSeconds(0.3f);
		Instantiate(die_particles, myTransform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
		Instantiate(goldCanvas, myTransform.position + new Vector3(0.5f, 0.5f, 0f), Quaternion.identity);
		levelData.lootGold(1, false);
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!enabled)
		{
			return;
		}
		if (curr_state == state.die)
		{
			return;
		}
		if (other.gameObject.tag == "Player" && curr_state != state.die)
		{
			// With a collider height of 2 and valueTouch 5, the player's transform must be more
			// than 0.4 above the crab's pivot to count as a stomp.
			if (CheckKill(other))
			{
				if (boss)
				{
					HitBoss(other.transform);
				}
				else
				{
					Die();
				}
			}
			else if (player.CheckHit())
			{
				// A player who is not stomping is hit only when player.CheckHit allows it. The
				// crab then plays its attack, goes idle, and 0.3 s later tells nearby colliders to
				// play the winning pose.
				player.hit(false, transform.name);
				animator.SetBool("attack", false);
				Invoke("LetsDance", 0.3f);
				animator.CrossFade("Attack", 0.3f);
				curr_state = state.idle;
				move_particlesGO.SetActive(false);
			}
		}
	}

	public void PartyAllNight()
	{
		animator.CrossFade("Winning_Pose", 0.3f);
	}

	private void LetsDance()
	{
		// Every collider within 20 units on the layers in the mask receives PartyAllNight through
		// SendMessage.
		Collider[] hitColliders = Physics.OverlapSphere(myTransform.position, 20f, 32768);
		for (int i = 0; i < hitColliders.Length; i++)
		{
			hitColliders[i].SendMessage("PartyAllNight");
		}
	}

	private void HitBoss(Transform transformTarget)
	{
		// countBoss only grows, so the third hit from a stomp, DieBonus or DieFromElement calls
		// Die.
		countBoss++;
		particleHitGO.SetActive(true);
		particleHit.transform.position = transformTarget.position;
		animator.SetBool("attack", false);
		Touch();
		if (countBoss >= 3)
		{
			Die();
		}
	}

	private void Touch()
	{
		clipDie[UnityEngine.Random.Range(0, clipDie.Length)].Play();
		animator.CrossFade("Hit", 0.3f);
		player.jump_on_enemy();
	}

	private bool CheckDirection()
	{
		Vector3 to = playerTransform.position - transform.position;
		Vector3 from = myTransform.TransformDirection(Vector3.forward);
		if (Vector3.Dot(from, to.normalized) > 0.9f)
		{
			return true;
		}
		return true;
	}

	private bool CheckKill(Collider other)
	{
		return other.transform.position.y - my_collider.size.y / valueTouch > myTransform.position.y;
	}

	public void Die()
	{
		if (eventLevel)
		{
			eventLevel.ActionEvent();
		}
		clipDie[UnityEngine.Random.Range(0, clipDie.Length)].Play();
		curr_state = state.die;
		if (!boss)
		{
			// The mission counter rises only for non-boss kills made while player.activeGrounder
			// is set.
			if (player.activeGrounder)
			{
				missions.MonsterTNTDead();
			}
			levelData.MonsterDead();
		}
		else
		{
			levelData.BossDie();
		}
		magnet.SetActive(false);
		// Turning off the collider and making the body kinematic stop further triggers and physics
		// pushes; Update then runs go_die.
		myCollider.enabled = false;
		myRigidbody.isKinematic = true;
		animator.SetBool("attack", false);
		player.jump_on_enemy();
	}

	public void DieBonus()
	{
		if (eventLevel)
		{
			eventLevel.ActionEvent();
		}
		// eventLevel is notified before this check, so calling DieBonus on an already dead crab
		// still counts toward its event.
		if (curr_state == state.die)
		{
			return;
		}
		if (boss)
		{
			HitBoss(transform);
			return;
		}
		curr_state = state.die;
		if (!boss)
		{
			levelData.MonsterDead();
		}
		else
		{
			levelData.BossDie();
		}
		magnet.SetActive(false);
		myCollider.enabled = false;
		myRigidbody.isKinematic = true;
		animator.SetBool("attack", false);
	}

	public void DieFromElement()
	{
		if (eventLevel)
		{
			eventLevel.ActionEvent();
		}
		// There is no dead check here: each call notifies eventLevel and, for a boss, adds a hit.
		if (boss)
		{
			HitBoss(transform);
			return;
		}
		curr_state = state.die;
		levelData.MonsterDeadElement();
		magnet.SetActive(false);
		myCollider.enabled = false;
		myRigidbody.isKinematic = true;
		animator.SetBool("attack", false);
		missions.MonsterDeadElement();
	}
}
