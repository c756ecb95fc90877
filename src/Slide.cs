/*
 * Interacting plays the assigned timeline, with no dialogue or state.
 */
using UnityEngine;

public class Slide : MonoBehaviour, IInteractable
{
    //slides down
    [SerializeField] private UnityEngine.Playables.PlayableDirector director;

    public void Interact()
    {
        director.Play();
    }
}
