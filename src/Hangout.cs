/*
 * Plays a scripted conversation as a chain of steps. Interact shows the first line and passes this
 * object and the name Scene1. When the box closes it sends that name back, so Scene1 runs, shows
 * its line and names Scene2, and so on through Scene10. Scene10's callback, Scene11, plays the
 * fade-out timeline. The steps share only the lines field, and each one runs only after the player
 * closes the previous step's last line.
 */
using UnityEngine;

public class Hangout : MonoBehaviour, IInteractable
{
    /// <summary>
    /// Played only by Scene11, at the end of the chain.
    /// </summary>
    [SerializeField] private UnityEngine.Playables.PlayableDirector fadeOut;
    //"Friend" Screenplay
    public Dialogue dialogue;
    private string[] lines;
    public void Interact()
    {
        lines = new[] { "Dude, have you met Demon? Found him at the record store."};
        // The string must match a method name on this object exactly; if a Scene method is renamed
        // without its string, the chain stops there, and SendMessage logs an error because it
        // requires a receiver by default.
        dialogue.StartDialogue(lines, "Best Friend",gameObject, "Scene1");
    }

    public void Scene1()
    {
        lines = new[] { "Sup dude. Check out this sick paint job we're working on."};
        dialogue.StartDialogue(lines, "Demon",gameObject, "Scene2");
    }

    public void Scene2()
    {
        lines = new[] { "Uh... are we supposed to be painting on-" };
        dialogue.StartDialogue(lines, "Teen (Old Man)",gameObject, "Scene3");
    }
    
    public void Scene3()
    {
        lines = new[] { "*snickers* What? You square."};
        dialogue.StartDialogue(lines, "Teen (Officer)",gameObject, "Scene4");
    }
    
    public void Scene4()
    {
        lines = new[] { "Grab a can, new kids. I know just what this needs!"};
        dialogue.StartDialogue(lines, "Demon",gameObject, "Scene5");
    }
    
    public void Scene5()
    {
        lines = new[] { "B-but I remember this place! We used to play here… I don't wanna-"};
        dialogue.StartDialogue(lines, "Teen (Old Man)",gameObject, "Scene6");
    }
    
    public void Scene6()
    {
        lines = new[] { "Ugh! Do you actually know this square?"};
        dialogue.StartDialogue(lines, "Teen (Officer)",gameObject, "Scene7");
    }
    
    public void Scene7()
    {
        lines = new[] { "I.. I, er...", "I don't. Just met him earlier today."};
        dialogue.StartDialogue(lines, "Best Friend",gameObject, "Scene8");
    }
    
    public void Scene8()
    {
        lines = new[] { "What...? No you-"};
        dialogue.StartDialogue(lines, "Teen (Old Man)",gameObject, "Scene9");
    }
    
    public void Scene9()
    {
        lines = new[] { "C'mon... lets get this job done."};
        dialogue.StartDialogue(lines, "Best Friend",gameObject, "Scene10");
    }
    
    public void Scene10()
    {
        lines = new[] { "Hell yeah! Demon Bubblz RULES!"};
        dialogue.StartDialogue(lines, "Demon",gameObject, "Scene11");
    }
    
    public void Scene11()
    {
        // No dialogue is started here, so the chain ends with the fade.
        fadeOut.Play();
    }

}
