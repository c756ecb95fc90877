/*
 * Lets the player use objects beside them. On each press of the interact action, while no dialogue
 * is active, it casts four horizontal rays of length range from source along plus and minus X and
 * Z. Only a ray matching the facing stored in the animator's facingBack and facingSide flags may
 * trigger an IInteractable that it hits. Update repeats the same faced casts every frame to show
 * the interact hint. These are the same flag names that PlayerController sets, so the ray chosen
 * follows the sprite's direction.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Interactor : MonoBehaviour
{
    /// <summary>
    /// Ray length in world units; with 0.5, a collider must lie within half a unit of source along
    /// a faced axis to count.
    /// </summary>
    public float range = 0.5f;
    
    //the object that the ray will come out of
    public Transform source;

    public InputActionReference interact;
    public Dialogue dialogue;
    

    [SerializeField] private Animator animator;
    [SerializeField] private GameObject interactHint;
    [SerializeField] private GameObject dialogueBox;
    
    /// <summary>
    /// Paired with the removal in OnDestroy, so the action does not keep calling into a destroyed
    /// component.
    /// </summary>
    private void Awake()
    {
        interact.action.started += Interact;
    }

    private void OnDestroy()
    {
        interact.action.started -= Interact;
    }

    private void Interact(InputAction.CallbackContext ctx)
    {
        // Presses are ignored while a dialogue is showing; Dialogue's own handler advances the
        // text instead.
        if (dialogue.textActive == false)
        {
            // The directions are fixed world axes, not the transform's rotation; which one counts
            // is decided below from the animator flags.
            var forwardRay = new Ray(source.position, new Vector3(0f, 0f, 1f));
            var backwardRay = new Ray(source.position, new Vector3(0f, 0f, -1f));
            var leftRay = new Ray(source.position, new Vector3(-1f, 0f, 0f));
            var rightRay = new Ray(source.position, new Vector3(1f, 0f, 0f));

            RaycastHit rayInfo;

            // Stops a later ray from triggering a second object on the same press; checks run
            // forward, backward, left, then right.
            var interacted = false;
            
            //forward
            if (Physics.Raycast(forwardRay, out rayInfo, range))
            {
                if (interacted == false)
                {
                    // The +Z ray counts only when facingBack is true.
                    if (animator.GetBool("facingBack"))
                    {
                        if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable interactObj))
                        {
                            interactObj.Interact();
                            interacted = true;
                        }
                    }
                }
            }
            
            //backwards
            if (Physics.Raycast(backwardRay, out rayInfo, range))
            {
                if (interacted == false)
                {
                    // Facing neither back nor side means facing -Z.
                    if (animator.GetBool("facingBack") == false && animator.GetBool("facingSide") == false)
                    {
                        if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable interactObj))
                        {
                            interactObj.Interact();
                            interacted = true;
                        }
                    }
                }
            }
            
            //left
            if (Physics.Raycast(leftRay, out rayInfo, range))
            {
                if (interacted == false)
                {
                    // Both side rays test facingSide alone and ignore the sprite flip, so with
                    // interactables on both sides the left one wins because its ray is checked
                    // first.
                    if (animator.GetBool("facingSide"))
                    {
                        if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable interactObj))
                        {
                            interactObj.Interact();
                            interacted = true;
                        }
                    }
                }
            }
            
            //right
            if (Physics.Raycast(rightRay, out rayInfo, range))
            {
                if (interacted == false)
                {
                    // This is the last check, so interacted is not needed after it.
                    if (animator.GetBool("facingSide"))
                    {
                        if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable interactObj))
                        {
                            interactObj.Interact();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first faced ray that hits an IInteractable shows the hint and returns early; no hint is
    /// shown while dialogueBox is active.
    /// </summary>
    private void Update()
    {
        var forwardRay = new Ray(source.position, new Vector3(0f, 0f, 1f));
        var backwardRay = new Ray(source.position, new Vector3(0f, 0f, -1f));
        var leftRay = new Ray(source.position, new Vector3(-1f, 0f, 0f));
        var rightRay = new Ray(source.position, new Vector3(1f, 0f, 0f));

        RaycastHit rayInfo;

        //forward
        if (Physics.Raycast(forwardRay, out rayInfo, range) && animator.GetBool("facingBack") && !dialogueBox.activeSelf)
        {
            // Raycast reports only the nearest collider along the ray, so an interactable behind
            // another collider is neither hinted nor used.
            if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable _))
            {
                interactHint.SetActive(true);
                return;
            }
        }
        //backwards
        if (Physics.Raycast(backwardRay, out rayInfo, range) && animator.GetBool("facingBack") == false && animator.GetBool("facingSide") == false && !dialogueBox.activeSelf)
        {
            if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable _))
            {
                interactHint.SetActive(true);
                return;
            }
        }
        //left
        if (Physics.Raycast(leftRay, out rayInfo, range) && animator.GetBool("facingSide") && !dialogueBox.activeSelf)
        {
            if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable _))
            {
                interactHint.SetActive(true);
                return;
            }
        }
        //right
        if (Physics.Raycast(rightRay, out rayInfo, range) && animator.GetBool("facingSide") && !dialogueBox.activeSelf)
        {
            if (rayInfo.collider.gameObject.TryGetComponent(out IInteractable _))
            {
                interactHint.SetActive(true);
                return;
            }
        }

        // Reached when no faced ray finds an interactable.
        interactHint.SetActive(false);
    }
}
