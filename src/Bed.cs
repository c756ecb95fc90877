/*
 * When interacted with, passes its fixed one-line remark, set up in Start, to the shared dialogue
 * box.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Bed : MonoBehaviour, IInteractable
{
    
    public Dialogue dialogue;
    private string[] lines;

    private void Start()
    {
        lines = new [] { "The bed doesn't look very comfortable." };
    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
