/*
 * Shows two fixed remark lines, set in Start, through the shared dialogue box without a speaker.
 */
using UnityEngine;

public class TrashCan : MonoBehaviour, IInteractable
{
    public Dialogue dialogue;
    private string[] lines;

    private void Start()
    {
        lines = new[] {"It's completely empty.", "I wonder where the trash went..."};
    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
