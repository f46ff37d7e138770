using UnityEngine;

/// <summary>
/// The player: a hit spends the shield or kills, a stomp bounces, a speed pad boosts for a while,
/// and a reset puts the player back at the start.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool dead;
    public bool activeGrounder;
    public PanelRezScript panelRez;

    public float speed = 10;
    public float currSpeed;
    public float jumpForce = 8;
    public float gravity = 30;

    private Vector3 startPosition;
    private bool bouncing;
    private float bounceSpeed;
    private float bounceHeight;

    private void Awake()
    {
        startPosition = transform.position;
        currSpeed = speed;
    }

    private void Update()
    {
        if (!bouncing) return;
        Vector3 pos = transform.position + new Vector3(0, bounceSpeed * Time.deltaTime, 0);
        bounceSpeed -= gravity * Time.deltaTime;
        if (pos.y <= bounceHeight)
        {
            pos.y = bounceHeight;
            bouncing = false;
        }
        transform.position = pos;
    }

    public bool CheckHit()
    {
        return !dead;
    }

    public void hit(bool fromTrap, string from)
    {
        if (dead) return;
        ShieldPlayerScript shield = GetComponent<ShieldPlayerScript>();
        if (shield && shield.isOn())
        {
            shield.RemoveShield();
            return;
        }
        Die();
    }

    public void ForceHit(string from)
    {
        if (dead) return;
        Die();
    }

    private void Die()
    {
        dead = true;
        panelRez.Show();
    }

    /// <summary>
    /// A second stomp mid-bounce relaunches it but lands at the height of the first.
    /// </summary>
    public void jump_on_enemy()
    {
        if (!bouncing) bounceHeight = transform.position.y;
        bouncing = true;
        bounceSpeed = jumpForce;
    }

    /// <summary>
    /// A new boost restarts the duration.
    /// </summary>
    public void BoostGroundSpeed()
    {
        BonusSettingsScript bonusSettings = GameObject.Find("BonusSettings").GetComponent<BonusSettingsScript>();
        currSpeed = bonusSettings.GetCurrSpeed(BonusSettingsScript.bonus.nitro);
        CancelInvoke();
        Invoke("EndBoost", bonusSettings.GetCurrDuration(BonusSettingsScript.bonus.nitro));
    }

    private void EndBoost()
    {
        currSpeed = speed;
    }

    public void ForceRez(Vector3 pos)
    {
        dead = false;
        bouncing = false;
        transform.position = pos;
    }

    public void FasterRez()
    {
        ResetFromPause();
    }

    public void ResetFromPause()
    {
        CancelInvoke();
        transform.position = startPosition;
        dead = false;
        currSpeed = speed;
        bouncing = false;
    }
}
