/*
 * Collectible star. When the object named Voulpy with tag Player first enters, it plays the sound,
 * crossfades to catch_stars and stores "stars_" plus value as 1. It then hides itself two seconds
 * later.
 */
using UnityEngine;

public class StarScript : MonoBehaviour
{
    public AudioClip sound;
    public int value;
    public Material grey_material;
    private Animator animator;
    private bool once;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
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
        if (other.tag == "Player" && other.name == "Voulpy")
        {
            if (!once)
            {
                // once blocks repeat triggers during the two seconds before the object is hidden.
                once = true;
                AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, 0.5f);
                animator.CrossFade("catch_stars", 0.3f);
                PlayerPrefs.SetInt("stars_" + value, 1);
                Invoke("hideStars", 2f);
            }
        }
    }

    private void hideStars()
    {
        gameObject.SetActive(false);
    }
}
