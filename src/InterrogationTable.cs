/*
 * Handles the table conversation in three states. Until CellOpened arrives (OldManCell sends it by
 * name), the table just looks empty. After that, the first interaction starts a chain in which the
 * dialogue box calls OldManRoom1, OldManRoom2, OldManRoom3 and then SpawnBubbleBlower by name as
 * each conversation closes. hasInteracted is set in OldManRoom3, so once the chain reaches that
 * step, further interactions show only the reminder line.
 */
using UnityEngine;

public class InterrogationTable : MonoBehaviour, IInteractable
{
    public Dialogue dialogue;
    private string[] lines;

    private bool hasInteracted;
    private bool manThere;
    
    [SerializeField] private GameObject bubbleBlower;
    
    public void Interact()
    {
        if (!hasInteracted && !manThere)
        {
            lines = new[]
            {
                "The table looks empty.",
            };
            dialogue.StartDialogue(lines);
        } else if (!hasInteracted && manThere)
        {
            lines = new[]{"The breeze can only drift it so far..."};
            dialogue.StartDialogue(lines, "Old Man", gameObject, "OldManRoom1");
        }
        else 
        {
            lines = new[]
            {
                "Guess I'd better go look for his bubble blower...",
            };
            dialogue.StartDialogue(lines);
        }
    }

    /// <summary>
    /// Receives OldManCell's SendMessage; until it arrives, the conversation branch cannot be
    /// reached.
    /// </summary>
    public void CellOpened()
    {
        manThere = true;
    }

    //Begin dialogue with old man in room
    public void OldManRoom1()
    {
        lines = new[]
        {
            "Huh? Uh…",
            "...I’m sorry that you have to go this way 784. You really never bothered anyone.",
            "I still wonder to this day how you got into this mess.",
            "Do you have any requests before your execution? Most people just request a final meal.",
        };
        dialogue.StartDialogue(lines, "Officer",gameObject, "OldManRoom2");
    }
    public void OldManRoom2()
    {
        lines = new[] { "Can you bring it the magic rod from which it was first blown?" };
        dialogue.StartDialogue(lines, "Old Man", gameObject, "OldManRoom3");
    }
    public void OldManRoom3()
    {
        lines = new[] { "Uh… I guess?" };
        dialogue.StartDialogue(lines, "Officer", gameObject, "SpawnBubbleBlower");
        // Set here rather than in Interact, so the conversation branch stays selected until this
        // last step is reached.
        hasInteracted = true;
    }
    //End dialogue
    
    //Spawn end item
    public void SpawnBubbleBlower()
    {
        bubbleBlower.SetActive(true);
    }
}
