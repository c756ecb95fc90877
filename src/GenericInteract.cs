/*
 * Its lines are empty, so the one-argument StartDialogue returns at once and the dialogue box
 * stays closed.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class GenericInteract : MonoBehaviour, IInteractable
{
    public Dialogue dialogue;
    private string[] lines;

    private void Start()
    {
        lines = new string[] {};
    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
