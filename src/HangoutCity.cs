/*
 * Runs a short scripted trade scene. Interact and Scene1 through Scene4 each show a line under a
 * speaker and name the next step, which the dialogue box calls by SendMessage after its last line.
 * Scene5 closes the chain.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class HangoutCity : MonoBehaviour, IInteractable
{
    [SerializeField] private UnityEngine.Playables.PlayableDirector fadeOut;
    [SerializeField] private Animator demonAnimator;
    
    public Dialogue dialogue;


    private string[] lines;

    public void Interact()
    {
        lines = new[]{"Demon! Ready to make that trade?"};
    
        dialogue.StartDialogue(lines, "Best Friend", gameObject, "Scene1");
    }

    public void Scene1()
    {
        lines = new[]{"... Hand it over. All of it."};
        // Played before the dialogue starts, so the Gun state is showing while the line is typed.
        demonAnimator.Play("Gun");
        dialogue.StartDialogue(lines, "Demon",gameObject, "Scene2");
    }

    public void Scene2()
    {
        lines = new[]{"H-hey! This wasn’t the deal!"};
        dialogue.StartDialogue(lines, "Best Friend", gameObject, "Scene3");
    }

    public void Scene3()
    {   
        lines = new[]{"Woah! Is that a gun?!"};

        dialogue.StartDialogue(lines, "Man (Old Man)",gameObject, "Scene4");
    }

    public void Scene4()
    {
        // Three lines under one speaker; each needs its own press before Scene5 runs.
        lines = new[] { "No, square. It's a bubble blower.", "Except it blows “Demon Bubbles”, which hurt WAY more than SQUARE bubbles!", "...Wanna find out how much? HAND. IT. OVER."};
        dialogue.StartDialogue(lines, "Demon", gameObject, "Scene5");    
    }

    /// <summary>
    /// The fade starts while the last line is still being shown; nothing follows it.
    /// </summary>
    public void Scene5()
    {
        lines = new[] { "No!" };
        dialogue.StartDialogue(lines, "Best Friend");    
        fadeOut.Play();
    }
    
    
    
    
}
