using UnityEngine;

/// <summary>
/// Laser bullet logic
/// </summary>
public class BulletLaser : MonoBehaviour
{
    #region Variables

    // Bullet flying speed
    private float speed;

    // Should stop at hit point
    private bool objWasHit;

    // Point where object was hit
    private Vector3 hitPoint;

    // Distance from bullet to hit point
    private float distanceToTarget;

    // Hit object
    private GameObject hitObject;

    // Damage dealt to hit object
    private int damage;

    #endregion Variables

    #region Mono Behaviour StateMachine

    /// <summary>
    /// Initializes the mono behaviour.
    /// </summary>
    private void Start()
    {
        // The hit is decided once, here in Start; the movement in Update only shows the bullet
        // travelling to the point already hit.
        speed = 100f;

        // Raycast
        Ray ray = new Ray(transform.position, transform.up);
        float weaponLength = 100f;
        damage = 400;

        RaycastHit hit;
        // Checks for hit on dynamic objects
        if (Physics.Raycast(ray, out hit, weaponLength, 1 << LayerMask.NameToLayer("DynamicObjects")))
        {
            // This distance limits the terrain check below, so only terrain between the bullet and
            // the target counts as blocking.
            distanceToTarget = Vector3.Distance(transform.position, hit.point);

            // Check for terrain object in front of hit object
            RaycastHit terrainHit;
            // Terrain in front of the target blocks the shot: no damage is dealt and the bullet is
            // removed after 1 s.
            if (Physics.Raycast(ray, out terrainHit, distanceToTarget, 1 << LayerMask.NameToLayer("T4MObj")))
            {
                Debug.Log(terrainHit.collider.name);
                objWasHit = false;
                Debug.DrawRay(ray.origin, ray.direction * weaponLength, Color.red);
                Destroy(gameObject, 1f);
            }
            else
            {
                Debug.DrawRay(ray.origin, ray.direction * weaponLength, Color.green);
                objWasHit = true;
                hitPoint = hit.point;

                hitObject = hit.collider.gameObject;
                // Damage lands at once, before the visible bullet reaches the target.
                hitObject.GetComponent<DynamicObject>().ObjectHit(damage);
            }
        }
        else
        {
            objWasHit = false;
            Debug.DrawRay(ray.origin, ray.direction * weaponLength, Color.blue);
            Destroy(gameObject, 1f);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Only the world z of the bullet is compared with the hit point, so the stop fires only
        // when the bullet moves toward larger z.
        if (objWasHit)
        {
            // Stop at point if object was hit
            if (transform.position.z >= hitPoint.z)
            {
                Destroy(gameObject);
                print("LOVIT2222");
            }
        }

        // Move bullet forward
        transform.Translate(0f, speed * Time.deltaTime, 0f, Space.Self);
    }

    #endregion Mono Behaviour StateMachine
}
