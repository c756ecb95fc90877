/*
 * Interacting passes a one-line remark, built in Start, to the shared dialogue box without a
 * speaker.
 */
using UnityEngine;

public class Desk : MonoBehaviour, IInteractable
{
    public Dialogue dialogue;
    private string[] lines;

    private void Start()
    {
        lines = new[] { "Doesn't look like the desk got much use." };
    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
