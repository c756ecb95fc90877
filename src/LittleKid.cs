/*
 * Runs the sandbox scene in two rounds. The first interaction offers to play; when it closes,
 * ChildResponse and then GoToSandbox are called by name, which plays the walk timeline and sets
 * hasInteracted. Later interactions lead to DigStuff, which plays the dig timeline. DoneDigging is
 * not named by any callback in this class. Once it is called, it reveals the bubble blower and
 * chains through MagicWand to SceneEnd and the fade-out.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class LittleKid : MonoBehaviour, IInteractable
{
    [SerializeField] private UnityEngine.Playables.PlayableDirector director;
    [SerializeField] private UnityEngine.Playables.PlayableDirector digDirector;
    [SerializeField] private UnityEngine.Playables.PlayableDirector fadeOut;

    
    
    private string[] lines;
    
    public Dialogue dialogue;

    private bool hasInteracted;

    [SerializeField] private GameObject bubbleBlower;
    public void Interact()
    {
        if (!hasInteracted)
        {
            lines = new[] { "Hey, want to go play in the sandbox?", "We can dig for treasure!" };
            dialogue.StartDialogue(lines, "Child (Old Man)", gameObject, "ChildResponse");
        }
        else
        {
            lines = new[]
            {
                "I think I found something!",
                "Quick, help me dig this up!"
            };
            // This branch repeats on every later interaction, so each one replays the dig
            // timeline.
            dialogue.StartDialogue(lines, "Little Boy", gameObject, "DigStuff");
        }
    }

    public void ChildResponse()
    {
        lines = new[] { "Sure!" };
        dialogue.StartDialogue(lines, "Little Boy", gameObject, "GoToSandbox");
    }

    public void GoToSandbox()
    {
        director.Play();
        hasInteracted = true;
    }
    
    public void DigStuff()
    {
        digDirector.Play();
    }

    public void DoneDigging()
    {
        bubbleBlower.SetActive(true);
        lines = new[] { "W-woah! It's a magic wand!" };
        dialogue.StartDialogue(lines, "Child (Old Man)", gameObject, "MagicWand");
        
    }

    public void MagicWand()
    {
        lines = new[]
        {
            "This is perfect! Now all I need is…",
            "...A friend.",
            "...And a sand castle!!!"
        };
        dialogue.StartDialogue(lines, "Little Boy", gameObject, "SceneEnd");
    }

    public void SceneEnd()
    {
        fadeOut.Play();
    }

}
