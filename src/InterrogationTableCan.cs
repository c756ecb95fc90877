/*
 * The first interaction starts a three-step exchange: the officer's line, then OldManReply, then
 * OfficerReply, each called by name through the dialogue box as the previous one closes.
 * OfficerReply activates the spray can object before showing its closing line. Later interactions
 * show only the reminder line.
 */
using UnityEngine;

public class InterrogationTableCan : MonoBehaviour, IInteractable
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
            
            lines = new[]{"...Bunch of sand in it."};
            dialogue.StartDialogue(lines, "Officer", gameObject, "OldManReply");
        
        }
        else 
        {
            lines = new[]
            {
                "Guess I'd better go look for his spray can...",
            };
            dialogue.StartDialogue(lines);
        }
    }

    public void OldManReply()
    {
        lines = new[]{"...And the air canister that first blew it off its course?"};
        dialogue.StartDialogue(lines, "Old Man", gameObject, "OfficerReply");
    }

    public void OfficerReply()
    {
        sprayCan.SetActive(true);
        lines = new[] {"..."};
        dialogue.StartDialogue(lines, "Officer");
    }
}
