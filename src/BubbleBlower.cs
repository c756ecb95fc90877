/*
 * Interacting starts the assigned fade-out timeline, with no dialogue.
 */
using UnityEngine;

public class BubbleBlower : MonoBehaviour, IInteractable
{
    [SerializeField] private UnityEngine.Playables.PlayableDirector fadeOut;
    public void Interact()
    {
        fadeOut.Play();
    }
}
