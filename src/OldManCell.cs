/*
 * The first interaction runs the officer's three lines. When the box closes, OpenCell is called by
 * name; it plays the cell timeline and sends CellOpened to the table object, which opens the
 * table's conversation. hasInteracted is set up front and never cleared, so later interactions do
 * nothing.
 */
using UnityEngine;
using UnityEngine.Playables;

public class OldManCell : MonoBehaviour, IInteractable
{
    [SerializeField] private PlayableDirector director;

    public Dialogue dialogue;
    
    private string[] lines;

    private bool hasInteracted;

    [SerializeField] private GameObject table;
    public void Interact()
    {
        if (!hasInteracted)
        {
            hasInteracted = true;
            lines = new[]
            {
                "Prisoner 784, time for us to search your cell before you get the ‘chair’.",
                "You can follow me into the holding room over here.",
                "Let me unlock that cell for you.",
            };
    
            dialogue.StartDialogue(lines, "Officer", gameObject, "OpenCell");
        }
    }

    public void OpenCell()
    {
        director.Play();
        table.SendMessage("CellOpened");
    }
    
    
    
    
}
