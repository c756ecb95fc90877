/*
 * Passes its two remark lines, built in Start, to the shared dialogue box; each line needs its own
 * press.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ToppledCan : MonoBehaviour, IInteractable
{
    public Dialogue dialogue;
    private string[] lines;

    private void Start()
    {
        lines = new [] { "It stinks!", "The flies sure love it though." };
    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
