/*
 * The first interaction plays the door timeline and sets doorOpened; later interactions do
 * nothing.
 */
using UnityEngine;

public class InterrogationRoomDoor : MonoBehaviour, IInteractable
{
    [SerializeField] private UnityEngine.Playables.PlayableDirector director;
    
    private bool doorOpened;

    private void Start()
    {
        doorOpened = false;
    }

    public void Interact()
    {
        if (!doorOpened)
        {
            director.Play();
            doorOpened = true;
        }
    }
    
}
