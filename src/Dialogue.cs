/*
 * Runs a typewriter-style dialogue box. A StartDialogue overload loads an array of lines and shows
 * the box, and a coroutine types the current line one character at a time. Each press of the
 * interact action either completes a half-typed line or, once the line is fully shown, moves to
 * the next one. After the last line the box hides itself. If the callback overload was used, it
 * then sends the stored method name to the source object with SendMessage, which lets
 * interactables chain one conversation into the next.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using System.Collections;
public class Dialogue : MonoBehaviour
{
    public TextMeshProUGUI textComp;
    public TextMeshProUGUI textSpeaker;
    private string[] lines;
    public float textSpeed;
    public InputActionReference interact;

    public GameObject top;
    
    private int index;

    public bool textActive;

    /// <summary>
    /// True from StartDialogue until the first typing frame ends, so the press that opened the box
    /// cannot also complete its first line.
    /// </summary>
    private bool slightDelay;

    private GameObject source;

    /// <summary>
    /// Set only by the callback overload; tells NextLine whether to send sendDoneLocation to source
    /// after the last line closes.
    /// </summary>
    private bool sendReturn;
    void Start()
    {
        textComp.text = string.Empty;
        interact.action.started += Interact;
        
    }

    // The action outlives the scene, so the handler goes with this object.
    void OnDestroy()
    {
        interact.action.started -= Interact;
    }

    void Interact(InputAction.CallbackContext ctx)
    {
        if (textActive)
        {
            if (textComp.text == lines[index])
            {
                NextLine();
            }
            else if (!slightDelay)
            {
              // Stopping the coroutine first keeps it from appending more characters onto the line
              // that is now complete.
              StopAllCoroutines();
              textComp.text = lines[index];  
            }
        }

        
    }
    
    //overload for direct string arrays
    public void StartDialogue(string[] inLines)
    {
        // With no lines to show the box stays closed.
        if (inLines == null || inLines.Length == 0)
        {
            return;
        }
        sendReturn = false;
        gameObject.SetActive(true);
        // This overload has no speaker, so top is hidden; the speaker overloads turn it on.
        top.SetActive(false);
        index = 0;
        lines = inLines;
        textActive = true;
        slightDelay = true;
        textComp.text = string.Empty;
        StartCoroutine(TypeLine());
    }

    //overload for direct string arrays with callback
    public void StartDialogue(string[] inLines, string speaker, GameObject src, string callBack)
    {
        gameObject.SetActive(true);
        top.SetActive(true);
        index = 0;
        lines = inLines;
        textActive = true;
        slightDelay = true;
        textComp.text = string.Empty;
        textSpeaker.text = speaker;
        Debug.Log("src is " + src);
        source = src;
        // Used only after the final line; SendMessage looks for a method of this exact name on the
        // source object.
        sendDoneLocation = callBack;
        Debug.Log("Source is " + source);
        sendReturn = true;
        StartCoroutine(TypeLine());
    }

    //overload with speaker name
    public void StartDialogue(string[] inLines, string speaker)
    {
        sendReturn = false;
        gameObject.SetActive(true);
        top.SetActive(true);
        index = 0;
        lines = inLines;
        textActive = true;
        slightDelay = true;
        textComp.text = string.Empty;
        textSpeaker.text = speaker;
        StartCoroutine(TypeLine());
    }
    
    /// <summary>
    /// Waits for the end of the frame before clearing slightDelay and typing. It then appends one
    /// character per textSpeed seconds, so with 0.05 a 20-character line takes about a second.
    /// </summary>
    IEnumerator TypeLine()
    {
        yield return new WaitForEndOfFrame();
        slightDelay = false;
        foreach(char c in lines[index].ToCharArray())
        {
            textComp.text += c.ToString();
            yield return new WaitForSeconds(textSpeed);
        }
    }

    void NextLine()
    {
        if (index < lines.Length - 1)
        {
            index++;
            textComp.text = string.Empty;
            StartCoroutine(TypeLine());
            
        }
        else
        {
            // State is reset before the callback is sent because the callback usually calls
            // StartDialogue again, and those new lines and the reactivated box must not be cleared
            // afterwards.
            textActive = false;
            textComp.text = string.Empty;
            lines = new string[]{};
            top.SetActive(false);
            gameObject.SetActive(false);

            if (sendReturn)
            {
                Debug.Log(source);
                Debug.Log(sendDoneLocation);
                source.SendMessage(sendDoneLocation);
            }
        }
    }

    /// <summary>
    /// Method name sent to source when the final line closes; empty until the callback overload
    /// sets it.
    /// </summary>
    private string sendDoneLocation = string.Empty;
    
    
}
