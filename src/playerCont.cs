/*
 * Moves the player sideways each physics step and fires an arrow on Space once shotCooldown has
 * passed. Each arrow is pushed upward and removed after deleteTime if nothing destroys it first.
 */
using UnityEngine;

public class playerCont : MonoBehaviour
{
    private Rigidbody2D m_rigidbody;
    private float m_fAxisHorizontal;
    private float timeSinceLastShot;

    public GameObject arrowPrefab;
    public Transform arrowSpawnPoint;
    public float offsetX = 1f;
    public float offsetY;
    public float shotCooldown = 1f;
    public float playerSpeed = 3f;
    public float deleteTime = 10f;
    public float arrowPower = 500f;

    private void Start()
    {
        m_rigidbody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        timeSinceLastShot += Time.deltaTime;

        // GetKeyDown is true only in the frame of the press, so it is read in Update. The timer
        // starts at zero, so the first shot needs one full cooldown.
        if (Input.GetKeyDown(KeyCode.Space) && timeSinceLastShot >= shotCooldown)
        {
            ShootArrow();
            timeSinceLastShot = 0f;
        }
    }

    private void FixedUpdate()
    {
        m_fAxisHorizontal = Input.GetAxisRaw("Horizontal");
        // Vertical velocity is kept so gravity is unaffected; keyboard axis values of -1, 0 or 1
        // give -3, 0 or 3 at the default speed.
        m_rigidbody.velocity = new Vector2(m_fAxisHorizontal * playerSpeed, m_rigidbody.velocity.y);
    }

    private void ShootArrow()
    {
        Vector3 playerPosition = transform.position;
        Vector3 shootPosition = new Vector3(playerPosition.x + offsetX, playerPosition.y + offsetY, playerPosition.z);
        GameObject arrow = Instantiate(arrowPrefab, shootPosition, Quaternion.identity);
        Rigidbody2D rb = arrow.GetComponent<Rigidbody2D>();

        if (rb != null)
        {
            // The upward push is applied once at spawn; after that, physics alone moves the arrow.
            rb.AddForce(Vector2.up * arrowPower);
        }

        Destroy(arrow, deleteTime);
        timeSinceLastShot = 0f;
    }
}
