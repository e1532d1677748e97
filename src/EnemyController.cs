/*
 * A patrolling enemy. Update sets the state from the distance to the player and the lantern, and
 * FixedUpdate turns that state into a velocity. Staying within fleeRadius of a lit lantern builds
 * a burn timer that fades the sprite; at burnTime the enemy hides and its physics stops until a
 * respawn timer returns it to its starting point. Touching the player drains lantern energy,
 * limited by a cooldown. The player is found by the object name Player and the lantern through its
 * singleton.
 */
using UnityEngine;

// Тень и зверь. Оба ходят патрулём, видят игрока, забирают энергию касанием.
// Отличие — в свете: зверь охотится и на свету, а тень — только в темноте.
// Вблизи включённого фонаря сгорают оба.
/// <summary>
/// Rigidbody2D is guaranteed by RequireComponent. A SpriteRenderer on the same object is also
/// required.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class EnemyController : MonoBehaviour
{
    /// <summary>
    /// Flee is chosen only inside lethal light.
    /// </summary>
    public enum State { Wander, Chase, Flee }

    [Header("Характер")]
    [Tooltip("true = зверь: охотится даже при свете. false = тень: охотится только в темноте")]
    [SerializeField] private bool huntsInLight;

    [Header("Скорости")]
    [SerializeField] private float wanderSpeed = 1.2f;
    [SerializeField] private float chaseSpeed = 2.4f;
    [SerializeField] private float fleeSpeed = 3.4f;

    [Header("Дистанции")]
    [SerializeField] private float chaseRadius = 7f;
    [SerializeField] private float fleeRadius = 4.5f;

    [Header("Сгорание в свете")]
    [SerializeField] private float burnTime = 1.5f;
    [SerializeField] private float respawnSeconds = 10f;

    [Header("Прикосновение")]
    [SerializeField] private float touchDrain = 15f;
    [SerializeField] private float touchCooldown = 1f;

    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private Transform player;
    private LanternController lantern;

    /// <summary>
    /// Set once in Awake; it is both the center of the patrol and the respawn position.
    /// </summary>
    private Vector2 spawnPoint;
    private Vector2 wanderTarget;
    private float wanderTimer;
    private float burnTimer;
    private float respawnTimer;
    private float touchTimer;
    /// <summary>
    /// While vanished, Update only counts down to respawn, FixedUpdate does nothing and touches are
    /// ignored.
    /// </summary>
    private bool vanished;

    public State CurrentState { get; private set; }

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();

        spawnPoint = rb.position;
        wanderTarget = spawnPoint;
    }

    void Update()
    {
        if (player == null)
        {
            GameObject p = GameObject.Find("Player");
            if (p != null) player = p.transform;
        }
        if (lantern == null && LanternController.Instance != null)
        {
            lantern = LanternController.Instance;
        }

        if (vanished)
        {
            // Исчезла под светом — ждёт, потом появляется на месте появления
            respawnTimer -= Time.deltaTime;
            if (respawnTimer <= 0f)
            {
                Respawn();
            }
            return;
        }

        // The lookups above are retried every frame, so an enemy loaded before the player object
        // stays idle until it appears.
        if (player == null) return;

        UpdateState();
        UpdateBurnLook();
        UpdateTouch();
    }

    void FixedUpdate()
    {
        if (vanished || player == null) return;

        // toPlayer points from the player to the enemy, so chasing uses its negative and fleeing
        // uses it as it is.
        Vector2 toPlayer = rb.position - (Vector2)player.position;
        float distance = toPlayer.magnitude;

        Vector2 velocity;
        switch (CurrentState)
        {
            case State.Chase:
                // Closer than 0.01 units the direction is undefined, so a chasing enemy stops and
                // a fleeing one moves right.
                Vector2 dirChase = distance > 0.01f ? -toPlayer / distance : Vector2.zero;
                velocity = dirChase * chaseSpeed;
                break;
            case State.Flee:
                Vector2 dirFlee = distance > 0.01f ? toPlayer / distance : Vector2.right;
                velocity = dirFlee * fleeSpeed;
                break;
            default:
                // Патруль: бродим по точкам вокруг точки появления
                wanderTimer -= Time.fixedDeltaTime;
                // A new target is picked when the 2–5 second timer runs out or the enemy comes
                // within 0.2 units of the target; targets lie within 2 units of spawnPoint.
                if (wanderTimer <= 0f || Vector2.Distance(rb.position, wanderTarget) < 0.2f)
                {
                    wanderTimer = Random.Range(2f, 5f);
                    wanderTarget = spawnPoint + Random.insideUnitCircle * 2f;
                }
                Vector2 toWander = wanderTarget - rb.position;
                // 0.04 is 0.2 squared, so the enemy stops inside the same 0.2-unit radius that
                // picks the next target.
                velocity = toWander.sqrMagnitude > 0.04f ? toWander.normalized * wanderSpeed : Vector2.zero;
                break;
        }

        rb.linearVelocity = velocity;

        // The 0.05 dead zone keeps the facing unchanged while the enemy moves almost vertically.
        if (rb.linearVelocity.x > 0.05f) sr.flipX = false;
        else if (rb.linearVelocity.x < -0.05f) sr.flipX = true;
    }

    private void UpdateState()
    {
        float distance = Vector2.Distance(rb.position, player.position);
        // Lethal light is checked before hunting, so even an enemy that hunts in light flees and
        // burns inside fleeRadius of a lit lantern.
        bool lanternOn = lantern != null && lantern.IsOn;

        // Вблизи включённого фонаря сгорают все одинаково
        bool lightLethal = lanternOn && distance < fleeRadius;

        if (lightLethal)
        {
            CurrentState = State.Flee;
            // With burnTime 1.5, about 1.5 s of exposure without a break makes the enemy vanish.
            burnTimer += Time.deltaTime;
            if (burnTimer >= burnTime)
            {
                Vanish();
            }
            return;
        }

        // Вне смертельного света сгорание затухает
        burnTimer = Mathf.Max(0f, burnTimer - Time.deltaTime * 2f);

        // Зверь охотится и при включённом фонаре; тень охотится только в темноте
        bool canHunt = !lanternOn || huntsInLight;
        if (canHunt && distance < chaseRadius)
        {
            CurrentState = State.Chase;
            return;
        }

        CurrentState = State.Wander;
    }

    // По мере сгорания враг становится прозрачнее
    private void UpdateBurnLook()
    {
        // At half the burn time, alpha is 1 − 0.5 × 0.8 = 0.6; it never drops below 0.2.
        float k = burnTime > 0f ? burnTimer / burnTime : 0f;
        Color c = sr.color;
        c.a = 1f - Mathf.Clamp01(k) * 0.8f;
        sr.color = c;
    }

    private void UpdateTouch()
    {
        // Counts down the cooldown checked in OnTriggerStay2D; a negative value passes the > 0
        // check and lets the next touch drain energy.
        touchTimer -= Time.deltaTime;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (vanished || touchTimer > 0f) return;
        if (other.GetComponent<PlayerMovement>() == null) return;
        // The player is recognised by a PlayerMovement component on the touching collider. Without
        // a lantern reference a touch does nothing and the cooldown does not start.
        if (lantern == null) return;

        lantern.SpendEnergy(touchDrain);
        // With touchDrain 15 and a cooldown of 1 s, steady contact drains 15 energy per second.
        touchTimer = touchCooldown;
    }

    private void Vanish()
    {
        vanished = true;
        respawnTimer = respawnSeconds;
        rb.linearVelocity = Vector2.zero;
        // прячем, не выключая объект: иначе Update не досчитает таймер возвращения
        sr.enabled = false;
        // With simulation off, the hidden enemy's collider takes no part in triggers, so it cannot
        // touch the player.
        rb.simulated = false;
    }

    private void Respawn()
    {
        // Clearing the burn and touch timers brings the enemy back fully opaque and lets its first
        // touch drain energy at once.
        vanished = false;
        burnTimer = 0f;
        touchTimer = 0f;
        rb.position = spawnPoint;
        rb.linearVelocity = Vector2.zero;
        Color c = sr.color;
        c.a = 1f;
        sr.color = c;
        rb.simulated = true;
        sr.enabled = true;
    }
}
