/*
 * Interacting shows the fixed remark that the doors are locked, in the shared dialogue box with no
 * speaker.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class DoubleDoorsJail : MonoBehaviour, IInteractable
{
    
    public Dialogue dialogue;
    private string[] lines;

    private void Start()
    {
        lines = new [] { "It's locked." };
    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
