/*
 * lines is never assigned, so StartDialogue gets null, returns, and no box opens.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class TestCube : MonoBehaviour, IInteractable
{

    public Dialogue dialogue;
    
    private string[] lines;
    
    void Start()
    {
    }

    void Update(){

    }

    public void Interact()
    {
        dialogue.StartDialogue(lines);
    }
}
