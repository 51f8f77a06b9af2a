/*
 * Grades the aircraft's collisions by impact speed along the contact normal and tracks ground
 * contact. Soft and medium hits spawn a pooled effect, play a sound and add to static score
 * counters. A hard hit explodes the model through the Exploder object, hides the dynamics and
 * model, and slows the body. One second later it sets GameUIManager.planeHasCrashed. Static fields
 * are shared by all instances and are reset in Start.
 */
using UnityEngine;
using System.Collections;

public class CollisionSystem : MonoBehaviour
{
    public GameObject hardHitEffect;

    public GameObject mediumHitEffect;
    public GameObject softHitEffect;

    public AudioClip hardHitSound;
    public AudioClip mediumHitSound;
    public AudioClip softHitSound;

    public AudioSource collisionAudio;
    public AudioSource groundAudio;

    /// <summary>
    /// Found by name in Start; it must carry an ExploderObject component.
    /// </summary>
    [HideInInspector]
    public GameObject exploder;
    public GameObject dynamics;
    public GameObject model;

    /// <summary>
    /// Switched by PreventGameEnd and ActivateGameEnd, and reset to true in Start.
    /// </summary>
    [HideInInspector]
    public static bool allowGameToEnd = true;

    /// <summary>
    /// Once set by a hard hit, every later impact is ignored.
    /// </summary>
    private bool deathEffectPassed;

    private float impulseVel;

    private static bool contactWithGround;
    private int stoppedCheckCount;


    /// <summary>
    /// Each soft hit adds 100 and each medium hit adds 500.
    /// </summary>
    public static float softHits;
    public static float medHits;


    void Start()
    {
        exploder = GameObject.Find("Exploder");
        contactWithGround = false;
        softHits = 0f;
        medHits = 0f;
        allowGameToEnd = true;
    }


    void FixedUpdate()
    {
        if(!GameUIManager.IsGameOnHold())
        {
            if(contactWithGround)
            {
                // Volume follows speed: 50 gives 0.5, and 100 or more gives 1.
                groundAudio.volume = Mathf.Clamp(rigidbody.velocity.magnitude / 100f, 0f, 1f);
            }
            else
            {
                stoppedCheckCount = 0;
            }
        }
        else
        if(groundAudio.isPlaying)
        {
            groundAudio.Stop();
        }
    }


    // Detect collisions
    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Ground"))
        {
            contactWithGround = true;
            if(!groundAudio.isPlaying && !GameUIManager.IsGameOnHold())
                groundAudio.Play();
        }

        // Only the first contact that grades returns, so each collision yields at most one effect.
        // Contacts at 0.3 or below fall through to the next contact.
        if(collision.contacts.Length > 0)
        {
            foreach(ContactPoint contact in collision.contacts)
            {
                // For a closing speed of 25 along the normal the result is 25, which is hard. A
                // value of 10 is medium, 1 is soft and 0.2 is ignored.
                impulseVel = Vector3.Dot(collision.relativeVelocity, contact.normal);

                if(impulseVel >= 20f && !deathEffectPassed)
                {
                    HardCollision(transform.position);
                    return;
                    
                }
                else if (impulseVel >= 3f && impulseVel < 20f && !deathEffectPassed)
                {
                    
                    GameObject medium = CFX_SpawnSystem.GetNextObject(mediumHitEffect, true);
                    medium.transform.position = contact.point;
                    collisionAudio.PlayOneShot(mediumHitSound);
                    medHits += 500f;
                    return;
                }

                else if (impulseVel > 0.3f && impulseVel < 3f && !deathEffectPassed)
                {
                    GameObject soft = CFX_SpawnSystem.GetNextObject(softHitEffect, true);
                    soft.transform.position = contact.point;
                    collisionAudio.PlayOneShot(softHitSound);
                    softHits += 100f;
                    return;
                }
            }
        }
    }

    public void HardCollision(Vector3 center)
    {
        // The exploder is moved to the impact point before Explode.
        exploder.gameObject.transform.position = center;
        exploder.GetComponent<ExploderObject>().Explode();
        dynamics.SetActive(false);

        if(model != null)
            model.SetActive(false);
        
        rigidbody.drag = 1f;
        rigidbody.angularDrag = 2f;
        rigidbody.useGravity = false;
        // Halves and reverses the velocity, so (0, 0, 40) becomes (0, 0, -20). Gravity is off and
        // drag slows it.
        rigidbody.velocity = -0.5f * rigidbody.velocity;
            
        // Set before the coroutine starts, so collisions during the delay are not graded.
        deathEffectPassed = true;

        StartCoroutine(Death());

    }

	/// <summary>
	/// Gives callers without a position a way to trigger a hard hit at the aircraft.
	/// </summary>
	public void HardCollisionExt()
	{
		HardCollision(transform.position);
	}

    // calcul ground collisions
    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            contactWithGround = true;
            if(!groundAudio.isPlaying && !GameUIManager.IsGameOnHold())
                groundAudio.Play();
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            // Leaving the ground clears the flag and stops the rolling sound.
            contactWithGround = false;

            stoppedCheckCount = 0;

            if(groundAudio.isPlaying)
                groundAudio.Stop();
        }
    }


    public static bool Grounded()
    {
        return contactWithGround;
    }

    private IEnumerator Death()
    {
        collisionAudio.PlayOneShot(hardHitSound, 0.4f);
        
        GameObject effect = CFX_SpawnSystem.GetNextObject(hardHitEffect, true);             
        effect.transform.position = transform.position;

        // The crash flag is raised one second after the hard hit.
        yield return new WaitForSeconds(1f);

        GameUIManager.planeHasCrashed = true;
    }


    public static void PreventGameEnd()
    {
        allowGameToEnd = false;
    }

    public static void ActivateGameEnd()
    {
        allowGameToEnd = true;
    }
}
