/*
 * The first interaction plays four lines under a named speaker. When they close, the dialogue box
 * calls JumpOutOfBox by name, which plays the timeline. Later interactions show only a one-line
 * remark with no speaker. hasInteracted is set before the dialogue starts, so a second press
 * cannot repeat the first conversation.
 */
using UnityEngine;
using UnityEngine.Playables;

public class Grainy : MonoBehaviour, IInteractable
{
    [SerializeField] private PlayableDirector director;
    
    public Dialogue dialogue;
    private string[] lines;

    private bool hasInteracted;
    public void Interact()
    {
        if (!hasInteracted)
        {
            hasInteracted = true;
            lines = new[]
            {
                "Hmm… Grainy Palace is almost complete!",
                "All I'm missing now is…",
                "...A friend.",
                "...And some buried treasure!!!"
            };
        
            dialogue.StartDialogue(lines, "Child (Old Man)", gameObject, "JumpOutOfBox");
        }
        else
        {
            lines = new[] { "It's my awesome sand castle!" };
            dialogue.StartDialogue(lines);
        }
        
    }

    public void JumpOutOfBox()
    {
        director.Play();
    }
    
}
