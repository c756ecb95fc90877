using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{   
    //player speed
    public float speed;

    //how far above the ground the player stays
    public float groundDist;

    //the layer counted as ground
    public LayerMask ground;
    
    //rigidbody on player
    public Rigidbody rb;

    //used to flip the sprite
    public SpriteRenderer sr;
    
    //input controller
    public InputActionReference move;

    /// <summary>
    /// Its facingSide and facingBack bools are what Interactor reads to pick a ray.
    /// </summary>
    [SerializeField] private Animator animator;
    
    //makes sure only one flip happens per movement
    private bool hasMoved;

    private bool canMove;
    
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        hasMoved = false;
        
        animator.SetBool("moving", false);
        canMove = true;
    }
    
    void Update()
    {
        RaycastHit hit;
        
        // Casts from 1 unit above the player straight down onto the ground layer and snaps the
        // height to the hit plus groundDist.
        if(Physics.Raycast(transform.position + new Vector3(0,1,0), -transform.up, out hit, Mathf.Infinity, ground))
        {
            //sets a raycast below the player to stop them from going into floors
            
            if(hit.collider != null)
            {
                transform.position = new Vector3(transform.position.x, hit.point.y + groundDist, transform.position.z);
            
            }
        }

        if(canMove)
        {
            //horizontal movement is X axis
            //vertical movement is Z axis
            
            var x = move.action.ReadValue<Vector2>().x;
            var z = move.action.ReadValue<Vector2>().y;
        
            Vector3 movement = new Vector3(x, 0, z);
        
            // Sets the velocity straight from the input, so x = 0.5 at speed 4 gives 2 units per
            // second; any y velocity is cleared.
            rb.linearVelocity = movement * speed;

            //checks if the player is moving in any way
            //activates walking animations
            if(rb.linearVelocity != new Vector3(0, 0, 0))
            {
                animator.SetBool("moving", true);
                
            }
            else
            {
                animator.SetBool("moving", false);
            }
            
            //flips horizontally if moving left
            if(x != 0 && x < 0) 
            {
                //flips for first iteration only to stop target sliding
                sr.flipX = true;
                
                // hasMoved keeps the facing bools from being set again every frame while the same
                // direction is held.
                if(hasMoved == false)
                {
                    animator.SetBool("facingSide", true);
                    animator.SetBool("facingBack", false);
                    
                    hasMoved = true;
                }
            }
            //flips horizontally if moving right
            else if(x != 0 && x > 0)
            {
                //flips for first iteration only to stop target sliding
                sr.flipX = false;

                if(hasMoved == false)
                {
                    animator.SetBool("facingSide", true);
                    animator.SetBool("facingBack", false);
                    
                    hasMoved = true;
                }
            }
            else if(x == 0 && z != 0)
            {
                hasMoved = false;
                animator.SetBool("facingSide", false);
            }

            //flips vertically if moving up or down
            if (z != 0 && z < 0)
            {
                if(hasMoved == false)
                {
                    animator.SetBool("facingSide", false);
                    animator.SetBool("facingBack", false);
                    
                    hasMoved = true;
                }
            }
            else if(z != 0 && z > 0)
            {
                if(hasMoved == false)
                {
                    animator.SetBool("facingSide", false);
                    animator.SetBool("facingBack", true);
                    
                    hasMoved = true;
                }
            }
            else if(z == 0)
            {
                hasMoved = false;
            }
        }
    }

    /// <summary>
    /// Stops new input being read and stops the player where it stands.
    /// </summary>
    public void DisableControls()
    {
        canMove = false;
        rb.linearVelocity = new Vector3(0, 0, 0);
        animator.SetBool("moving", false);
        Debug.Log("controls disabled");
    }

    public void EnableControls()
    {
        canMove = true;
        Debug.Log("controls enabled");
    }

    public void SetFacingBackwards()
    {
        animator.SetBool("facingSide", false);
        animator.SetBool("facingBack", true);
        
        animator.Play("IdleBack");
    }
    
    /// <summary>
    /// dir is written to flipX: true faces left, false faces right.
    /// </summary>
    public void SetFacingSide(bool dir)
    {
        animator.SetBool("facingSide", true);
        animator.SetBool("facingBack", false);
        
        animator.Play("IdleSide");
        
        sr.flipX = dir;
    }

    public void GoToSandbox()
    {
        // Fixed world position for the sandbox spot; it has to be changed if the scene layout
        // moves.
        gameObject.transform.position = new Vector3(1.809f, 0.76f, 0.974f);
    }
}
