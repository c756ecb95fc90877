/*
 * The first interaction runs the officer's line, then OldManReply and OfficerReply through the
 * dialogue box's name callbacks. OfficerReply activates the object held in sprayCan and then shows
 * its line without a speaker. Each later interaction shows only the one reminder line.
 */
using UnityEngine;

public class InterrogationTableGun : MonoBehaviour, IInteractable
{
    public Dialogue dialogue;
    private string[] lines;
    
    private bool hasInteracted;

    [SerializeField] private GameObject sprayCan;
    public void Interact()
    {
        if (!hasInteracted)
        {
            hasInteracted = true;
            
            lines = new[]{"Hey... Can I ask you som-"};
            dialogue.StartDialogue(lines, "Officer", gameObject, "OldManReply");
        
        }
        else 
        {
            lines = new[]
            {
                "What could he be talking about?",
            };
            dialogue.StartDialogue(lines);
        }
    }

    public void OldManReply()
    {
        lines = new[]{"And at last, the blower of Demon Bubbles that sealed its fate?"};
        dialogue.StartDialogue(lines, "Old Man", gameObject, "OfficerReply");
    }

    public void OfficerReply()
    {
        sprayCan.SetActive(true);
        lines = new[] {"Uh... sure thing."};
        dialogue.StartDialogue(lines);
    }
}
